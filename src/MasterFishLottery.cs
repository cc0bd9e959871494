using System;
using System.Collections.Generic;

/// <summary>
/// マスター FishLottery 行
/// </summary>
[Serializable]
public partial class MasterFishLottery
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterFishLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
