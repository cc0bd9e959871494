using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterFood
{
    public MasterFood(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
