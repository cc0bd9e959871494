/*
 * One shop product: its shop and tab, the article and how many, the currency and price, and up to
 * two material items. It also holds unlock conditions (license, season, finished quest, country
 * level), an optional bonus lottery and a sale window. Item and Weapon look the article up in
 * Master only when the article type matches, and return null otherwise. The window is kept twice:
 * as a RealRange built from the raw date strings and as EndDate, the parsed end time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ショップ行 (ショップの商品一つ分)
/// </summary>
[Serializable]
public partial class MasterShop
{
	private uint shopId;
	private int tab;
	private ArticleType articleType;
	private uint articleId;
	private int num;
	private CurrencyUnit currency;
	private int price;
	private uint materialItemId_1;
	private int materialNum_1;
	private uint materialItemId_2;
	private int materialNum_2;
	private ShopLicense license;
	private GameDate.Season season;
	private uint finishedQuestId;
	private int countryLevel;
	private uint bonusLotteryId;
	private RealRange range;
	private DateTime endDate;

	public uint ShopId { get { return shopId; } }
	public int Tab { get { return tab; } }
	public ArticleType ArticleType { get { return articleType; } }
	public uint ArticleId { get { return articleId; } }
	public bool IsItem { get { return articleType == ArticleType.Item; } }
	public MasterItem Item { get { return IsItem ? Master.GetItemRecord(articleId) : null; } }
	public MasterWeapon Weapon { get { return articleType == ArticleType.Weapon ? Master.GetWeaponRecord(articleId) : null; } }
	public int Num { get { return num; } }
	public CurrencyUnit Currency { get { return currency; } }
	public int Price { get { return price; } }
	public uint MaterialItemId_1 { get { return materialItemId_1; } }
	public int MaterialNum_1 { get { return materialNum_1; } }
	public uint MaterialItemId_2 { get { return materialItemId_2; } }
	public int MaterialNum_2 { get { return materialNum_2; } }
	public ShopLicense License { get { return license; } }
	public GameDate.Season Season { get { return season; } }
	public uint FinishedQuestId { get { return finishedQuestId; } }
	public int CountryLevel { get { return countryLevel; } }
	public uint BonusLotteryId { get { return bonusLotteryId; } }
	/// <summary>
	/// A bonus_lottery_id of 0, which includes a blank cell, means there is no bonus.
	/// </summary>
	public bool IsEnableBonus { get { return bonusLotteryId != 0; } }
	public RealRange Range { get { return range; } }
	public DateTime EndDate { get { return endDate; } }

	public MasterShop(Dictionary<string, object> json)
	{
		shopId = MasterRow.UInt(json, "shop_id");
		tab = MasterRow.Int(json, "tab");
		articleType = MasterRow.Enum(json, "article_type", ArticleType.Item);
		articleId = MasterRow.UInt(json, "article_id");
		// Num is at least 1, so a blank cell or 0 gives 1, and -3 also gives 1.
		num = Math.Max(1, MasterRow.Int(json, "num"));
		currency = MasterRow.Enum(json, "currency", CurrencyUnit.Gold);
		price = MasterRow.Int(json, "price");
		materialItemId_1 = MasterRow.UInt(json, "material_item_id_1");
		materialNum_1 = MasterRow.Int(json, "material_num_1");
		materialItemId_2 = MasterRow.UInt(json, "material_item_id_2");
		materialNum_2 = MasterRow.Int(json, "material_num_2");
		license = MasterRow.Enum(json, "license", ShopLicense.None);
		season = MasterRow.Enum(json, "season", GameDate.Season.None);
		finishedQuestId = MasterRow.UInt(json, "finished_quest_id");
		countryLevel = MasterRow.Int(json, "country_level");
		bonusLotteryId = MasterRow.UInt(json, "bonus_lottery_id");
		string begin = MasterRow.Str(json, "begin_date");
		string end = MasterRow.Str(json, "end_date");
		// Range stays null when both date cells are blank. When only one is set, RealRange
		// receives the other as null or empty.
		if (!string.IsNullOrEmpty(begin) || !string.IsNullOrEmpty(end)) {
			range = new RealRange(begin, end);
		}
		// A blank end becomes DateTime.MaxValue, which compares later than any real time.
		// Otherwise the same cell is parsed by MasterRow.Date.
		endDate = string.IsNullOrEmpty(end) ? DateTime.MaxValue : MasterRow.Date(json, "end_date");
	}
}
