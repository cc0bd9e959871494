/*
 * One fish that a lottery can yield: itemId names the fish's item and rate weighs how likely it is
 * to be caught. Blank numbers read as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター FishLottery 行 (釣れる魚一つ分と、その釣れやすさ)
/// </summary>
[Serializable]
public partial class MasterFishLottery
{
	private uint id;
	private uint itemId;
	private int rate;

	public uint Id { get { return id; } }
	public uint ItemId { get { return itemId; } }
	public int Rate { get { return rate; } }

	public MasterFishLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
		itemId = MasterRow.UInt(json, "item_id");
		rate = MasterRow.Int(json, "rate");
	}
}
