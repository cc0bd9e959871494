using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterAccessory
{
    public AccessoryType Type { get; set; }
    public MasterAccessory(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
