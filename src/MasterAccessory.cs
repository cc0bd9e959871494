/*
 * Reads one accessory row from a parsed JSON dictionary into a read-only id and type; a blank or
 * missing type falls back to NoType.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター アクセサリー行
/// </summary>
[Serializable]
public partial class MasterAccessory
{
	private uint id;
	private AccessoryType type;

	public uint Id { get { return id; } }
	public AccessoryType Type { get { return type; } }

	public MasterAccessory(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "accessory_id");
		type = MasterRow.Enum(json, "type", AccessoryType.NoType);
	}
}
