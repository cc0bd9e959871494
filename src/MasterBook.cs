/*
 * Holds one row's id, read from the "id" column; a blank or missing cell gives 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター Book 行
/// </summary>
[Serializable]
public partial class MasterBook
{
	private uint id;

	public uint Id { get { return id; } }

	public MasterBook(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
	}
}
