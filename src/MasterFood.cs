/*
 * Holds one food row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Food 行
/// </summary>
[Serializable]
public partial class MasterFood
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterFood(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
