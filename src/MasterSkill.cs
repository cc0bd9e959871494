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
		ReadSkillColumns(json);
	}
}
