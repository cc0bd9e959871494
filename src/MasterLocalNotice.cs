/*
 * One shop notice text: a category, which is ShopCharges or Shop6 and defaults to ShopCharges when
 * blank, with a title and message. Missing text columns give null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ローカル告知行 (ショップ案内の文)
/// </summary>
[Serializable]
public partial class MasterLocalNotice
{
	public enum CategoryType
	{
		ShopCharges,
		Shop6,
	}

	private uint id;
	private CategoryType category;
	private string title;
	private string message;

	public uint Id { get { return id; } }
	public CategoryType Category { get { return category; } }
	public string Title { get { return title; } }
	public string Message { get { return message; } }

	public MasterLocalNotice(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
		category = MasterRow.Enum(json, "category", CategoryType.ShopCharges);
		title = MasterRow.Str(json, "title");
		message = MasterRow.Str(json, "message");
	}
}
