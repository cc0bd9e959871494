/*
 * Holds one item's definition: text, picture, type, category, attribute, dictionary type, effect
 * value, price, a set of Flags and several yes/no columns, plus a delivery point and its
 * destination. Flags come from a text column separated by '|' and are tested bit by bit through
 * TestFlag. The other bool columns accept only 1, true or True.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター アイテム行
/// </summary>
[Serializable]
public partial class MasterItem
{
	/// <summary>
	/// 使用対象などのフラグ
	/// </summary>
	[Flags]
	public enum Flags
	{
		/// <summary>
		/// The four wearer bits take the low values 1, 2, 4 and 8, which IsImuOnly masks together
		/// as 15.
		/// </summary>
		Baby			= 1 << 0,	//	赤ちゃん
		Child			= 1 << 1,	//	子供
		Adult			= 1 << 2,	//	大人
		Imu				= 1 << 3,	//	イム
		Lunch			= 1 << 4,	//	お弁当
		SalePriority	= 1 << 5,	//	優先して売る
	}

	private uint id;
	private string name;
	private string description;
	private string pictureName;
	private ItemType type;
	private ArticleCategory category;
	private ItemAttribute attribute;
	private DictionaryType dictType;
	private int effectValue;
	private int price;
	private Flags flags;
	private bool isCharges;
	private bool isEquipment;
	private bool isMustNotHaveNPC;
	private bool isGift;
	private bool isEngage;

	public uint Id { get { return id; } }
	public string Name { get { return name; } }
	public string Description { get { return description; } }
	public string PictureName { get { return pictureName; } }
	public ItemType Type { get { return type; } }
	public ArticleCategory Category { get { return category; } }
	public ItemAttribute Attribute { get { return attribute; } }
	public DictionaryType DictType { get { return dictType; } }
	public int EffectValue { get { return effectValue; } }
	public int Price { get { return price; } }
	/// <summary>
	/// Returns true when any bit of flag is set, so a combined mask such as Baby|Child passes if
	/// either bit is present.
	/// </summary>
	public bool TestFlag(Flags flag) { return (flags & flag) != 0; }
	public bool IsAdult { get { return TestFlag(Flags.Adult); } }
	public bool IsLunch { get { return TestFlag(Flags.Lunch); } }
	/// <summary>
	/// True only when Imu is the sole wearer bit set. For example, Imu alone gives 8 &amp; 15 = 8,
	/// so true; Imu|Adult gives 12, so false. Lunch and SalePriority fall outside the mask and do
	/// not affect the result.
	/// </summary>
	public bool IsImuOnly { get { return (flags & (Flags.Baby | Flags.Child | Flags.Adult | Flags.Imu)) == Flags.Imu; } }
	public bool IsCostume { get { return type == ItemType.Costume; } }
	public bool IsAccessory { get { return type == ItemType.Accessory; } }
	public bool IsCharges { get { return isCharges; } }
	public bool IsEquipment { get { return isEquipment; } }
	public bool IsMustNotHaveNPC { get { return isMustNotHaveNPC; } }
	public bool IsGift { get { return isGift; } }
	public bool IsEngage { get { return isEngage; } }

	public MasterItem(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "item_id");
		name = MasterRow.Str(json, "name");
		description = MasterRow.Str(json, "description");
		pictureName = MasterRow.Str(json, "picture");
		// Missing enum columns fall back to each enum's zero value.
		type = MasterRow.Enum(json, "type", default(ItemType));
		category = MasterRow.Enum(json, "category", default(ArticleCategory));
		attribute = MasterRow.Enum(json, "attribute", default(ItemAttribute));
		dictType = MasterRow.Enum(json, "dict_type", default(DictionaryType));
		effectValue = MasterRow.Int(json, "effect_value");
		price = MasterRow.Int(json, "price");
		// Splits, for example, "Adult|Lunch" into two names and ORs them, giving 4 | 16 = 20; a
		// blank cell leaves flags at 0. Names are not trimmed, so spaces around a name reach the
		// parser unchanged.
		string f = MasterRow.Str(json, "flags");
		if (!string.IsNullOrEmpty(f)) {
			foreach (string flagName in f.Split('|')) {
				flags |= EnumUtility.Parse<Flags>(flagName);
			}
		}
		isCharges = MasterRow.Bool(json, "charges");
		isEquipment = MasterRow.Bool(json, "equipment");
		isMustNotHaveNPC = MasterRow.Bool(json, "npc_ng");
		isGift = MasterRow.Bool(json, "gift");
		isEngage = MasterRow.Bool(json, "engage");
		// Point is parsed with the invariant culture, so the cell must use '.' as its decimal
		// mark; a blank cell gives 0.
		Point = MasterRow.Float(json, "point");
		PointType = MasterRow.Enum(json, "point_type", ItemPointType.None);
	}

	/// <summary>1個あたりの納品ポイント（列 point）</summary>
	public float Point { get; private set; }
	/// <summary>納品先（列 point_type: Amber / Delivery）</summary>
	public ItemPointType PointType { get; private set; }
}
