/*
 * Holds one history row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター History 行
/// </summary>
[Serializable]
public partial class MasterHistory
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterHistory(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
