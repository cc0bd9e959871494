/*
 * Holds one inventory entry as an item id and a count, looking up its master record once at
 * construction. Every property reads from that record and falls back to null, zero, ItemType.None
 * or ItemAttribute.Bag when the id is NoneId or no record was found, so callers need no null
 * check. Further groups derive the accessory slot, enchant text, delivery eligibility, list
 * filtering and use-button wording from the item type.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// もちもの一つ分（アイテムIDと個数）。中身はマスター参照。
/// </summary>
public class ItemData
{
    public const uint NoneId = 0u;

    /// <summary>
    /// A single shared instance with id NoneId and count 0, returned by None.
    /// </summary>
    private static readonly ItemData none = new ItemData(NoneId, 0);
    /// <summary>何も持っていない</summary>
    public static ItemData None { get { return none; } }

    private uint id;
    private int count;
    private MasterItem item;

    public ItemData(uint id, int count)
    {
        this.id = id;
        this.count = count;
        // NoneId skips the master lookup, leaving item null.
        this.item = (id == NoneId) ? null : Master.GetItemRecord(id);
    }

    public uint Id { get { return id; } }
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    public MasterItem Item { get { return item; } }
    /// <summary>
    /// A nonzero id whose master lookup failed still counts as not existing.
    /// </summary>
    public bool IsExist { get { return id != NoneId && item != null; } }

    public string Name { get { return item == null ? null : item.Name; } }
    public string Description { get { return item == null ? null : item.Description; } }
    public string PictureName { get { return item == null ? null : item.PictureName; } }
    public int EffectValue { get { return item == null ? 0 : item.EffectValue; } }
    public ItemType Type { get { return item == null ? ItemType.None : item.Type; } }
    public ItemAttribute Attribute { get { return item == null ? ItemAttribute.Bag : item.Attribute; } }
    /// <summary>売値（1個）</summary>
    public int Price { get { return item == null ? 0 : item.Price; } }
    public bool IsCharges { get { return item != null && item.IsCharges; } }
    public bool IsCostume { get { return item != null && item.Type == ItemType.Costume; } }
    public bool IsAccessory { get { return item != null && item.IsAccessory; } }
    public bool IsLunch { get { return item != null && item.IsLunch; } }
    public bool IsDye { get { return item != null && item.Type == ItemType.Dye; } }

    public bool TestFlag(MasterItem.Flags flag)
    {
        return item != null && item.TestFlag(flag);
    }

    //---------------------------------------------------------------
    // アクセサリ

    public AccessoryType GetAccessoryType()
    {
        if (IsAccessory)
        {
            // For accessories, the item's EffectValue serves as the accessory record id; a missing
            // record falls through to NoType.
            MasterAccessory acc = Master.GetAccessoryRecord((uint)item.EffectValue);
            if (acc != null)
            {
                return acc.Type;
            }
        }
        return AccessoryType.NoType;
    }
    public bool IsGlass { get { return GetAccessoryType() == AccessoryType.Glass; } }
    public bool IsShoulder { get { return GetAccessoryType() == AccessoryType.Shoulder; } }
    public bool IsHead { get { return GetAccessoryType() == AccessoryType.Head; } }
    public bool IsHip { get { return GetAccessoryType() == AccessoryType.Hip; } }

    //---------------------------------------------------------------
    // エンチャント（個数がエンチャントのレベル）

    public bool IsEnchant
    {
        get
        {
            switch (Type)
            {
                case ItemType.SpecializeOneHand:
                case ItemType.SpecializeTwoHand:
                case ItemType.SpecializeDuelWield:
                case ItemType.Defense:
                case ItemType.BusinessAcumen:
                case ItemType.BoostJobPoint:
                    return item != null;
            }
            return false;
        }
    }

    public string EnchantEffectText
    {
        get
        {
            if (!IsExist || !IsEnchant)
            {
                return null;
            }
            // A count of zero or less is treated as one, so EffectValue 5 with count 3 gives 15,
            // while count 0 gives 5.
            int value = EffectValue * Math.Max(1, count);
            // Negative values carry their own minus sign; Defense shows a plain number and other
            // types a percentage, for example +15 versus +15%.
            return (value < 0 ? "" : "+") + value + (Type == ItemType.Defense ? "" : "%");
        }
    }

    //---------------------------------------------------------------
    // 納品

    /// <summary>1個あたりの納品ポイント</summary>
    public float Point { get { return item == null ? 0f : item.Point; } }
    public ItemPointType PointType { get { return item == null ? ItemPointType.None : item.PointType; } }

    public bool IsCanDelivery(ItemPointType pointType)
    {
        // Charged items are never deliverable, and the point type must match with a positive point
        // per item.
        return IsExist && !IsCharges && PointType == pointType && Point > 0f;
    }

    //---------------------------------------------------------------
    // 一覧

    public bool TestSortFlag(ItemSortFlags flag)
    {
        switch (flag)
        {
            case ItemSortFlags.All: return true;
            case ItemSortFlags.Food: return Type == ItemType.Food || IsLunch;
            case ItemSortFlags.Costume: return IsCostume;
            case ItemSortFlags.Fitment: return IsAccessory;
        }
        // Any flag other than the four handled ones matches only items outside the food, lunch,
        // costume and accessory groups.
        return !(Type == ItemType.Food || IsLunch || IsCostume || IsAccessory);
    }

    /// <summary>使うボタンの文言</summary>
    public string UseButtonText
    {
        get
        {
            // Food and lunch are checked first, so an item that is both a lunch and an accessory
            // says Eat.
            if (Type == ItemType.Food || IsLunch)
            {
                return "Eat";
            }
            if (IsCostume || IsAccessory)
            {
                return "Wear";
            }
            return "Use";
        }
    }
}
