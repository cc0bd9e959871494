/*
 * Holds one weapon row parsed from a JSON dictionary. The constructor reads every column once into
 * a private field, and each field is exposed through a read-only property, so the object never
 * changes after creation. A few properties are derived rather than stored: the skill attribute is
 * computed from the weapon attribute on each read, and the rarity checks compare the stored rarity
 * with fixed tiers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター 武器行
/// </summary>
[Serializable]
public partial class MasterWeapon
{
	private uint id;
	private string name;
	private string description;
	private string iconName;
	private WeaponAttribute attribute;
	private WeaponStance stance;
	private int rarity;
	private int power;
	private int defense;
	private int hit;
	private int dodge;
	private int critical;
	private int cp;
	private int risePower;
	private int riseDefense;
	private uint expId;
	private int levelMax;
	private uint point;
	private bool isCanRecycle;
	private string leftModelName;
	private string rightModelName;
	private string eventLeftModelName;
	private string eventRightModelName;
	private float eventMag;

	public uint Id { get { return id; } }
	public string Name { get { return name; } }
	public string Description { get { return description; } }
	public string IconName { get { return iconName; } }
	public WeaponAttribute Attribute { get { return attribute; } }
	/// <summary>
	/// Recomputed from attribute on every access, so it always follows the stored weapon attribute.
	/// </summary>
	public SkillAttribute SkillAttribute { get { return attribute.GetSkillAttribute(); } }
	public WeaponStance Stance { get { return stance; } }
	public int Rarity { get { return rarity; } }
	/// <summary>
	/// Each rarity check matches one exact value from 3 to 8, so no two can be true at once, and a
	/// rarity of 2 or 9 makes all six false.
	/// </summary>
	public bool IsRarityNormal { get { return rarity == 3; } }
	public bool IsRarityNormalPlus { get { return rarity == 4; } }
	public bool IsRarityRare { get { return rarity == 5; } }
	public bool IsRarityRarePlus { get { return rarity == 6; } }
	public bool IsRarityLegend { get { return rarity == 7; } }
	public bool IsRarityLegendPlus { get { return rarity == 8; } }
	public int Power { get { return power; } }
	public int Defense { get { return defense; } }
	public int Hit { get { return hit; } }
	public int Dodge { get { return dodge; } }
	public int Critical { get { return critical; } }
	public int Cp { get { return cp; } }
	public int RisePower { get { return risePower; } }
	public int RiseDefense { get { return riseDefense; } }
	public uint ExpId { get { return expId; } }
	public int LevelMax { get { return levelMax; } }
	public uint Point { get { return point; } }
	public bool IsCanRecycle { get { return isCanRecycle; } }
	public string LeftModelName { get { return leftModelName; } }
	public string RightModelName { get { return rightModelName; } }
	public string EventLeftModelName { get { return eventLeftModelName; } }
	public string EventRightModelName { get { return eventRightModelName; } }
	public float EventMag { get { return eventMag; } }

	public MasterWeapon(Dictionary<string, object> json)
	{
		// Column names differ from property names in places, such as "icon" for IconName and
		// "recycle" for IsCanRecycle, so renaming a property does not change which column is read.
		id = MasterRow.UInt(json, "weapon_id");
		name = MasterRow.Str(json, "name");
		description = MasterRow.Str(json, "description");
		iconName = MasterRow.Str(json, "icon");
		// Attribute and stance use None as the fallback passed to MasterRow.Enum.
		attribute = MasterRow.Enum(json, "attribute", WeaponAttribute.None);
		stance = MasterRow.Enum(json, "stance", WeaponStance.None);
		rarity = MasterRow.Int(json, "rarity");
		power = MasterRow.Int(json, "power");
		defense = MasterRow.Int(json, "defense");
		hit = MasterRow.Int(json, "hit");
		dodge = MasterRow.Int(json, "dodge");
		critical = MasterRow.Int(json, "critical");
		cp = MasterRow.Int(json, "cp");
		risePower = MasterRow.Int(json, "rise_power");
		riseDefense = MasterRow.Int(json, "rise_defense");
		expId = MasterRow.UInt(json, "exp_id");
		levelMax = MasterRow.Int(json, "level_max");
		point = MasterRow.UInt(json, "point");
		isCanRecycle = MasterRow.Bool(json, "recycle");
		leftModelName = MasterRow.Str(json, "left_model");
		rightModelName = MasterRow.Str(json, "right_model");
		eventLeftModelName = MasterRow.Str(json, "event_left_model");
		eventRightModelName = MasterRow.Str(json, "event_right_model");
		// event_mag is the only fractional column and is read as a float.
		eventMag = MasterRow.Float(json, "event_mag");
	}
}
