using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EarnedPoints
{
    public bool AddPoint(int a0) { throw new System.NotImplementedException(); }
    public static EarnedPoints Load5792() { throw new System.NotImplementedException(); }
    public int Local { get; set; }
    public int Total { get; set; }
}
