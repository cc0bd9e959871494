using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanyTraveler
{
    public bool IsChanged { get; set; }
    public static CompanyTraveler Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public object[] DebugCountMeibo { get; set; }
}
