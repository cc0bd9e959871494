using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterInterior
{
    public MasterInterior(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
