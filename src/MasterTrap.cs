/*
 * Wraps one trap row from a parsed JSON dictionary and keeps only its id, read from the "id"
 * column.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Trap 行
/// </summary>
[Serializable]
public partial class MasterTrap
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterTrap(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
