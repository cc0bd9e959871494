/*
 * Holds one fish row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Fish 行
/// </summary>
[Serializable]
public partial class MasterFish
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterFish(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
