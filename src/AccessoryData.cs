using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AccessoryData
{
    public uint GetCurrentEquip(AccessoryType a0) { throw new System.NotImplementedException(); }
    public string ModelName(AccessoryType a0) { throw new System.NotImplementedException(); }
    public uint SetEquip(AccessoryType a0, uint a1) { throw new System.NotImplementedException(); }
    public uint SetEquip(MasterItem a0) { throw new System.NotImplementedException(); }
    public AccessoryData(AccessoryData a0) { throw new System.NotImplementedException(); }
    public AccessoryData() { }
}
