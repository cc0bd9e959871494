using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FarmData
{
    public AreaName Find(HumanData a0, GardenType a1) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Save5792() { throw new System.NotImplementedException(); }
}
