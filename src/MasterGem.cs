/*
 * One gem pack sold in the store, with its store product id, display name, number of gems and
 * price. The price is kept as text rather than parsed, and the id comes from the "gem_id" column.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ジェム行 (ストアで売るジェムパック)
/// </summary>
[Serializable]
public partial class MasterGem
{
	private uint id;
	private string productId;
	private string name;
	private int gem;
	private string price;

	public uint Id { get { return id; } }
	public string ProductId { get { return productId; } }
	public string Name { get { return name; } }
	public int Gem { get { return gem; } }
	public string Price { get { return price; } }

	public MasterGem(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "gem_id");
		productId = MasterRow.Str(json, "product_id");
		name = MasterRow.Str(json, "name");
		gem = MasterRow.Int(json, "gem");
		price = MasterRow.Str(json, "price");
	}
}
