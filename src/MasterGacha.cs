/*
 * One prize slot in a gacha: the gacha and ticket it belongs to, the article kind and id, how many
 * are given and its weight. The gacha id is kept as text rather than a number.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ガチャ行 (ガチャの中身一つ分)
/// </summary>
[Serializable]
public partial class MasterGacha
{
	private string gachaId;
	private uint ticketId;
	private ArticleType kind;
	private uint articleId;
	private int count;
	private int weight;

	public string GachaId { get { return gachaId; } }
	public uint TicketId { get { return ticketId; } }
	public ArticleType Kind { get { return kind; } }
	public uint ArticleId { get { return articleId; } }
	public int Count { get { return count; } }
	public int Weight { get { return weight; } }

	public MasterGacha(Dictionary<string, object> json)
	{
		gachaId = MasterRow.Str(json, "gacha_id");
		ticketId = MasterRow.UInt(json, "ticket_id");
		kind = MasterRow.Enum(json, "kind", ArticleType.Item);
		// The article id comes from a different column for each kind. Weapon rows read "weapon"
		// and skill rows read "skill". Every other kind reads "item", including a blank kind that
		// has defaulted to Item.
		switch (kind) {
		case ArticleType.Weapon: articleId = MasterRow.UInt(json, "weapon"); break;
		case ArticleType.Skill: articleId = MasterRow.UInt(json, "skill"); break;
		default: articleId = MasterRow.UInt(json, "item"); break;
		}
		count = MasterRow.Int(json, "count");
		weight = MasterRow.Int(json, "weight");
	}
}
