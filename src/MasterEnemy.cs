/*
 * Holds one enemy row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Enemy 行
/// </summary>
[Serializable]
public partial class MasterEnemy
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterEnemy(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
