/*
 * Maps game areas and a player's flags to lottery-table ids and uses them to run one gathering
 * action, which draws an item, awards points and may enter a fishing competition. Builds KPI
 * records as string dictionaries from shared account and save data and queues each as an HTTP
 * request. Holds the gem count in three linked static values that are checked against each other
 * on every read, reports any mismatch through the KPI path, and writes each change to the server
 * with retry state kept in statics. Builds form parameters for rename, bonus and account-creation
 * requests. SetReady must run before SellAfterMaintenanceCheck, and CreateRequest.success runs
 * ValbenixGem.Login before sending the Start KPI, so the reported gem count is the logged-in one.
 */
using System;
using System.Collections.Generic;
//-----------------------------------
// Valbenix KPI関数
//-----------------------------------
/// <summary>
/// ゾーンのデフォルト.
/// </summary>
public static class ZoneData
{
	/// <summary>
	/// Areas not listed leave the id at 0. Farm and ranch areas use 502/503 for adults and 512/513
	/// otherwise, and hit picks the higher id of each pair, so an adult who hits gets 503.
	/// area_fomos ignores adult.
	/// </summary>
	public static uint GetPlantItemLotteryId(AreaName area, bool hit, bool adult)
	{
		int id = 0;
		switch (area)
		{
			case AreaName.area_farm1:
			case AreaName.area_farm2:
			case AreaName.area_farm3:
			case AreaName.area_farm4:
			case AreaName.area_farm5:
			case AreaName.area_farm6:
			case AreaName.area_farm7:
			case AreaName.area_farm8:
			case AreaName.area_ranch2:
			case AreaName.area_ranch:
				if (adult)
				{
					id = hit ? 503 : 502;
				}
				else
				{
					id = hit ? 513 : 512;
				}
				break;
			case AreaName.area_fomos:
				id = hit ? 521 : 520;
				break;
			case AreaName.area_river_k:
			case AreaName.area_forest1_k:
			case AreaName.area_mountainpath:
			case AreaName.area_river_m:
				if (adult)
				{
					id = hit ? 501 : 500;
				}
				else
				{
					id = hit ? 511 : 510;
				}
				break;
		}
		return (uint)id;
	}
	/// <summary>
	/// Striker is tested before adult, so an adult striker in a cave gets 600/601, never 602/603.
	/// Areas other than the three caves and area_fomos return 0.
	/// </summary>
	public static uint GetMineItemLotteryId(AreaName area, bool hit, bool adult, bool striker)
	{
		int id = 0;
		switch (area)
		{
			case AreaName.area_cave1:
			case AreaName.area_cave2:
			case AreaName.area_cave3:
				if (striker)
				{
					id = hit ? 601 : 600;
				}
				else if (adult)
				{
					id = hit ? 603 : 602;
				}
				else
				{
					id = hit ? 611 : 610;
				}
				break;
			case AreaName.area_fomos:
				id = hit ? 621 : 620;
				break;
		}
		return (uint)id;
	}
	/// <summary>
	/// Gunner is tested before adult, the same way striker is for mines; areas outside the four
	/// forests and area_fomos return 0.
	/// </summary>
	public static uint GetHerbItemLotteryId(AreaName area, bool hit, bool adult, bool gunner)
	{
		int id = 0;
		switch (area)
		{
			case AreaName.area_forest1_m:
			case AreaName.area_forest2_m:
			case AreaName.area_forest3_m:
			case AreaName.area_forest_m:
				if (gunner)
				{
					id = hit ? 701 : 700;
				}
				else if (adult)
				{
					id = hit ? 703 : 702;
				}
				else
				{
					id = hit ? 711 : 710;
				}
				break;
			case AreaName.area_fomos:
				id = hit ? 721 : 720;
				break;
		}
		return (uint)id;
	}
	/// <summary>
	/// The same id for every area and player; Gather uses it in place of the plant lottery on star
	/// days.
	/// </summary>
	public static uint GetStarFlowerItemLotteryId()
	{
		return (uint)999;
	}
	/// <summary>
	/// Only the Mine and Herb tags are handled; any other tag, or an area missing from that tag's
	/// switch, returns 0.
	/// </summary>
	public static uint GetEnemyLotteryId(WorldData.Tag tag, AreaName area)
	{
		int id = 0;
		if (tag == WorldData.Tag.Mine)
		{
			switch (area)
			{
				case AreaName.area_cave1:
					id = 6100;
					break;
				case AreaName.area_cave2:
					id = 6110;
					break;
				case AreaName.area_cave3:
					id = 6120;
					break;
				case AreaName.area_fomos:
					id = 6140;
					break;
			}
		}
		else if (tag == WorldData.Tag.Herb)
		{
			switch (area)
			{
				case AreaName.area_forest_m:
					id = 6200;
					break;
				case AreaName.area_forest1_m:
					id = 6210;
					break;
				case AreaName.area_forest2_m:
					id = 6220;
					break;
				case AreaName.area_forest3_m:
					id = 6230;
					break;
				case AreaName.area_fomos:
					id = 6240;
					break;
			}
		}
		return (uint)id;
	}
	/// <summary>
	/// area_fomos returns 10 before the date is read, whatever the season or hour. Elsewhere the
	/// value depends on season, hour and area group, and every combination not listed falls through
	/// to 0; for example a summer morning at area_port2 gives 25. Gather passes the result to
	/// HitOrMiss(int).
	/// </summary>
	public static int GetFishingHitValue(AreaName area, GameDate date)
	{
		if (area == AreaName.area_fomos)
		{
			return 10;
		}
		switch (date.ValueSeason4)
		{
			case GameDate.Season.Spring:
				switch (date.ValueHour)
				{
					case GameDate.Hour.Morning:
						if (area.IsEqual(AreaName.area_stonebridge) ||
							area.IsEqual(AreaName.area_port1) ||
							area.IsEqual(AreaName.area_river_m))
						{
							return 15;
						}
						break;
					case GameDate.Hour.Afternoon:
						if (area.IsEqual(AreaName.area_woodenbridge) ||
							area.IsEqual(AreaName.area_port2) ||
							area.IsEqual(AreaName.area_port3))
						{
							return 10;
						}
						break;
					case GameDate.Hour.Evening:
						if (area.IsEqual(AreaName.area_stonebridge) ||
							area.IsEqual(AreaName.area_port1) ||
							area.IsEqual(AreaName.area_river_m))
						{
							return 15;
						}
						break;
				}
				break;
			case GameDate.Season.Summer:
				switch (date.ValueHour)
				{
					case GameDate.Hour.Morning:
						if (area.IsEqual(AreaName.area_woodenbridge) ||
							area.IsEqual(AreaName.area_port2) ||
							area.IsEqual(AreaName.area_port3))
						{
							return 25;
						}
						break;
					case GameDate.Hour.Afternoon:
						if (area.IsEqual(AreaName.area_trail) ||
							area.IsEqual(AreaName.area_river_k))
						{
							return 10;
						}
						break;
					case GameDate.Hour.Evening:
						if (area.IsEqual(AreaName.area_trail) ||
							area.IsEqual(AreaName.area_river_k))
						{
							return 15;
						}
						break;
				}
				break;
			case GameDate.Season.Autumn:
				switch (date.ValueHour)
				{
					case GameDate.Hour.Morning:
						if (area.IsEqual(AreaName.area_trail) ||
							area.IsEqual(AreaName.area_river_k))
						{
							return 15;
						}
						break;
					case GameDate.Hour.Afternoon:
						if (area.IsEqual(AreaName.area_woodenbridge) ||
							area.IsEqual(AreaName.area_port2) ||
							area.IsEqual(AreaName.area_port3))
						{
							return 10;
						}
						break;
					case GameDate.Hour.Evening:
						if (area.IsEqual(AreaName.area_trail) ||
							area.IsEqual(AreaName.area_river_k))
						{
							return 10;
						}
						break;
				}
				break;
			case GameDate.Season.Winter:
				switch (date.ValueHour)
				{
					case GameDate.Hour.Morning:
						if (area.IsEqual(AreaName.area_stonebridge) ||
							area.IsEqual(AreaName.area_port1) ||
							area.IsEqual(AreaName.area_river_m))
						{
							return 10;
						}
						break;
					case GameDate.Hour.Afternoon:
						if (area == AreaName.area_woodenbridge ||
							area == AreaName.area_port2 ||
							area == AreaName.area_port3)
						{
							return 5;
						}
						break;
					case GameDate.Hour.Evening:
						if (area.IsEqual(AreaName.area_stonebridge) ||
							area.IsEqual(AreaName.area_port1) ||
							area.IsEqual(AreaName.area_river_m))
						{
							return 10;
						}
						break;
				}
				break;
		}
		return 0;
	}

	/// <summary>
	/// 立っている場所で採る（一回分）：採掘・薬草・植物の場所では当たり外れで決まる抽選表から一つ（流星の日の
	/// 植物は星の花）、釣りの場所では時期と場所の補正つきで当たれば魚を一匹。採れたら採掘・薬草は探索の、
	/// 植物・釣りは仕事のポイントになる。採る場所でなければ false
	/// </summary>
	public static bool Gather(HumanData man)
	{
		// The area checks run in order and the first matching set wins, so an area in more than
		// one set is handled by the earliest branch.
		AreaName area = man.NowArea;
		GameDate today = WorldData.SaveData.Today;
		// An item id of 0 means nothing was drawn; it skips both the AddItem call and the points.
		uint item = 0;
		// True for mine and herb gathering, which earn explore points; plant and fishing gathering
		// earn job points instead.
		bool explore = false;
		if (AreaData.IsContainsArea(AreaData.MineAreas, area))
		{
			item = drawItem(GetMineItemLotteryId(area, man.HitOrMiss(), man.IsAdult, man.IsStriker));
			explore = true;
		}
		else if (AreaData.IsContainsArea(AreaData.HerbAreas, area))
		{
			item = drawItem(GetHerbItemLotteryId(area, man.HitOrMiss(), man.IsAdult, man.IsGunner));
			explore = true;
		}
		else if (AreaData.IsContainsArea(AreaData.PlantAreas, area))
		{
			// On a star day HitOrMiss is not called at all, because the star-flower id does not
			// depend on hit, area or age.
			item = drawItem(today.IsStarDay ? GetStarFlowerItemLotteryId() : GetPlantItemLotteryId(area, man.HitOrMiss(), man.IsAdult));
		}
		else if (AreaData.IsAreaFishing(area))
		{
			List<MasterFishLottery> fish = Master.FishLottery;
			// HitOrMiss runs before the count check, so a roll is made even when the fish table is
			// empty; the count check keeps Lottery from getting an empty weight array.
			if (man.HitOrMiss(GetFishingHitValue(area, today)) && fish.Count > 0)
			{
				// The weight array is built in the same order as the list, so the index Lottery
				// returns selects the matching fish row.
				item = fish[UnityUtility.Lottery(fish.ConvertAll(f => f.Rate).ToArray())].ItemId;
			}
		}
		else
		{
			// Only a non-gathering area returns false; a miss, an empty table or a failed AddItem
			// still returns true.
			return false;
		}
		// Points are given only when AddItem reports more than zero added, so a draw that cannot
		// be stored earns nothing.
		if (item != 0 && man.AddItem(item, 1) > 0)
		{
			if (explore)
			{
				man.AddExplorePoint(explorePointGather);
			}
			else
			{
				man.AddJobPoint(AreaData.IsAreaFishing(area) ? JobPointData.Type.Fishing : JobPointData.Type.Gather);
				if (AreaData.IsAreaFishing(area) && today.IsFishingCompetition)
				{
					// The entry is scored with the master price of the caught item.
					WorldData.Companys.FishCompe.Entry(man, Master.GetItemRecord(item).Price);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Explore points for each mine or herb item actually added.
	/// </summary>
	private const int explorePointGather = 10;

	/// <summary>
	/// 抽選表 id から品物を一つ引く（重みは rate）。表が無ければ 0
	/// </summary>
	private static uint drawItem(uint lotteryId)
	{
		// Weights come from each row's Rate in list order, so the index Lottery returns maps back
		// to the same row; an id with no rows gives 0, which Gather treats as nothing drawn.
		List<MasterItemLottery> rows = Master.GetItemLotteryRecords(lotteryId);
		return rows.Count == 0 ? 0 : rows[UnityUtility.Lottery(rows.ConvertAll(r => r.Rate).ToArray())].ItemId;
	}
}

/// <summary>
/// プラットフォーム KPI 通信/解析.
/// </summary>
public class ValbenixKPI
{
    //windows -- OperatingSystem : Microsoft Windows NT 6.1.7601 Service Pack 1
    //iOS    -- OperatingSystem : iOS 10.0.2

    //    k=osver OSバージョン
    //        先頭から数字と.以外の文字までを戻す

    public enum ActionID
    {
        Start = 0,
		End,
		Buy,
		Use,
		Gem,
		BegMission,
		EndMission,
		Achievement,
		NewYear,
		Trade,
		ButtonSkip,
		OrderCaravan,
		ExpressCaravan,
		BuyGem,
		CheatGem,
		BuyPremium,
		UseCoupon,
		CheatRoot,
		BrokenSave,
		DungeonStageClear,
	}

    /// <summary>
    /// Sent as the os value on every platform.
    /// </summary>
    const string kindOS = "android";
    /// <summary>
    /// The three option keys carry different data depending on the action; each Send method sets
    /// its own meaning.
    /// </summary>
    const string optKey1 = "opt01";
    const string optKey2 = "opt02";
    const string optKey3 = "opt03";

    /// <summary>
    /// Keeps the run of text around the first '.' that lies between separator characters. For "iOS
    /// 10.0.2" the first '.' is at index 6, the last space before it at 3, so the start is 4;
    /// nothing after the '.' is a separator, so the result is "10.0.2". For "Microsoft Windows NT
    /// 6.1.7601 Service Pack 1" the same steps give "6.1.7601". A string with no '.', an empty
    /// string or null is returned unchanged.
    /// </summary>
    static private string getOsVer()
    {
        string osver = UnityEngine.SystemInfo.operatingSystem;
        if (!string.IsNullOrEmpty(osver))
        {
            int kPoint = osver.IndexOf(".");
            if (kPoint >= 0)
            {
                char[] trim = { ' ', '/', '-', '(',  ')'};
                string sTop = osver.Substring(0, kPoint);
                int tPoint = sTop.LastIndexOfAny(trim);
                int bgnPoint = 0;
                if (tPoint >= 0)
                {
                    bgnPoint = tPoint + 1;
                }
                string sEnd = osver.Substring(kPoint);
                int wPoint = sEnd.IndexOfAny(trim);
                if (wPoint < 0)
                {
                    wPoint = sEnd.Length; //Length-1で最後の文字まで、Lengthで最後の+1（これにより以降は文字数0=「みたいな表現が可能」
                }
                // Length runs from the start to the first separator after the '.': the part before
                // the '.' minus the skipped prefix, plus the part from the '.' on.
                int allLength = kPoint + wPoint - bgnPoint;
                return osver.Substring(bgnPoint, allLength);
            }
        }
        return osver;
    }

    /// <summary>
    /// Every record carries action, os, osver, udid and guid; callers add opt01 to opt03 and price
    /// on top.
    /// </summary>
    static private Dictionary<string, string> makeBaseKPI(ActionID act)
    {
        Dictionary<string, string> kpi = new Dictionary<string, string>();
        {   //アクションコード
            kpi["action"] = act.ToString();
            //アプリバージョン
            string appVer = WorldData.AppVersion;
            if (!string.IsNullOrEmpty(appVer))
            {
				// appver is the third space-separated token, so "a b 1.2.3" gives "1.2.3"; with
				// fewer than three tokens the key is left out.
				string[] clip = appVer.Split(new char[] { ' ' });
				if (clip != null && clip.Length >= (2 + 1))
				{
					kpi["appver"] = clip[2];
				}
			}
        }
        //ＯＳ：        k=os&android
        kpi["os"] = kindOS;
        //ＯＳバージョン k=osver&
        kpi["osver"] = getOsVer();
        //ＵＤＩＤ k=udid&
		kpi["udid"] = UuidPlugin.GetUUID();
		//アカウントＩＤ k=guid&#
        kpi["guid"] = WorldData.MyAccountName;
        return kpi;
    }
    /// <summary>
    /// The request is only queued, and KpiRequest passes no success or error handlers, so a send
    /// result never reaches the caller.
    /// </summary>
    static private void connectHttp(Dictionary<string, string> kpi)
    {
        GameSystem.Instance.HttpManager.AddHttpQueue(new KpiRequest(kpi));
    }

    static private string nowGameDateString()
    {
        return WorldData.SaveData.Today.ToString();
    }

    /// <summary>
    /// opt01 is the in-game date and opt02 the current country level; callers may overwrite either.
    /// </summary>
    static private Dictionary<string, string> createDefaultPair12(ActionID act)
    {
        Dictionary<string, string> kpi = makeBaseKPI(act);
        kpi[optKey1] = nowGameDateString();//アクション日付
        kpi[optKey2] = WorldData.SaveData.CurrentCountryLevel.ToString();//アクション補助１
        return kpi;
    }
    static public void SendCodeSingle(ActionID act)
    {
        Dictionary<string, string> kpi = createDefaultPair12(act);
        kpi[optKey3] = ValbenixGem.GetGemCount().ToString();//所持ジェム
        connectHttp(kpi);
    }
    /// <summary>
    /// Start leaves opt01 unset, and opt02 is set only when an account creation date is given.
    /// </summary>
    static public void SendStart(string createDate)
    {
        Dictionary<string, string> kpi = makeBaseKPI(ActionID.Start);
        if (!string.IsNullOrEmpty(createDate))
        {
            kpi[optKey2] = createDate;//アカウント作成日
        }
        kpi[optKey3] = ValbenixGem.GetGemCount().ToString();//所持ジェム
        connectHttp(kpi);
    }
    static public void SendEnd()
    {
        //アクション日付
        //アクション補助１ = 国レベル
        //アクション補助２ = 所持ジェム
        SendCodeSingle(ActionID.End);
    }

    /// <summary>
    /// Leaves the dictionary unchanged when there is no player, no dictionary, no key or an empty
    /// full name; in SendBegMission opt02 then keeps the country level set by createDefaultPair12.
    /// </summary>
    static private void setPlayerName(Dictionary<string, string> kpi, string key)
    {
        HumanData player = WorldData.PlayerData;
        if (!(null == player || null == kpi || string.IsNullOrEmpty(key)))
        {
            string fullName = player.FullName;
            if (!string.IsNullOrEmpty(fullName))
            {
                kpi[key] = fullName;
            }
        }
    }

    /// <summary>
    /// SendTrade uses the same key layout and differs only in the action code.
    /// </summary>
    static public void SendBuy(ArticleType aType, uint what, int count, int price)
    {
        Dictionary<string, string> kpi = makeBaseKPI(ActionID.Buy);
        kpi[optKey1] = aType.ToString();
        kpi[optKey2] = what.ToString();
        kpi[optKey3] = count.ToString();
        kpi["price"] = price.ToString();
        connectHttp(kpi);
    }

    static public void SendTrade(ArticleType aType, uint what, int count, int price)
    {
        Dictionary<string, string> kpi = makeBaseKPI(ActionID.Trade);
        kpi[optKey1] = aType.ToString();
        kpi[optKey2] = what.ToString();
        kpi[optKey3] = count.ToString();
        kpi["price"] = price.ToString();
        connectHttp(kpi);
    }

    static public void SendUse(ArticleType aType, uint what)
    {
        Dictionary<string, string> kpi = makeBaseKPI(ActionID.Use);
        kpi[optKey1] = aType.ToString();
        kpi[optKey2] = what.ToString();
        connectHttp(kpi);
    }

    /// <summary>
    /// ジェム。
    /// </summary>
    static public void SendGem(string genre, uint what, int price)
    {
        Dictionary<string, string> kpi = makeBaseKPI(ActionID.Gem);
        kpi[optKey1] = genre;
        kpi[optKey2] = what.ToString();
        kpi[optKey3] = ValbenixGem.GetGemCount().ToString();
        kpi["price"] = price.ToString();
        connectHttp(kpi);
    }
    /// <summary>
    /// Uses the article type's enum name as the genre string.
    /// </summary>
    static public void SendGem(ArticleType aType, uint what, int price)
    {
        SendGem(aType.ToString(), what, price);
    }

    /// <summary>
    /// リストを文字列リストに
    /// </summary>
    static private string makeStrIntList(List < uint > list)
    {
        string retStr = null;
        if (null != list && 0 < list.Count)
        {
            foreach (uint value in list)
            {
                if (0 != value)
                {
                    if (string.IsNullOrEmpty(retStr))
                    {
                        retStr = string.Empty;
                    }
                    else
                    {
                        retStr += ",";
                    }
                    retStr += value.ToString();
                }
            }
        }
        return retStr;
    }
    /// <summary>
    /// 依頼を受けた日付リストをＫＰＩでおくる
    /// </summary>
    static public void SendBegMission(List<uint> whats)
    {
        Dictionary<string, string> kpi = createDefaultPair12(ActionID.BegMission);
        setPlayerName(kpi, optKey2);
        // Gets null when makeStrIntList finds no non-zero value.
        kpi[optKey3] = makeStrIntList(whats);
        connectHttp(kpi);
    }
    static public void SendBegMission(uint what)
    {
        Dictionary<string, string> kpi = createDefaultPair12(ActionID.BegMission);
        setPlayerName(kpi, optKey2);
        kpi[optKey3] = what.ToString();
        connectHttp(kpi);
    }

    static public void SendEndMission(uint what)
    {
        Dictionary<string, string> kpi = createDefaultPair12(ActionID.EndMission);
        kpi[optKey3] = what.ToString();
        connectHttp(kpi);
    }
    /// <summary>
    /// 達成報酬を受け取ったら表示用ID。
    /// </summary>
    static public void SendAchievement(AchievementData.Kind what)
    {
        Dictionary<string, string> kpi = createDefaultPair12(ActionID.Achievement);
        kpi[optKey3] = what.ToString();
        connectHttp(kpi);
    }

    /// <summary>
    /// 建国日のクラッカー押下は Home「おめでとうもらった」
    /// </summary>
    static public void SendNewYear()
    {
        Dictionary<String, String> kpi = createDefaultPair12(ActionID.NewYear);
        // Here opt03 is the player's money, not the gem count that other actions send.
        kpi[optKey3] = WorldData.PlayerData.Money.ToString();
        connectHttp(kpi);
    }

    static public void SendOrderCaravan(uint id)
    {
        // opt02 is not set for caravan orders.
        Dictionary<String, String> kpi = makeBaseKPI(ActionID.OrderCaravan);
        kpi[optKey1] = id.ToString();
        kpi[optKey3] = ValbenixGem.GetGemCount().ToString();
        connectHttp(kpi);
    }

    static public void SendExpressCaravan(uint id, int leftMinute, int price)
    {
        Dictionary<String, String> kpi = makeBaseKPI(ActionID.ExpressCaravan);
        kpi[optKey1] = id.ToString();
        kpi[optKey2] = leftMinute.ToString();
        kpi[optKey3] = ValbenixGem.GetGemCount().ToString();
        kpi["price"] = price.ToString();
        connectHttp(kpi);
    }

    /// <summary>
    /// ジェムを購入した時。（スキップチケット、課金アイテム、ゲーム内スキップ）
    /// </summary>
    static public void SendBuyGem(int add)
    {
        Dictionary<String, String> kpi = makeBaseKPI(ActionID.BuyGem);
        kpi[optKey1] = nowGameDateString();
        kpi[optKey2] = add.ToString();
        kpi[optKey3] = ValbenixGem.GetGemCount().ToString();
        connectHttp(kpi);
        // The purchase is also passed to UuidPlugin after the KPI request is queued.
        UuidPlugin.KpiGemBuy(add);
    }
    static public void SendBuyPremium(int add)
    {
        Dictionary<String, String> kpi = makeBaseKPI(ActionID.BuyPremium);
        kpi[optKey1] = nowGameDateString();
        kpi[optKey2] = add.ToString();
        kpi[optKey3] = ValbenixGem.GetGemCount().ToString();
        connectHttp(kpi);
    }

    /// <summary>
    /// Starts at the default DateTime, so the first report always goes out; after that at most one
    /// per full day by GetNowDateTime.
    /// </summary>
    static private System.DateTime oldCheatTime;
    /// <summary>
    /// 不整合のため、ジェムからゲーム内金に戻した時。
    /// </summary>
    static public void SendCheatGem()
    {
        System.DateTime nowTime = GameSystem.Instance.GetNowDateTime;
        // A call 23 hours after the last sent report is dropped; one 24 hours or more later is
        // sent and resets the clock.
        if(1 <= (nowTime - oldCheatTime).TotalDays)
        {
            oldCheatTime = nowTime;
            Dictionary<String, String> kpi = makeBaseKPI(ActionID.CheatGem);
            kpi[optKey1] = nowGameDateString();
            // opt02 is the value decoded from the offset copy and opt03 the plain copy, so the two
            // can be compared when they differ.
            kpi[optKey2] = ValbenixGem.GemValOriginalForKPI.ToString();
            kpi[optKey3] = ValbenixGem.GemValCheatForKPI.ToString();
            connectHttp(kpi);
        }
    }

    /// <summary>
    /// ルート化検出時
    /// </summary>
    static public void SendCheatRoot()
    {
        Dictionary<String, String> kpi = makeBaseKPI(ActionID.CheatRoot);
        kpi[optKey1] = nowGameDateString();
        connectHttp(kpi);
    }

    /// <summary>
    /// セーブデータが壊れていた時。
    /// </summary>
    static public void SendBrokenSave()
    {
        Dictionary<String, String> kpi = makeBaseKPI(ActionID.BrokenSave);
        kpi[optKey1] = nowGameDateString();
        connectHttp(kpi);
    }

	/// <summary>
	/// ダンジョンのステージをクリアした時。
	/// </summary>
	static public void SendDungeonStageClear(string dungeonName, int stageLevel)
	{
		Dictionary<String, String> kpi = makeBaseKPI(ActionID.DungeonStageClear);
		kpi[optKey1] = nowGameDateString();
		kpi[optKey2] = dungeonName;
		kpi[optKey3] = stageLevel.ToString();
		connectHttp(kpi);
	}
}

/// <summary>
/// プラットフォーム リクエスト/レスポンス.
/// KPI集計。
/// </summary>
public class KpiRequest : HttpRequest
{
    /// <summary>
    /// 送る値はそのままフォームへ。
    /// </summary>
    public KpiRequest(Dictionary<string, string> kpi)
        : base(kpi, null, null)
    {
    }
    public override string File
    {
        get
        {
            // The server script name this request targets.
            return "kpi.php";
        }
    }
}
//-----------


//-----------------------------------
// ネットワーク環境で改名。
//-----------------------------------
/// <summary>
/// プラットフォーム リクエスト/レスポンス.
/// 申請：通信を使って、アカウント名を変更する。
/// </summary>
public class AccRenameRequest : HttpRequest
{
    private static Dictionary<string, string> dicParam;

    public AccRenameRequest(string name, string pass
        , HttpRequest.SuccessDelegate successDelegate, HttpRequest.ErrorDelegate errorDelegate)
        : base(makeBase(name, pass), successDelegate, errorDelegate)
    {
    }
    public override string File
    {
        get
        {
            return "rename.php";
        }
    }
    /// <summary>
    /// Starts from WorldData.MakeSkipParam and adds the new name and password. The login key saved
    /// by CreateRequest.success is added when one is stored; an exception while reading it is
    /// swallowed and the request goes without it.
    /// </summary>
    private static Dictionary<string, string> makeBase(string name, string pass)
    {
        Dictionary<string, string> dic = WorldData.MakeSkipParam();
        dic["new_name"] = name;
        dic["new_pass"] = pass;
        {   // ログインキー。
            try
            {
                string ck = "login_key";
                string lk = UnityEngine.PlayerPrefs.GetString(ck);
                if (!string.IsNullOrEmpty(lk))
                {
                    dic[ck] = lk;
                }
            }
            catch { }
        }
        // Runs after all other keys are set.
        dic = HttpRequest.addUniqArg(dic);
        return dic;
    }
    protected override void success()
    {
        base.success();
    }
    protected override void error()
    {
        base.error();
    }
}
//-----------

public static class ValbenixGem
{
    /// <summary>
    /// Member names are sent to the server through ToString and read back by json2act, so renaming
    /// a member changes the values exchanged.
    /// </summary>
    enum actGem
    {
        unknown = 0,//
        use,//アイテム使用。
        gift,//プレゼント受取。
        ready,//初期チェック。
        init,//アカウント作成時の初期50ジェム。
        sync,//他端末からの引継。
        buy,//ジェム購入。
    }
    /// <summary>
    /// Member names are used as the parameter and JSON key names, both when writing and when
    /// reading gem data.
    /// </summary>
    enum keyGem
    {
        user_id = 0,
        gem,
        action,
        item_id,
        change_val,
        client_id,//端末UUID
    }
    /// <summary>
    /// The gem count is kept three ways: dummyGem holds the plain value, val1HideGem the value plus
    /// hideKey1, and val2HideGem the value minus hideKey2, with unsigned wrap-around. A read takes
    /// the value only when both offset copies decode back to dummyGem.
    /// </summary>
    private const uint hideKey3 = (uint)20170525;
    private const uint hideKey2 = (uint)19670111;
    /// <summary>
    /// ゲーム上のジェム値、
    /// </summary>
    static uint val2HideGem;
    private const uint hideKey1 = (uint)20150806;
    static private uint dummyGem = (uint)0;//ふぇいく用。
    static private uint dummyServer = (uint)0;//ふぇいく用。
    static uint val1HideGem;
    static private bool valCheater = false;
    /// <summary>
    /// GameSystem.IsCheater is read only while the local flag is false; once the local flag is true
    /// the getter returns it without reading again.
    /// </summary>
    static private bool isCheater
    {
        get
        {
            if (!valCheater)
            {
                valCheater = GameSystem.IsCheater;
            }
            return valCheater;
        }
        set
        {
            GameSystem.IsCheater = false;
            valCheater = false;
        }
    }
    /// <summary>
    /// Stored plus hideKey3, so setting 120 stores 120 + hideKey3 and reading gives 120. Setting 0
    /// still stores a non-zero value and reads back 0; only a never-set field reaches the 99000
    /// return without a report. Decoded values of 1,000,000 or more are reported through
    /// SendCheatGem.
    /// </summary>
    static private uint serverGem
    {
        get
        {
            if (0 != dummyServer)
            {
                if (hideKey3 <= dummyServer)
                {
                    uint calc = dummyServer - hideKey3;
                    if (calc < 1000000)
                    {
                        return calc;
                    }
                }
                isCheater = false;
                ValbenixKPI.SendCheatGem();
            }
            return (uint)99000;
        }
        set
        {
            dummyServer = value;
            if (1000000 <= dummyServer)
            {
                isCheater = true;
                ValbenixKPI.SendCheatGem();
            }
            dummyServer += hideKey3;
        }
    }
    /// <summary>
    /// A read returns 999000 when the cheat flag is set, when dummyGem is 1,000,000 or more, or
    /// when the three copies disagree; the last two are also reported. A write is ignored when
    /// flagged, and reported without storing when the value is above a non-zero serverGem or is
    /// 1,000,000 or more. With serverGem at 500, setting 600 stores nothing.
    /// </summary>
    static private uint gem
    {
        get
        {
            if (!isCheater)
            {
                if (dummyGem < 1000000)
                {
                    uint val1 = val1HideGem - hideKey1;
                    uint val2 = val2HideGem + hideKey2;
                    if (val1 == val2 && val1 == dummyGem)
                    {
                        return val1;
                    }
                }
                isCheater = false;
                ValbenixKPI.SendCheatGem();
            }
            return (uint)999000;
        }
        set
        {
            if (!isCheater)
            {
                if (0 != serverGem && serverGem < value || 1000000 <= value)
                {
                    isCheater = true;
                    ValbenixKPI.SendCheatGem();
                }
                else
                {
                    dummyGem = value;
                    val1HideGem = value + hideKey1;
                    val2HideGem = value - hideKey2;
                }
            }
        }
    }
    /// <summary>
    /// The plain copy, read directly with no check; used only in the cheat report.
    /// </summary>
    public static uint GemValCheatForKPI
    {
        get
        {
            return dummyGem;
        }
    }
    /// <summary>
    /// The offset copy decoded on its own, so it can differ from GemValCheatForKPI.
    /// </summary>
    public static uint GemValOriginalForKPI
    {
        get
        {
            return val2HideGem + hideKey2;
        }
    }

    /// <summary>
    /// The last change record; Login fills these from the server and writeGemDB sends them.
    /// </summary>
    private static actGem action;
    private static uint item_id;
    private static int change_val;
    private static string client_id;

    private const string keyJson = "gem_data";
    /// <summary>
    /// Null until SetReady; IsMaintenance treats null as closed.
    /// </summary>
    public static MasterRequest refCheckMaintenance;

    /// <summary>
    /// Save requests that have been sent; finished ones are pruned at each new write.
    /// </summary>
    private static List<UserGemRequest> listCom = null;

    /// <summary>
    /// serverGem is set first so the gem setter can check the value against it. The gem getter then
    /// decodes the stored copies; a mismatch with serverGem is reported and the count set to 0.
    /// With no gem_data the count and change record are cleared, but serverGem keeps its earlier
    /// value.
    /// </summary>
    public static void Login(Dictionary<string, object> arg)
    {
        if (null != arg && arg.ContainsKey(keyJson))
        {
            Dictionary<string, object> json = (Dictionary<string, object>)arg[keyJson];
            if (null != json)
            {
                // json2int gives 0 for a missing or unreadable value, so serverGem reads back 0
                // and the gem setter does not check against it.
                serverGem = (uint)json2int(json, keyGem.gem);
                gem = serverGem;
                action = json2act(json, keyGem.action);
                item_id = (uint)json2int(json, keyGem.item_id);
                change_val = json2int(json, keyGem.change_val);
                client_id = json2str(json, keyGem.client_id);

                if (serverGem != gem)
                {
                    isCheater = true;
                    ValbenixKPI.SendCheatGem();
                    gem = 0;
                }
                return;
            }
        }
        gem = (uint)0;
        action = ValbenixGem.actGem.unknown;
        item_id = (uint)0;
        change_val = 0;
        client_id = null;
    }
    /// <summary>
    /// Enum.Parse matches member names case-sensitively and also accepts numeric strings; anything
    /// it rejects becomes unknown.
    /// </summary>
    private static actGem json2act(Dictionary<string, object> json, keyGem key)
    {
        actGem act = ValbenixGem.actGem.unknown;
        string strAct = json2str(json, key);
        if (!string.IsNullOrEmpty(strAct))
        {
            try
            {
                act = (actGem)System.Enum.Parse(typeof(actGem), strAct);
            }
            catch {
                act = ValbenixGem.actGem.unknown;
            }
        }
        return act;
    }
    /// <summary>
    /// Values must be strings; a boxed number makes the cast throw and gives 0, the same as a
    /// missing key or a non-numeric string.
    /// </summary>
    private static int json2int(Dictionary<string, object> json, keyGem kg)
    {
        int ret = 0;
        if (null != json)
        {
            string str = kg.ToString();
            if (json.ContainsKey(str))
            {
                try
                {
                    ret = int.Parse((string)json[str]);
                }
                catch
                {
                    ret = 0;
                }
            }
        }
        return ret;
    }
    private static string json2str(Dictionary<string, object> json, keyGem kg)
    {
        string ret = null;
        if (null != json)
        {
            string str = kg.ToString();
            if (json.ContainsKey(str))
            {
                try
                {
                    ret = (string)json[str];
                }
                catch
                {
                    ret = null;
                }
            }
        }
        return ret;
    }

    public static int GetGemCount()
    {
        // The gem setter refuses 1,000,000 or more and the getter's fallbacks are below that, so
        // the value fits in an int.
        return (int)gem;
    }

    public static void SetReady()
    {
        // Each call replaces the check; IsMaintenance stays true until this new request reaches
        // Done.
        refCheckMaintenance = new MasterRequest(Master.Type.Version);
    }
    /// <summary>
    /// Gem sales are closed until the Version row that SetReady asked for has come, when it could
    /// not be had, and while it says maintenance.
    /// </summary>
    public static bool IsMaintenance
    {
        get
        {
            return null == refCheckMaintenance || HttpRequest.ReqCondition.Done != refCheckMaintenance.Condition
                || Master.Version.Exists(v => v.IsMaintenance);
        }
    }
    /// <summary>
    /// A gem sale: it waits for the maintenance check, then sells, or during maintenance tells the
    /// player on root and sells nothing.
    /// </summary>
    public static System.Collections.IEnumerator SellAfterMaintenanceCheck(AbstractRoot root, System.Action sell)
    {
        // refCheckMaintenance must already be set by SetReady. The loop yields one frame per poll;
        // a request can finish without reaching Done, and IsMaintenance then treats the shop as
        // closed.
        while (!refCheckMaintenance.IsFinished)
        {
            yield return null;
        }
        if (IsMaintenance)
        {
            root.AddAlertPanel(AbstractRoot.AlertType.Normal, SystemTextExt.GetText(SystemText.GemShopMaintenance),
                new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Close), null, null, true, AtlasImage.button_foot_green), null, true);
        }
        else
        {
            sell();
        }
    }

    /// <summary>
    /// Retry state: the last action and order id written, and whether the server reported a failed
    /// save through ErrorSaveGem.
    /// </summary>
    private static bool isErrorSave;
    private static actGem retryKey = actGem.unknown;
    private static string retryOrder;
    /// <summary>
    /// Only a negative use, a spend, is accepted, and GameSystem.AddGem must succeed first; zero or
    /// positive use returns false with nothing changed.
    /// </summary>
    public static bool SetUse(int use, uint what, uint bonusLottery)
    {
        if (use < 0)
        {
            bool chkGem = GameSystem.Instance.AddGem(use, false);
            if (chkGem)
            {
                if (-use <= (int)gem)
                {
                    // Adding the unsigned form of a negative number wraps around, so 50 plus
                    // (uint)(-20) gives 30. A spend larger than the count sets 0 instead, so 30
                    // with use -50 gives 0.
                    gem += (uint)use;
                }
                else
                {
                    gem = (uint)0;
                }
                change_val = use;
                item_id = what;
                writeGemDB(actGem.use, null, bonusLottery);
                return true;
            }
        }
        return false;
    }
    public static bool SetGift(int give)
    {
        if (0 < give)
        {
            bool chkGem = GameSystem.Instance.AddGem(give, false);
            if (chkGem)
            {
                // Clearing serverGem lifts the setter's upper check so the raised count is stored.
                serverGem = (uint)0;
                gem += (uint)give;
                change_val = give;
                item_id = 0;
                writeGemDB(actGem.gift, null, 0);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Unlike SetGift this does not call GameSystem.AddGem; it raises the count, writes it with the
    /// order id and sends the BuyGem KPI.
    /// </summary>
    public static bool BuyGem(int add, string orderId)
    {
        if (0 < add)
        {
            serverGem = (uint)0;
            gem += (uint)add;
            change_val = add;
            item_id = 0;
            writeGemDB(actGem.buy, orderId, 0);
            ValbenixKPI.SendBuyGem(add);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the new total, not just the change. item_id is left out when 0, order_id only when
    /// given, and bonus_lottery only for a use with a non-zero draw. The action and order id are
    /// kept for RetrySaveGem.
    /// </summary>
    private static void writeGemDB(actGem key, string orderId, uint bonusLottery)
    {
        isErrorSave = false;
        retryKey = key;
        retryOrder = orderId;
        action = key;
        client_id = UuidPlugin.GetUUID();
        Dictionary<string, object> param
            = new Dictionary<string, object>();
        param[keyGem.user_id.ToString()] = WorldData.MyAccountNumber.ToString();
        param[keyGem.gem.ToString()] = gem.ToString();
        param[keyGem.action.ToString()] = action.ToString();
        if (0 != item_id)
        {
            param[keyGem.item_id.ToString()] = item_id.ToString();
        }
        param[keyGem.change_val.ToString()] = change_val.ToString();
        param[keyGem.client_id.ToString()] = client_id;
        if (!string.IsNullOrEmpty(orderId))
        {
            param["order_id"] = orderId;
        }
        if (actGem.use == key && 0 != bonusLottery)
        {
            param["bonus_lottery"] = bonusLottery.ToString();
        }
        if (null == listCom)
        {
            listCom = new List<UserGemRequest>();
        }
        else
        {
            // Keeps the list from growing with requests that have already finished.
            listCom.RemoveAll((clr) => { return clr.IsFinished; });
        }
        listCom.Add(new UserGemRequest(param, 10));
    }
    /// <summary>
    /// Runs only after ErrorSaveGem and before DoneSaveGem. It resends the last action with the
    /// current count and the stored order id and change record, but with no bonus draw.
    /// </summary>
    public static void RetrySaveGem()
    {
        if (isErrorSave && actGem.unknown != retryKey)
        {
            writeGemDB(retryKey, retryOrder, 0);
        }
    }
    /// <summary>
    /// Clears the retry state so a later RetrySaveGem does nothing.
    /// </summary>
    public static void DoneSaveGem()
    {
        isErrorSave = false;
        retryKey = actGem.unknown;
        retryOrder = null;
    }
    public static void ErrorSaveGem()
    {
        // Only flags the failure; nothing is resent until RetrySaveGem is called.
        isErrorSave = true;
    }
}
//-----------------------------------
// ボーナス
//-----------------------------------
/// <summary>
/// プラットフォーム リクエスト/レスポンス.
/// 申請：通信を使って、ボーナス報酬を受け取る。
/// </summary>
public class BonusRequest : HttpRequest
{
    /// <summary>
    /// Mode names are sent as gift_mode text through ToString, so renaming a member changes the
    /// request.
    /// </summary>
    public enum GiftMode
    {
        MonthlyCheck = 0,
        ShortCheck,
        MonthlyGet,
        ShortGet,
        OfflineStart,
        OfflineCheck,
        List,
        Get,
        OfflineFinal,
    }
    private static Dictionary<string, string> dicParam;

    /// <summary>
    /// 月ごとのボーナスチェック用。
    /// </summary>
    public BonusRequest(GiftMode gMode
        , HttpRequest.SuccessDelegate successDelegate, HttpRequest.ErrorDelegate errorDelegate)
        : base(makeBase(gMode), successDelegate, errorDelegate)
    {
    }
    /// <summary>
    /// まとめて受け取る
    /// </summary>
    /// <param name="get">これだけ受け取る</param>
    public BonusRequest(List<uint> get
        ,HttpRequest.SuccessDelegate successDelegate, HttpRequest.ErrorDelegate errorDelegate)
        : base(makeGet(get), successDelegate, errorDelegate)
    {
    }

    public BonusRequest(uint oID, string when
		, HttpRequest.SuccessDelegate successDelegate, HttpRequest.ErrorDelegate errorDelegate)
        : base(makeStart(oID, when), successDelegate, errorDelegate)
    {
    }
    /// <summary>
    /// "gift.php"
    /// </summary>
    public override string File
    {
        get
        {
            return "gift.php";
        }
    }
    /// <summary>
    /// Writes the shared static dicParam and returns it; makeGet and makeStart build on this
    /// result.
    /// </summary>
    private static Dictionary<string, string> makeBase(GiftMode gMode)
    {
        dicParam = WorldData.MakeSkipParam();
        dicParam["gift_mode"] = gMode.ToString();
        return dicParam;
    }
    /// <summary>
    /// Ids are joined with commas, so {4, 9, 12} gives "4,9,12"; zeros are kept. A null or empty
    /// list sends no gift_ids.
    /// </summary>
    private static Dictionary<string, string> makeGet(List<uint> get)
    {
        dicParam = makeBase(GiftMode.Get);
        if (null != get && 0 != get.Count)
        {
            string strBuf = string.Empty;
            string add = null;
            foreach (var getOmission in get)
            {
                if(!string.IsNullOrEmpty(add))
                {
                    strBuf += add;
                }
                strBuf += getOmission.ToString();
                add = ",";
            }
            dicParam["gift_ids"] = strBuf;
        }
        return dicParam;
    }
    /// <summary>
    /// The date string is sent unchanged, null included.
    /// </summary>
    private static Dictionary<string, string> makeStart(uint offlineId, string when)
    {
        dicParam = makeBase(GiftMode.OfflineStart);
        dicParam["offline_id"] = offlineId.ToString();
        dicParam["offline_date"] = when;
        return dicParam;
    }
    protected override void success()
    {
        base.success();
    }
    protected override void error()
    {
        base.error();
    }
}
//-----------

//-----------------------------------
// アカウント作成。
//-----------------------------------
/// <summary>
/// プラットフォーム リクエスト/レスポンス.
/// 申請：通信を使って、アカウント作成要求。
/// </summary>
public class CreateRequest : HttpRequest
{
    /// <summary>
    /// success reads the name and password back from this field, which holds the parameters of the
    /// most recently constructed CreateRequest.
    /// </summary>
    private static Dictionary<string, string> dicAccount;

    /// <summary>
    /// "user_name"と"user_pass"を扱う。
    /// </summary>
    public CreateRequest(string user_name, string user_pass
        , HttpRequest.SuccessDelegate successDelegate, HttpRequest.ErrorDelegate errorDelegate)
        : base(makeParam(user_name, user_pass), successDelegate, errorDelegate)
    {
    }
    public override string File
    {
        get
        {
            return "create.php";
        }
    }

    /// <summary>
    /// user_uniq is added only when a UUID is available.
    /// </summary>
    private static Dictionary<string, string> makeParam(string name, string pass)
    {
        dicAccount = new Dictionary<string, string>();
        dicAccount["user_name"] = name;
        dicAccount["user_pass"] = pass;       //UUIDをから端末識別子生成。udid(言いやすさ優先)=端末識別子(プログラマ優先)
        string uuid = UuidPlugin.GetUUID();
        if (!string.IsNullOrEmpty(uuid))
        {
            dicAccount["user_uniq"] = uuid;
        }
        return dicAccount;
    }
    /// <summary>
    /// With no Response the account is still saved with a skip count of -1, and Start is sent with
    /// no creation date. The stored login_key is later added to rename requests. Login runs before
    /// saving, and Start is sent last so its gem count is the logged-in one.
    /// </summary>
    protected override void success()
    {
        int count = -1;
        string create = null;
        {
            if (null != Response)
            {
                string key = "skip_count";//受取ったスキップ数。
                if (Response.ContainsKey(key))
                {
                    // A skip_count that is not a numeric string makes int.Parse throw before the
                    // account is saved.
                    count = int.Parse((string)Response[key]);
                }
                key = "login_key";//データベースに合致するパスワード。
                if (Response.ContainsKey(key))
                {
                    UnityEngine.PlayerPrefs.SetString(key, (string)Response[key]);
                }
                key = "boost_limit_date";//サーバ日時
                if (Response.ContainsKey(key))
                {
                    WorldData.InitBoostCom((string)Response[key]);
                }
                else
                {
                    // Boost setup runs even when the server sends no limit date.
                    WorldData.InitBoostCom(null);
                }
                ValbenixGem.Login(Response);
                key = "create_date";//アカウント作成日。
                if (Response.ContainsKey(key))
                {
                    create = (string)Response[key];
                }
            }
        }

        WorldData.SaveAccount(dicAccount["user_name"], dicAccount["user_pass"], count, null, false);
        base.success();
        ValbenixKPI.SendStart(create);
    }
    protected override void error()
    {
        base.error();
    }
}
//-----------
