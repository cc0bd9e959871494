/*
 * Holds one enemy group row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター EnemyGroup 行
/// </summary>
[Serializable]
public partial class MasterEnemyGroup
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterEnemyGroup(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
