/*
 * Holds one RewardLottery master row built from a json dictionary; only its "id" entry is read,
 * through MasterRow.UInt.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター RewardLottery 行
/// </summary>
[Serializable]
public partial class MasterRewardLottery
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterRewardLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
