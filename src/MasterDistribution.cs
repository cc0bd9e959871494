/*
 * Reads one distribution row: the category that receives it, the kind of article, the article id
 * and how many are given. Blank numbers read as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター 配布行 (分類ごとに配る品)
/// </summary>
[Serializable]
public partial class MasterDistribution
{
	public enum CategoryIDs
	{
		Adult,
		Student,
		KnightLeader,
		Knight,
		StrikerLeader,
		Striker,
		GunnerLeader,
		Gunner,
		King,
		Traveler,
		DDWinKnight,
		DDWinStriker,
		DDWinGunner,
		DDCupSecond,
		HeroKnight,
		HeroStriker,
		HeroGunner,
		InitializePC_1,
		NoneHuman,
		StrikersLeagueChamp,
		StrikersLeagueSecond,
	}

	private CategoryIDs category;
	private ArticleType articleType;
	private uint articleId;
	private int num;

	public CategoryIDs Category { get { return category; } }
	public ArticleType ArticleType { get { return articleType; } }
	public uint ArticleId { get { return articleId; } }
	public int Num { get { return num; } }

	public MasterDistribution(Dictionary<string, object> json)
	{
		// A blank category falls back to Adult and a blank article type to Item, so a row missing
		// these columns still loads as an Adult Item row.
		category = MasterRow.Enum(json, "category", CategoryIDs.Adult);
		articleType = MasterRow.Enum(json, "article_type", ArticleType.Item);
		articleId = MasterRow.UInt(json, "article_id");
		num = MasterRow.Int(json, "num");
	}
}
