using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterExp
{
    public int NextExp { get; set; }
    public MasterExp(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
