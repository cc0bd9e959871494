/*
 * Wraps one trap lottery row from a parsed JSON dictionary and keeps only its id, read once from
 * the "id" column.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター TrapLottery 行
/// </summary>
[Serializable]
public partial class MasterTrapLottery
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterTrapLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
