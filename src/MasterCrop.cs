/*
 * Holds one crop row's id from the "id" column, or 0 when that cell is blank or absent.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Crop 行
/// </summary>
[Serializable]
public partial class MasterCrop
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterCrop(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
