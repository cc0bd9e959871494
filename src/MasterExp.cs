/*
 * One step of a level table: the row for a given exp_id and level gives nextExp, the experience
 * needed to reach the next level. Blank cells read as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター 経験値行 (exp_id の表の level から次のレベルまでの経験値)
/// </summary>
[Serializable]
public partial class MasterExp
{
	private uint expId;
	private int level;
	private int nextExp;

	public uint ExpId { get { return expId; } }
	public int Level { get { return level; } }
	public int NextExp { get { return nextExp; } }

	public MasterExp(Dictionary<string, object> json)
	{
		expId = MasterRow.UInt(json, "exp_id");
		level = MasterRow.Int(json, "level");
		nextExp = MasterRow.Int(json, "next_exp");
	}
}
