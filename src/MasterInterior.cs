/*
 * Holds one interior row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Interior 行
/// </summary>
[Serializable]
public partial class MasterInterior
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterInterior(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
