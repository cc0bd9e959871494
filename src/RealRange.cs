using System;
using System.Collections.Generic;
using UnityEngine;

public partial class RealRange
{
    public bool IsEnable { get; set; }
    public RealRange(string a0, string a1) { throw new System.NotImplementedException(); }
}
