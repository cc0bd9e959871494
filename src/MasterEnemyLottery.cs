/*
 * Holds one enemy lottery row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター EnemyLottery 行
/// </summary>
[Serializable]
public partial class MasterEnemyLottery
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterEnemyLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
