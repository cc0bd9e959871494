/*
 * Holds every master table in memory and keeps a JSON cache per table on disk. Each table is a
 * static list in Table<T>, filled either by the Add…Record methods or by rebuild, which clears the
 * list and makes one record per cached row. GetCashDate loads a table's cache file once and
 * reports the newest update_date in it. SaveCash merges the rows of the request being processed
 * into that cache, writes it back and rebuilds the table, and ClearCash deletes the files and
 * empties every table. The lookups below search the lists linearly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// マスターデータ (サーバーから読んだ表とそのローカルキャッシュ)
/// </summary>
public static partial class Master
{
	/// <summary>
	/// Member names become server table names and cache file names through GetName, and ClearCash
	/// walks every member. Renaming a member changes its file name, and a new member needs a
	/// matching case in rebuild.
	/// </summary>
	public enum Type
	{
		Version,
		Skill,
		Weapon,
		Enemy,
		EnemyGroup,
		EnemyLottery,
		Trap,
		TrapLottery,
		Dungeon,
		DungeonStage,
		DungeonLottery,
		Item,
		ItemLottery,
		ItemFusion,
		RewardLottery,
		Shop,
		Crop,
		Exp,
		Costume,
		Accessory,
		Fish,
		FishLottery,
		Loginbonus,
		Quest,
		Message,
		Fortune,
		Food,
		Guide,
		Book,
		Distribution,
		History,
		GuideBook,
		Gem,
		LimitedEvent,
		LocalNotice,
		Effect,
		Interior,
		Gacha,
	}

	/// <summary>
	/// 表一つ分のレコード
	/// </summary>
	private static class Table<T>
	{
		/// <summary>
		/// A static generic class, so each record type T has exactly one list, shared by the whole
		/// program.
		/// </summary>
		public static List<T> List = new List<T>();
	}

	/// <summary>
	/// キャッシュ済みの行 (表ごと、行キー → 行)
	/// </summary>
	private static Dictionary<Type, Dictionary<string, object>> cashRows = new Dictionary<Type, Dictionary<string, object>>();

	/// <summary>
	/// The row field whose greatest value GetCashDate reports.
	/// </summary>
	private const string dateKey = "update_date";

	// ============================================================ //

	/// <summary>
	/// サーバーでの表名 (ItemFusion → item_fusion)
	/// </summary>
	public static string GetName(Type type)
	{
		// Builds snake case from the enum name, putting an underscore before each capital after
		// the first and lowercasing all letters. ItemFusion gives item_fusion, LocalNotice gives
		// local_notice, and Loginbonus stays loginbonus.
		StringBuilder sb = new StringBuilder();
		foreach (char c in type.ToString()) {
			if (char.IsUpper(c) && sb.Length > 0) {
				sb.Append('_');
			}
			sb.Append(char.ToLowerInvariant(c));
		}
		return sb.ToString();
	}

	/// <summary>
	/// A "master" folder under Unity's persistent data path.
	/// </summary>
	private static string cashFolder { get { return Path.Combine(Application.persistentDataPath, "master"); } }

	/// <summary>
	/// ItemFusion, for example, is cached in master/item_fusion.json.
	/// </summary>
	private static string cashPath(Type type) { return Path.Combine(cashFolder, GetName(type) + ".json"); }

	/// <summary>
	/// キャッシュの日付 (キャッシュ行の中で一番新しい update_date)。初回はキャッシュの行を表に読み込む
	/// </summary>
	public static string GetCashDate(Type type)
	{
		Dictionary<string, object> rows;
		// The disk is read only on the first call for a type; later calls use the rows in memory.
		if (!cashRows.TryGetValue(type, out rows)) {
			rows = new Dictionary<string, object>();
			string path = cashPath(type);
			if (File.Exists(path)) {
				// Rows are keyed by row key. With no file, the table starts with no rows.
				rows = HttpRequest.ParseJson(File.ReadAllText(path));
			}
			// Stored even when empty, so a missing file is not looked for again until ClearCash.
			cashRows[type] = rows;
			// An empty cache leaves the table as it is, so records already added by the Add…Record
			// methods stay.
			if (rows.Count > 0) {
				rebuild(type);
			}
		}
		// Stays empty when no row has the field.
		string date = string.Empty;
		foreach (object row in rows.Values) {
			string d = MasterRow.Str((Dictionary<string, object>)row, dateKey);
			// An ordinal comparison, character by character, keeps the greatest string. Rows
			// without update_date are skipped.
			if (d != null && string.CompareOrdinal(d, date) > 0) {
				date = d;
			}
		}
		return date;
	}

	/// <summary>
	/// 処理中のレスポンスの行をキャッシュに足して保存し、表をキャッシュから作り直す
	/// </summary>
	public static void SaveCash(Type type)
	{
		// Makes sure this type's cache is loaded from disk before the new rows go on top of it.
		GetCashDate(type);
		Dictionary<string, object> rows = cashRows[type];
		HttpRequest request = HttpRequest.Processing;
		// With no request in progress, the cache is only written out again and the table rebuilt.
		if (request != null && request.Response != null) {
			foreach (KeyValuePair<string, object> pair in request.Response) {
				// A row key already cached is replaced by the response's row; new keys are added.
				rows[pair.Key] = pair.Value;
			}
		}
		// Creates the folder if it does not exist yet.
		Directory.CreateDirectory(cashFolder);
		// The whole merged set is written, not just the new rows.
		File.WriteAllText(cashPath(type), HttpRequest.ToJson(rows));
		// Rebuilt from the merged rows, so the table and the file hold the same rows.
		rebuild(type);
	}

	/// <summary>
	/// キャッシュを全て消す (IsNeedCacheClear の時)
	/// </summary>
	public static void ClearCash()
	{
		if (Directory.Exists(cashFolder)) {
			Directory.Delete(cashFolder, true);
		}
		// Emptied after the files are gone, so the next GetCashDate finds no file and starts each
		// type with no rows.
		cashRows.Clear();
		foreach (Type type in Enum.GetValues(typeof(Type))) {
			// With cashRows empty, fill only clears each list, so every table is left with no
			// records.
			rebuild(type);
		}
	}

	private static void fill<T>(Type type, Func<Dictionary<string, object>, T> create)
	{
		// Clearing first drops records added by the Add…Record methods as well as old cached ones.
		Table<T>.List.Clear();
		Dictionary<string, object> rows;
		if (cashRows.TryGetValue(type, out rows)) {
			// Records come in the order the dictionary enumerates its rows, not in any key or date
			// order.
			foreach (object row in rows.Values) {
				Table<T>.List.Add(create((Dictionary<string, object>)row));
			}
		}
	}

	private static void rebuild(Type type)
	{
		// Each type maps to the record class built from one row. A type with no case here leaves
		// its list untouched.
		switch (type) {
		case Type.Version:			fill(type, r => new MasterVersion(r)); break;
		case Type.Skill:			fill(type, r => new MasterSkill(r)); break;
		case Type.Weapon:			fill(type, r => new MasterWeapon(r)); break;
		case Type.Enemy:			fill(type, r => new MasterEnemy(r)); break;
		case Type.EnemyGroup:		fill(type, r => new MasterEnemyGroup(r)); break;
		case Type.EnemyLottery:		fill(type, r => new MasterEnemyLottery(r)); break;
		case Type.Trap:				fill(type, r => new MasterTrap(r)); break;
		case Type.TrapLottery:		fill(type, r => new MasterTrapLottery(r)); break;
		case Type.Dungeon:			fill(type, r => new MasterDungeon(r)); break;
		case Type.DungeonStage:		fill(type, r => new MasterDungeonStage(r)); break;
		case Type.DungeonLottery:	fill(type, r => new MasterDungeonLottery(r)); break;
		case Type.Item:				fill(type, r => new MasterItem(r)); break;
		case Type.ItemLottery:		fill(type, r => new MasterItemLottery(r)); break;
		case Type.ItemFusion:		fill(type, r => new MasterItemFusion(r)); break;
		case Type.RewardLottery:	fill(type, r => new MasterRewardLottery(r)); break;
		case Type.Shop:				fill(type, r => new MasterShop(r)); break;
		case Type.Crop:				fill(type, r => new MasterCrop(r)); break;
		case Type.Exp:				fill(type, r => new MasterExp(r)); break;
		case Type.Costume:			fill(type, r => new MasterCostume(r)); break;
		case Type.Accessory:		fill(type, r => new MasterAccessory(r)); break;
		case Type.Fish:				fill(type, r => new MasterFish(r)); break;
		case Type.FishLottery:		fill(type, r => new MasterFishLottery(r)); break;
		case Type.Loginbonus:		fill(type, r => new MasterLoginbonus(r)); break;
		case Type.Quest:			fill(type, r => new MasterQuest(r)); break;
		case Type.Message:			fill(type, r => new MasterMessage(r)); break;
		case Type.Fortune:			fill(type, r => new MasterFortune(r)); break;
		case Type.Food:				fill(type, r => new MasterFood(r)); break;
		case Type.Guide:			fill(type, r => new MasterGuide(r)); break;
		case Type.Book:				fill(type, r => new MasterBook(r)); break;
		case Type.Distribution:		fill(type, r => new MasterDistribution(r)); break;
		case Type.History:			fill(type, r => new MasterHistory(r)); break;
		case Type.GuideBook:		fill(type, r => new MasterGuideBook(r)); break;
		case Type.Gem:				fill(type, r => new MasterGem(r)); break;
		case Type.LimitedEvent:		fill(type, r => new MasterLimitedEvent(r)); break;
		case Type.LocalNotice:		fill(type, r => new MasterLocalNotice(r)); break;
		case Type.Effect:			fill(type, r => new MasterEffect(r)); break;
		case Type.Interior:			fill(type, r => new MasterInterior(r)); break;
		case Type.Gacha:			fill(type, r => new MasterGacha(r)); break;
		}
	}

	// ============================================================ //

	public static void AddVersionRecord(MasterVersion rec)				{ Table<MasterVersion>.List.Add(rec); }
	/// <summary>
	/// The Add…Record methods append straight to the shared list with no duplicate check, and the
	/// next rebuild of that type clears what they added.
	/// </summary>
	public static void AddSkillRecord(MasterSkill rec)					{ Table<MasterSkill>.List.Add(rec); }
	public static void AddWeaponRecord(MasterWeapon rec)				{ Table<MasterWeapon>.List.Add(rec); }
	public static void AddEnemyRecord(MasterEnemy rec)					{ Table<MasterEnemy>.List.Add(rec); }
	public static void AddEnemyGroupRecord(MasterEnemyGroup rec)		{ Table<MasterEnemyGroup>.List.Add(rec); }
	public static void AddEnemyLotteryRecord(MasterEnemyLottery rec)	{ Table<MasterEnemyLottery>.List.Add(rec); }
	public static void AddTrapRecord(MasterTrap rec)					{ Table<MasterTrap>.List.Add(rec); }
	public static void AddTrapLotteryRecord(MasterTrapLottery rec)		{ Table<MasterTrapLottery>.List.Add(rec); }
	public static void AddDungeonRecord(MasterDungeon rec)				{ Table<MasterDungeon>.List.Add(rec); }
	public static void AddDungeonStageRecord(MasterDungeonStage rec)	{ Table<MasterDungeonStage>.List.Add(rec); }
	public static void AddDungeonLotteryRecord(MasterDungeonLottery rec) { Table<MasterDungeonLottery>.List.Add(rec); }
	public static void AddItemRecord(MasterItem rec)					{ Table<MasterItem>.List.Add(rec); }
	public static void AddItemLotteryRecord(MasterItemLottery rec)		{ Table<MasterItemLottery>.List.Add(rec); }
	public static void AddItemFusionRecord(MasterItemFusion rec)		{ Table<MasterItemFusion>.List.Add(rec); }
	public static void AddRewardLotteryRecord(MasterRewardLottery rec)	{ Table<MasterRewardLottery>.List.Add(rec); }
	public static void AddShopRecord(MasterShop rec)					{ Table<MasterShop>.List.Add(rec); }
	public static void AddCropRecord(MasterCrop rec)					{ Table<MasterCrop>.List.Add(rec); }
	public static void AddExpRecord(MasterExp rec)						{ Table<MasterExp>.List.Add(rec); }
	public static void AddCostumeRecord(MasterCostume rec)				{ Table<MasterCostume>.List.Add(rec); }
	public static void AddAccessoryRecord(MasterAccessory rec)			{ Table<MasterAccessory>.List.Add(rec); }
	public static void AddFishRecord(MasterFish rec)					{ Table<MasterFish>.List.Add(rec); }
	public static void AddFishLotteryRecord(MasterFishLottery rec)		{ Table<MasterFishLottery>.List.Add(rec); }
	public static void AddLoginbonusRecord(MasterLoginbonus rec)		{ Table<MasterLoginbonus>.List.Add(rec); }
	public static void AddQuestRecord(MasterQuest rec)					{ Table<MasterQuest>.List.Add(rec); }
	public static void AddMessageRecord(MasterMessage rec)				{ Table<MasterMessage>.List.Add(rec); }
	public static void AddFortuneRecord(MasterFortune rec)				{ Table<MasterFortune>.List.Add(rec); }
	public static void AddFoodRecord(MasterFood rec)					{ Table<MasterFood>.List.Add(rec); }
	public static void AddGuideRecord(MasterGuide rec)					{ Table<MasterGuide>.List.Add(rec); }
	public static void AddBookRecord(MasterBook rec)					{ Table<MasterBook>.List.Add(rec); }
	public static void AddDistributionRecord(MasterDistribution rec)	{ Table<MasterDistribution>.List.Add(rec); }
	public static void AddHistoryRecord(MasterHistory rec)				{ Table<MasterHistory>.List.Add(rec); }
	public static void AddGuideBookRecord(MasterGuideBook rec)			{ Table<MasterGuideBook>.List.Add(rec); }
	public static void AddGemRecord(MasterGem rec)						{ Table<MasterGem>.List.Add(rec); }
	public static void AddLimitedEventRecord(MasterLimitedEvent rec)	{ Table<MasterLimitedEvent>.List.Add(rec); }
	public static void AddLocalNoticeRecord(MasterLocalNotice rec)		{ Table<MasterLocalNotice>.List.Add(rec); }
	public static void AddEffectRecord(MasterEffect rec)				{ Table<MasterEffect>.List.Add(rec); }
	public static void AddInteriorRecord(MasterInterior rec)			{ Table<MasterInterior>.List.Add(rec); }
	public static void AddGachaRecord(MasterGacha rec)					{ Table<MasterGacha>.List.Add(rec); }

	// ============================================================ //

	public static List<MasterItem> Item { get { return Table<MasterItem>.List; } }
	/// <summary>
	/// These return the live shared lists, so a caller's changes show up everywhere and a rebuild
	/// changes what callers see.
	/// </summary>
	public static List<MasterQuest> Quest { get { return Table<MasterQuest>.List; } }
	public static List<MasterMessage> Message { get { return Table<MasterMessage>.List; } }
	public static List<MasterGuideBook> GuideBook { get { return Table<MasterGuideBook>.List; } }
	public static List<MasterDistribution> Distribution { get { return Table<MasterDistribution>.List; } }
	public static List<MasterGem> Gem { get { return Table<MasterGem>.List; } }
	public static List<MasterGacha> Gacha { get { return Table<MasterGacha>.List; } }
	public static List<MasterLoginbonus> Loginbonus { get { return Table<MasterLoginbonus>.List; } }
	public static List<MasterVersion> Version { get { return Table<MasterVersion>.List; } }
	public static List<MasterLocalNotice> LocalNotice { get { return Table<MasterLocalNotice>.List; } }
	public static List<MasterItemFusion> ItemFusion { get { return Table<MasterItemFusion>.List; } }
	public static List<MasterFishLottery> FishLottery { get { return Table<MasterFishLottery>.List; } }

	public static List<MasterCostume> GetCostumeRecords() { return Table<MasterCostume>.List; }
	public static List<MasterDungeon> GetDungeonRecords() { return Table<MasterDungeon>.List; }

	/// <summary>
	/// Each lookup scans its list and returns the first match, or null when nothing matches.
	/// </summary>
	public static MasterItem GetItemRecord(uint id)				{ return Table<MasterItem>.List.Find(f => f.Id == id); }
	public static MasterQuest GetQuestRecord(uint id)			{ return Table<MasterQuest>.List.Find(f => f.QuestId == id); }
	public static MasterSkill GetSkillRecord(uint id)			{ return Table<MasterSkill>.List.Find(f => f.Id == id); }
	public static MasterWeapon GetWeaponRecord(uint id)			{ return Table<MasterWeapon>.List.Find(f => f.Id == id); }
	public static MasterCostume GetCostumeRecord(uint id)		{ return Table<MasterCostume>.List.Find(f => f.Id == id); }
	public static MasterAccessory GetAccessoryRecord(uint id)	{ return Table<MasterAccessory>.List.Find(f => f.Id == id); }
	public static MasterGuide GetGuideRecord(uint id)			{ return Table<MasterGuide>.List.Find(f => f.Id == id); }
	/// <summary>
	/// Dungeons are matched by area rather than by ID.
	/// </summary>
	public static MasterDungeon GetDungeonRecord(AreaName area)	{ return Table<MasterDungeon>.List.Find(f => f.Area == area); }

	/// <summary>
	/// 今告知期間中の期間限定イベント (なければ null)
	/// </summary>
	public static MasterLimitedEvent GetLimitedEventRecord()
	{
		// Returns the first record whose IsActiveDate holds; if several hold, the one earliest in
		// the list wins.
		return Table<MasterLimitedEvent>.List.Find(f => f.IsActiveDate);
	}

	/// <summary>
	/// ショップの商品 (表の順)
	/// </summary>
	public static List<MasterShop> GetShopRecords(uint shopId)
	{
		// FindAll returns a new list, so callers may change it without touching the table.
		return Table<MasterShop>.List.FindAll(f => f.ShopId == shopId);
	}

	/// <summary>
	/// 抽選表 id の行 (表の順)
	/// </summary>
	public static List<MasterItemLottery> GetItemLotteryRecords(uint id)
	{
		return Table<MasterItemLottery>.List.FindAll(f => f.Id == id);
	}

	public static List<MasterDistribution> GetDistributionRecords(uint categoryId)
	{
		// Category is cast to uint before it is compared with categoryId.
		return Table<MasterDistribution>.List.FindAll(f => (uint)f.Category == categoryId);
	}

	// ============================================================ //

	/// <summary>
	/// 経験値表 expId の level の行
	/// </summary>
	public static MasterExp GetExpRecord(uint expId, int level)
	{
		// Both expId and level must match.
		return Table<MasterExp>.List.Find(f => f.ExpId == expId && f.Level == level);
	}

	/// <summary>
	/// level になるのに要る総経験値 (1 から level-1 までの NextExp の和)
	/// </summary>
	public static int GetExpFromLevel(uint expId, int level)
	{
		int total = 0;
		// Levels with no row add nothing. With NextExp 10 at level 1 and 20 at level 2, level 3
		// costs 30; level 1 or below costs 0.
		for (int lv = 1; lv < level; ++lv) {
			MasterExp rec = GetExpRecord(expId, lv);
			if (rec != null) {
				total += rec.NextExp;
			}
		}
		return total;
	}

	/// <summary>
	/// 総経験値 exp で届くレベル (1..levelMax)
	/// </summary>
	public static int GetLevelFromExp(uint expId, int exp, int levelMax)
	{
		// Starts at level 1 and climbs one level each time the running total of NextExp is
		// reached.
		int level = 1;
		int need = 0;
		while (level < levelMax) {
			MasterExp rec = GetExpRecord(expId, level);
			// A missing row, or a NextExp of 0 or less, stops the climb at the current level.
			if (rec == null || rec.NextExp <= 0) {
				break;
			}
			need += rec.NextExp;
			// Reaching the total exactly counts as reaching the level. With the rows above and
			// levelMax at least 3, exp 30 gives 3, exp 29 gives 2 and exp 9 gives 1.
			if (exp < need) {
				break;
			}
			++level;
		}
		// The result is always at least 1, and never above levelMax when levelMax is at least 1.
		// GetLevelFromExp(GetExpFromLevel(L)) gives back L when every row below L has a positive
		// NextExp and L is within levelMax.
		return level;
	}
}
