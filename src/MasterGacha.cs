using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterGacha
{
    public MasterGacha(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
