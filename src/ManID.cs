using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ManID
{
    public HumanData Data { get; set; }
    public uint Who { get; set; }
    public ManID(HumanData a0) { throw new System.NotImplementedException(); }
}
