/*
 * Holds one dungeon stage row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター DungeonStage 行
/// </summary>
[Serializable]
public partial class MasterDungeonStage
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterDungeonStage(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
