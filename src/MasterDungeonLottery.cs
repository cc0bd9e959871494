/*
 * Holds one dungeon lottery row's id from the "id" column; a blank or absent cell reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター DungeonLottery 行
/// </summary>
[Serializable]
public partial class MasterDungeonLottery
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterDungeonLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
