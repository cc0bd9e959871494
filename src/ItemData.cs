using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ItemData
{
    public ItemAttribute Attribute { get; set; }
    public int Count { get; set; }
    public string Description { get; set; }
    public int EffectValue { get; set; }
    public string EnchantEffectText { get; set; }
    public AccessoryType GetAccessoryType() { throw new System.NotImplementedException(); }
    public uint Id { get; set; }
    public bool IsAccessory { get; set; }
    public bool IsCharges { get; set; }
    public bool IsCostume { get; set; }
    public bool IsDye { get; set; }
    public bool IsEnchant { get; set; }
    public bool IsExist { get; set; }
    public bool IsGlass { get; set; }
    public bool IsHead { get; set; }
    public bool IsHip { get; set; }
    public bool IsLunch { get; set; }
    public bool IsShoulder { get; set; }
    public MasterItem Item { get; set; }
    public string Name { get; set; }
    public static ItemData None { get; set; }
    public static uint NoneId { get; set; }
    public string PictureName { get; set; }
    public float Point { get; set; }
    public ItemPointType PointType { get; set; }
    public int Price { get; set; }
    public bool TestFlag(MasterItem.Flags a0) { throw new System.NotImplementedException(); }
    public ItemType Type { get; set; }
    public string UseButtonText { get; set; }
    public ItemData(uint a0, int a1) { throw new System.NotImplementedException(); }
    public bool IsCanDelivery(ItemPointType a0) { throw new System.NotImplementedException(); }
    public bool TestSortFlag(ItemSortFlags a0) { throw new System.NotImplementedException(); }
}
