using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterItem
{
    public ItemAttribute Attribute { get; set; }
    public ArticleCategory Category { get; set; }
    public string Description { get; set; }
    public int EffectValue { get; set; }
    public uint Id { get; set; }
    public bool IsAccessory { get; set; }
    public bool IsEquipment { get; set; }
    public bool IsLunch { get; set; }
    public bool IsMustNotHaveNPC { get; set; }
    public string Name { get; set; }
    public string PictureName { get; set; }
    public bool TestFlag(MasterItem.Flags a0) { throw new System.NotImplementedException(); }
    public ItemType Type { get; set; }
    public MasterItem(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
    public DictionaryType DictType { get; set; }
    public bool IsAdult { get; set; }
    public bool IsCharges { get; set; }
    public bool IsCostume { get; set; }
    public bool IsEngage { get; set; }
    public bool IsGift { get; set; }
    public bool IsImuOnly { get; set; }
    public int Price { get; set; }
    public enum Flags
    {
        Baby,
        Child,
        Adult,
        Imu,
        Lunch,
        SalePriority,
    }
}
