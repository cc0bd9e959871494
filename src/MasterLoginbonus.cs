/*
 * One login bonus reward: a mode string, the article kind, the article id and a count. The id is
 * always read from the "item" column whatever the kind, and a blank kind defaults to Item.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ログインボーナス行
/// </summary>
[Serializable]
public partial class MasterLoginbonus
{
	private uint id;
	private string mode;
	private ArticleType kind;
	private uint articleId;
	private int count;

	public uint Id { get { return id; } }
	public string Mode { get { return mode; } }
	public ArticleType Kind { get { return kind; } }
	public uint ArticleId { get { return articleId; } }
	public int Count { get { return count; } }

	public MasterLoginbonus(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "id");
		mode = MasterRow.Str(json, "mode");
		kind = MasterRow.Enum(json, "kind", ArticleType.Item);
		articleId = MasterRow.UInt(json, "item");
		count = MasterRow.Int(json, "count");
	}
}
