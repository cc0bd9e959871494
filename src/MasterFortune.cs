/*
 * Holds one fortune row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Fortune 行
/// </summary>
[Serializable]
public partial class MasterFortune
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterFortune(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
