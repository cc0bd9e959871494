/*
 * Holds one effect row's id from the "id" column; blank or absent reads as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Effect 行
/// </summary>
[Serializable]
public partial class MasterEffect
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterEffect(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
