using System;
using System.Collections.Generic;

/// <summary>
/// マスター ItemLottery 行
/// </summary>
[Serializable]
public partial class MasterItemLottery
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterItemLottery(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
