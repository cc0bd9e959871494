using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DragonData
{
    public void InitialyzeDragon(HumanData a0) { throw new System.NotImplementedException(); }
}
