/*
 * Builds one read-only skill row from a parsed JSON dictionary, reading every column once in the
 * constructor through the MasterRow helpers; both the backing fields and the auto-properties are
 * set only here and never change afterward.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター スキル行
/// </summary>
[Serializable]
public partial class MasterSkill
{
	private uint id;
	private string name;
	private int cost;
	private int effectValue;
	private bool isAttack;

	public uint Id { get { return id; } }
	public string Name { get { return name; } }
	public int Cost { get { return cost; } }
	public int EffectValue { get { return effectValue; } }
	public bool IsAttack { get { return isAttack; } }

	public MasterSkill(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "skill_id");
		name = MasterRow.Str(json, "name");
		cost = MasterRow.Int(json, "cost");
		effectValue = MasterRow.Int(json, "effect_value");
		isAttack = MasterRow.Bool(json, "attack");
		IconName = MasterRow.Str(json, "icon_name");
		EventIconName = MasterRow.Str(json, "event_icon_name");
		Rarity = MasterRow.Int(json, "rarity");
		// Range, type and attribute are read with fallbacks passed to MasterRow.Enum: ShortSingle,
		// a type chosen from the attack flag, and WeaponAttribute.None.
		Range = MasterRow.Enum(json, "range", SkillRange.ShortSingle);
		// A row without type is an attack when marked as one.
		Type = MasterRow.Enum(json, "type", isAttack ? SkillType.Attack : SkillType.None);
		Attribute = MasterRow.Enum(json, "attribute", WeaponAttribute.None);
		IsSpSkill = MasterRow.Bool(json, "sp");
		// The level cap is at least 1, so a stored 0 or -2 gives 1, while 5 stays 5.
		LevelMax = System.Math.Max(1, MasterRow.Int(json, "level_max"));
		ExpId = MasterRow.UInt(json, "exp_id");
	}

	public string IconName { get; private set; }
	public string EventIconName { get; private set; }
	public int Rarity { get; private set; }
	public SkillRange Range { get; private set; }
	public SkillType Type { get; private set; }
	public WeaponAttribute Attribute { get; private set; }
	public bool IsSpSkill { get; private set; }
	public int LevelMax { get; private set; }
	public uint ExpId { get; private set; }
}
