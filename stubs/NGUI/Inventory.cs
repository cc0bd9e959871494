// Part of the replacement for the NGUI widget kit: NGUI's example inventory (InvDatabase, InvBaseItem, InvGameItem, InvEquipment...).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvStat
{
    public enum Identifier { Strength, Constitution, Agility, Intelligence, Damage, Crit, Armor, Health, Mana, Other }
    public enum Modifier { Added, Percent }
    public Identifier id;
    public Modifier modifier;
    public int amount;
    public static string GetName(Identifier i) => i.ToString();
    /// <summary>
    /// Sorting here follows enum order only, unlike NGUI's CompareArmor, which puts Armor first and
    /// Damage next and ranks negative amounts and percent modifiers after the other stats.
    /// </summary>
    public static int CompareArmor(InvStat a, InvStat b) => ((int)a.id).CompareTo((int)b.id);
}

[System.Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }
    public int id16;
    public string name;
    public string description;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public List<InvStat> stats = new List<InvStat>();
    public GameObject attachment;
    public Color color = Color.white;
    public UIAtlas iconAtlas;
    public string iconName = "";
}

[System.Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }
    [SerializeField] int mBaseItemID;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    InvBaseItem mBaseItem;
    public InvGameItem(int id) { mBaseItemID = id; }
    public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }
    public int baseItemID => mBaseItemID;
    public InvBaseItem baseItem { get { if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(baseItemID); return mBaseItem; } }
    public string name => baseItem == null ? null : quality + " " + baseItem.name;
    /// <summary>Quality scales the stats: broken items give nothing, legendary ones the most.</summary>
    public float statMultiplier
    {
        get
        {
            float mult = quality <= Quality.Broken ? 0f : quality == Quality.Cursed ? -1f : 0.5f + 0.1f * ((int)quality - (int)Quality.Damaged);
            return mult * (itemLevel / 50f);
        }
    }
    public Color color
    {
        get
        {
            switch (quality)
            {
                case Quality.Broken: return new Color(0.4f, 0.2f, 0.2f);
                case Quality.Cursed: return Color.red;
                case Quality.Damaged: return new Color(0.4f, 0.4f, 0.4f);
                case Quality.Worn: return new Color(0.7f, 0.7f, 0.7f);
                case Quality.Sturdy: return Color.white;
                case Quality.Polished: case Quality.Improved: return new Color(0.6f, 0.8f, 0.6f);
                case Quality.Crafted: case Quality.Superior: return new Color(0.6f, 0.6f, 1f);
                case Quality.Enchanted: case Quality.Epic: return new Color(0.8f, 0.4f, 1f);
                default: return new Color(1f, 0.6f, 0f);
            }
        }
    }
    public List<InvStat> CalculateStats()
    {
        var stats = new List<InvStat>();
        if (baseItem == null) return stats;
        float mult = statMultiplier;
        foreach (var s in baseItem.stats)
        {
            int amount = Mathf.RoundToInt(mult * s.amount);
            if (amount == 0) continue;
            var same = stats.Find(x => x.id == s.id && x.modifier == s.modifier);
            if (same != null) same.amount += amount; else stats.Add(new InvStat { id = s.id, modifier = s.modifier, amount = amount });
        }
        stats.Sort(InvStat.CompareArmor);
        return stats;
    }
}

/// <summary>A database of base items. An item's 32-bit ID holds the database ID in its upper 16 bits and id16 below.</summary>
public class InvDatabase : MonoBehaviour
{
    static InvDatabase[] mList;
    static bool mIsDirty = true;
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();
    public UIAtlas iconAtlas;
    public static InvDatabase[] list
    {
        get { if (mIsDirty || mList == null || System.Array.Exists(mList, d => d == null)) { mIsDirty = false; mList = NGUITools.FindActive<InvDatabase>(); } return mList; }
    }
    void OnEnable() { mIsDirty = true; }
    void OnDisable() { mIsDirty = true; }
    InvBaseItem GetItem(int id16) { foreach (var item in items) if (item.id16 == id16) return item; return null; }
    static InvDatabase GetDatabase(int dbID) { foreach (var db in list) if (db.databaseID == dbID) return db; return null; }
    public static InvBaseItem FindByID(int id32) { var db = GetDatabase(id32 >> 16); return db != null ? db.GetItem(id32 & 0xFFFF) : null; }
    public static InvBaseItem FindByName(string exact) { foreach (var db in list) foreach (var item in db.items) if (item.name == exact) return item; return null; }
    public static int FindItemID(InvBaseItem item) { foreach (var db in list) if (db.items.Contains(item)) return (db.databaseID << 16) | item.id16; return -1; }
}

public class InvAttachmentPoint : MonoBehaviour
{
    public InvBaseItem.Slot slot;
    GameObject mPrefab;
    GameObject mChild;
    public GameObject Attach(GameObject prefab)
    {
        if (mPrefab != prefab)
        {
            mPrefab = prefab;
            if (mChild != null) Destroy(mChild);
            if (mPrefab != null)
            {
                var t = transform;
                mChild = Instantiate(mPrefab, t.position, t.rotation);
                var ct = mChild.transform; ct.parent = t;
                ct.localPosition = Vector3.zero; ct.localRotation = Quaternion.identity; ct.localScale = Vector3.one;
            }
        }
        return mChild;
    }
}

/// <summary>Items worn in slots; an attachment point for the slot shows the item's attachment.</summary>
public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems;
    InvAttachmentPoint[] mAttachments;
    public InvGameItem[] equippedItems => mItems;
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvBaseItem baseItem = item?.baseItem;
        if (slot != InvBaseItem.Slot.None)
        {
            if (baseItem != null && baseItem.slot != slot) return item;
            if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
            InvGameItem prev = mItems[(int)slot - 1];
            mItems[(int)slot - 1] = item;
            if (mAttachments == null) mAttachments = GetComponentsInChildren<InvAttachmentPoint>();
            foreach (var ip in mAttachments)
            {
                if (ip.slot != slot) continue;
                var go = ip.Attach(baseItem != null ? baseItem.attachment : null);
                if (baseItem != null && go != null) { var ren = go.GetComponent<Renderer>(); if (ren != null) ren.material.color = baseItem.color; }
            }
            return prev;
        }
        if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\" because it doesn't specify an item slot");
        return item;
    }
    public InvGameItem Equip(InvGameItem item)
    {
        if (item != null)
        {
            var baseItem = item.baseItem;
            if (baseItem != null) return Replace(baseItem.slot, item);
            Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID);
        }
        return item;
    }
    public InvGameItem Unequip(InvGameItem item) { if (item != null && item.baseItem != null) return Replace(item.baseItem.slot, null); return item; }
    public InvGameItem Unequip(InvBaseItem.Slot slot) => Replace(slot, null);
    public bool HasEquipped(InvGameItem item) { if (mItems != null) foreach (var i in mItems) if (i == item) return true; return false; }
    public bool HasEquipped(InvBaseItem.Slot slot) { if (mItems != null) foreach (var i in mItems) if (i != null && i.baseItem != null && i.baseItem.slot == slot) return true; return false; }
    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        if (slot != InvBaseItem.Slot.None) { int index = (int)slot - 1; if (mItems != null && index < mItems.Length) return mItems[index]; }
        return null;
    }
}
