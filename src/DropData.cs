using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DropData
{
    public static bool IsChanged { get; set; }
    public static bool Save(bool a0) { throw new System.NotImplementedException(); }
    public int BuyBazaar(HumanData a0, object a1, bool a2) { throw new System.NotImplementedException(); }
    public int BuyWheatSeed(HumanData a0, object a1, bool a2) { throw new System.NotImplementedException(); }
    public partial class DropInfo
    {
        public ItemData Item { get; set; }
        public uint ItemId { get; set; }
        public DropData.Kind Kind { get; set; }
        public object Point { get; set; }
    }
    public enum Kind
    {
        Bazaar,
        Seed,
    }
}
