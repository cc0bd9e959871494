/*
 * Keeps the day's items lying in the street. PutDaily clears the old ones and places either wheat
 * seed or up to three random priced market goods. buy looks an item up by kind and place number,
 * charges the person and removes it. Save and Load read and write the list to its own file. The
 * static IsChanged flag is shared by every instance and is cleared only by a save that fully
 * succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 道に落ちている（露店や種の）品物 </summary>
public partial class DropData
{
    List<DropInfo> drops = new List<DropInfo>();

    public static bool IsChanged { get; set; }

    public List<DropInfo> Drops { get { return drops; } }

    public DropInfo Add(DropData.Kind kind, uint itemId, int point)
    {
        DropInfo d = new DropInfo { Kind = kind, ItemId = itemId, Point = point };
        drops.Add(d);
        IsChanged = true;
        return d;
    }

    /// <summary> 麦の種の品物 ID と、露店の置き場所の数 </summary>
    public const uint WheatSeedItemId = 11;
    const int bazaarPoints = 3;

    /// <summary> 新しい日の品物を置く：前の日のものは片付け、24 日は麦の種、ほかの日は露店の品（値段のある品から） </summary>
    public void PutDaily(GameDate today)
    {
        drops.Clear();
        IsChanged = true;
        if (today.ValueDay == 24) {
            Add(Kind.Seed, WheatSeedItemId, 0);
            return;
        }
        // Only goods with a price, that are not IsCharges, and that are not marked
        // IsMustNotHaveNPC. Draws are independent, so the same item can fill more than one place.
        List<MasterItem> goods = Master.Item.FindAll(i => i.Price > 0 && !i.IsCharges && !i.IsMustNotHaveNPC);
        // Stops early when no goods qualify, which leaves the market empty.
        for (int point = 0; point < bazaarPoints && goods.Count > 0; point++) {
            Add(Kind.Bazaar, goods[UnityUtility.RangeRandom(0, goods.Count)].Id, point);
        }
    }

    /// <summary> Writes WorldData.DropData to its file; all tells a full save is under way </summary>
    public static bool Save(bool all)
    {
        if (!SaveManager.CreateOpen(WorldData.fileNameDrop)) { return false; }
        List<DropInfo> list = WorldData.DropData.drops;
        // Format: the count, then for each item a byte kind, a uint item id and an int place
        // number.
        bool r = SaveManager.Write(list.Count);
        foreach (DropInfo d in list) {
            // After the first failed write the rest are skipped, but the file is still closed.
            r = r && SaveManager.Write((byte)d.Kind) && SaveManager.Write(d.ItemId) && SaveManager.Write(d.Point);
        }
        SaveManager.CloseSave();
        if (r) { IsChanged = false; }
        return r;
    }

    /// <summary> ファイルから読む。無ければ空 </summary>
    public static DropData Load()
    {
        DropData data = new DropData();
        if (SaveManager.OpenRead(WorldData.fileNameDrop)) {
            // A missing file leaves the list empty. Each record is read back in the order Save
            // writes it.
            for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
                DropData.Kind kind = (DropData.Kind)SaveManager.ReadByte();
                uint id = SaveManager.ReadUInt();
                data.drops.Add(new DropInfo { Kind = kind, ItemId = id, Point = SaveManager.ReadInt() });
            }
            SaveManager.CloseRead();
        }
        return data;
    }

    int buy(DropData.Kind kind, HumanData man, int point, bool buy)
    {
        // Matches the first item of that kind at that place.
        DropInfo d = drops.Find(x => x.Kind == kind && x.Point == point);
        if (d == null) { return 0; }
        int price = d.Item.Price;
        // The purchase happens only when buy is set and the money covers the price. The price is
        // returned either way, so callers can use it as a quote.
        if (buy && man.Money >= price) {
            man.AddMoney(-price);
            man.AddItem(d.ItemId, 1);
            drops.Remove(d);
            IsChanged = true;
        }
        return price;
    }

    /// <summary> 露店の品の値段。buy なら買う </summary>
    public int BuyBazaar(HumanData man, int point, bool buy)
    {
        return this.buy(Kind.Bazaar, man, point, buy);
    }

    /// <summary> 麦の種の値段。buy なら買う </summary>
    public int BuyWheatSeed(HumanData man, int point, bool buy)
    {
        return this.buy(Kind.Seed, man, point, buy);
    }

    public partial class DropInfo
    {
        public uint ItemId { get; set; }
        public DropData.Kind Kind { get; set; }
        /// <summary> 置かれている場所の番号 </summary>
        public int Point { get; set; }
        /// <summary>
        /// Builds a new ItemData on every access.
        /// </summary>
        public ItemData Item { get { return new ItemData(ItemId, 1); } }
    }

    public enum Kind
    {
        Bazaar,
        Seed,
    }
}
