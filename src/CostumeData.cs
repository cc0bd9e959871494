using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CostumeData
{
    public uint Current { get; set; }
    public uint DefaultCostumeId(HumanData a0) { throw new System.NotImplementedException(); }
    public uint GetCostumeID(HumanData a0, bool a1) { throw new System.NotImplementedException(); }
    public static MasterCostume GetItemCostume(MasterItem a0, ProfileData.SexCode a1) { throw new System.NotImplementedException(); }
    public static uint GetItemCostumeId(uint a0, ProfileData.SexCode a1) { throw new System.NotImplementedException(); }
    public bool IsShowAccessory(HumanData a0, AccessoryType a1) { throw new System.NotImplementedException(); }
    public MasterItem Item { get; set; }
    public string ModelName(HumanData a0) { throw new System.NotImplementedException(); }
    public uint RoomCostumeId(HumanData a0) { throw new System.NotImplementedException(); }
    public string TextureName(HumanData a0) { throw new System.NotImplementedException(); }
    public CostumeData(uint a0) { throw new System.NotImplementedException(); }
}
