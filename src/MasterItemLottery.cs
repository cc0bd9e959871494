/*
 * One entry of a lottery table: id is the table the entry belongs to, itemId the prize and rate
 * its relative chance. Blank numbers read as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ItemLottery 行 (抽選表 id の品物一つ分と、その当たりやすさ)
/// </summary>
[Serializable]
public partial class MasterItemLottery
{
	private uint id;
	private uint itemId;
	private int rate;

	public uint Id { get { return id; } }
	public uint ItemId { get { return itemId; } }
	public int Rate { get { return rate; } }

	public MasterItemLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
		itemId = MasterRow.UInt(json, "item_id");
		rate = MasterRow.Int(json, "rate");
	}
}
