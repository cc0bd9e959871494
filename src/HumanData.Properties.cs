/*
 * Gives the human record its quest, money, point, family, succession, tournament and appearance
 * queries. Quest calls are handed to the shared questData object, and any that change it set
 * changeFlag so the record is known to have changed. Age, sex, family and looks come from a
 * ProfileData that is looked up once and cached in profData; Kill clears that cache after it marks
 * the profile dead. Money and point gains are clamped to limits, and when the player gains, part
 * of the gain also goes to the active non-player human. When the player dies, ScanNextPC picks a
 * successor and SetDeadPlayer moves control to it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


#region [PlayerData](人物データセーブ)
public partial class HumanData : AnimalData
{
#region [P](プロパティ)
	// クエスト
	public string LeftDayTextQuest(uint qID)
	{
		// The text depends on the quest mode. Daily, weekly and weekday quests get fixed labels.
		// Any other mode falls through to the end-date, indefinite, overdue and days-left checks
		// below.
		MasterQuest.Mode mode = questData.Mode(qID);
		if (mode == MasterQuest.Mode.Daily)
		{
			return(SystemText.Today.GetText() + SystemText.Limited.GetText());
		}
		else if (mode == MasterQuest.Mode.Weekly)
		{
			return(SystemText.UntilSunday.GetText());
		}
		else if (mode == MasterQuest.Mode.DayOfWeek)
		{
			// A weekday value outside Sun–Sat matches no case and falls through to the generic
			// checks below.
			switch (questData.PreWeekDaily(qID))
			{
			case MasterQuest.Daily.Sun:  return(SystemText.Sunday.GetText() + SystemText.Limited.GetText());
			case MasterQuest.Daily.Mon:  return(SystemText.Monday.GetText() + SystemText.Limited.GetText());
			case MasterQuest.Daily.Tue:  return(SystemText.Tuesday.GetText() + SystemText.Limited.GetText());
			case MasterQuest.Daily.Wed:  return(SystemText.Wednesday.GetText() + SystemText.Limited.GetText());
			case MasterQuest.Daily.Thu:  return(SystemText.Thursday.GetText() + SystemText.Limited.GetText());
			case MasterQuest.Daily.Fri:  return(SystemText.Friday.GetText() + SystemText.Limited.GetText());
			case MasterQuest.Daily.Sat:  return(SystemText.Saturday.GetText() + SystemText.Limited.GetText());
			}
		}
		// A stored real-world end date takes priority over the in-game day count.
		string prevEndDate = questData.PreEndDate(qID);
		if (string.IsNullOrEmpty(prevEndDate) == false)
		{
			return(GetQuestRealEndDateFormat(prevEndDate));
		}
		else if (IsIndefiniteQuest(qID) == true)
		{
			return(SystemText.IndefinitePeriod.GetText());
		}
		else if (IsLeftDayOverQuest(qID) == true)
		{
			return(SystemText.Overdue.GetText());
		}
		// One is subtracted because the current day counts as the first remaining day. With 3 days
		// left, the shown date is today plus 2.
		int			leftDay = LeftDayQuest(qID) - 1;
		GameDate	leftDate = new GameDate(WorldData.SaveData.Today.AddDay(leftDay));
		return(string.Format(SystemText.QuestLeftDayFormat.GetText(), leftDate.YearDayString));
	}
    public static string GetQuestRealEndDateFormat(string realEndDate)
    {
		// The stored date string is converted from JST to EST without its time part, then put into
		// the localized format.
		return(string.Format(SystemText.QuestRealEndDateFormat.GetText(), GameSystem.ChangeFormatDateStringJST2EST(realEndDate, isTime:false)));
    }
	/// <summary>
	/// Zero or negative remaining days count as overdue. A quest with Days of 0 is caught as
	/// indefinite first in LeftDayTextQuest, so it never reaches this check there.
	/// </summary>
	public bool IsLeftDayOverQuest(uint qID)				{ return(LeftDayQuest(qID) <= 0); }
	public bool IsIndefiniteQuest(uint qID)					{ return(questData.Days(qID) == 0); }
	public MasterQuest.OwnerType OwnerQuest(uint qID)		{ return(questData.Owner(qID)); }
	/// <summary>
	/// Returns AreaName.unknown when no area can be found. If TestAchievementQuest is true, the
	/// area comes from the quest owner; otherwise it comes from the quest's area string.
	/// </summary>
	public AreaName AreaQuest(uint qID)
	{
		AreaName	area = AreaName.unknown;
		if (TestAchievementQuest(qID, false) == true)
		{
			// Only Library and Tavern owners map to an area; any other owner leaves unknown.
			switch (OwnerQuest(qID))
			{
			case MasterQuest.OwnerType.Library:
				area = AreaName.area_library;
				break;
			case MasterQuest.OwnerType.Tavern:
				area = AreaName.area_tavern1;
				break;
			}
		}
		else
		{
			string areaName = questData.Area(qID);
			if (string.IsNullOrEmpty(areaName) == false)
			{
				// The tokens $MyHome$ and $MyFarm$ resolve to this human's own home or farm area.
				// Any other name is parsed directly as an AreaName.
				if (areaName.Equals("$MyHome$") == true)				{ area = HomeArea; }
				else if (areaName.Equals("$MyFarm$") == true)			{ area = FarmArea; }
				else													{ area = areaName.Parse<AreaName>(); }
			}
		}
		return(area);
	}
	/// <summary>クエストを開始する(ユニーククエストのみ。発見機会の無いクエストは受諾できない)</summary>
	public bool BeginQuest(uint qID, AnimalData owner)
	{
		// On success the record is marked changed. A begin report is sent only when the player
		// accepts a quest with a non-null owner.
		if (questData.Begin(this, qID, false, owner) == true)
		{
			changeFlag = true;
            if (IsPlayer && null != owner)
            {
                ValbenixKPI.SendBegMission(qID);
            }
			return(true);
		}
		return(false);
	}
	// 新規クエストがあるかどうか
	public List<uint> ScanNewQuest(HumanData own)			{ return(questData.ScanNewer(this, own)); }
	// 支配人からのクエスト[0:未発見、包括、ほかに受諾済み]
	public uint ScanNewStewardQuest(StewardData own, int index = 0)
							{
								// A negative index, an empty or null scan, or an index past the
								// end all return 0, which callers read as "no quest".
								if (index >= 0)
								{
									List<uint>	list = questData.ScanNewSteward(this, own);
									if ((list != null) && (list.Count > 0))
									{
										if (index < list.Count)		{ return(list[index]); }
									}
								}
								return(0);
							}
	public MasterQuest GetCurrentLibraryQuest(int index = 0) { return(questData.GetCurrentLibrary(this, index)); }	// 図書館長からのクエスト
	public MasterQuest GetCurrentTavernQuest(int index = 0) { return(questData.GetCurrentTavern(this, index)); }	// 居酒屋店主からのクエスト
	public MasterQuest GetCurrentHumanQuest(HumanData you, int index = 0) { return(questData.GetCurrentHuman(this, you, index)); }		// 依頼人からのクエスト
	// イベントのクエストメッセージ
	public string GetQuestTalk(StewardData stwd, int index = 0)	// 支配人からのクエスト
	{
		if (stwd != null)
		{
			// Passing req false means a quest already held is looked up before any new one is
			// offered.
			MasterQuest	quest = getStewardQuestData(stwd, false, index);	// 会話文
			if (quest != null)					{ return(questData.GetTalkQuestMessage(quest)); }
		}
		return(null);
	}
	/// <summary>
	/// Finds the quest a steward offers or holds. With req true, a newly found quest is tried
	/// first. Next comes the current quest held for the steward's group; only Library and Tavern
	/// have one. If neither gives a quest, a new quest is scanned again, so a request view and a
	/// talk view can return different quests for the same steward.
	/// </summary>
	private MasterQuest getStewardQuestData(StewardData stwd, bool req, int index = 0)
	{
		MasterQuest quest = null;
		if (stwd != null)
		{
			uint	qID;
			// 新規
			if (req == true)
			{
				qID = ScanNewStewardQuest(stwd, index);
				if (qID != 0)
				{
					// Returns at once only if the master record exists. An ID with no record falls
					// through to the held-quest lookup.
					if ((quest = Master.GetQuestRecord(qID)) != null)
					{
						return(quest);
					}
				}
			}
			// 既得
			switch (stwd.Company)
			{
			case StewardData.Group.Library:		quest = GetCurrentLibraryQuest(index);	break;
			case StewardData.Group.Tavern:		quest = GetCurrentTavernQuest(index);	break;
			default:							quest = null;							break;
			}
			// 新規(再)
			if (quest == null)
			{
				qID = ScanNewStewardQuest(stwd, index);
				if (qID != 0)						{ quest = Master.GetQuestRecord(qID); }
			}
		}
		return(quest);
	}
	// 「依頼」表示用
	public string GetQuestRequest(StewardData stwd, int index = 0)
	{
		if (stwd != null)
		{
			// Passing req true puts newly available quests ahead of the ones already accepted.
			MasterQuest quest = getStewardQuestData(stwd, true, index);		// 会話文
			if (quest != null)					{ return(questData.GetTalkRequestMessage(quest)); }
		}
		return(null);
	}
	// 「依頼」表示用
	public string GetQuestRequest(HumanData you, int index = 0)
	{
		if (you != null)
		{
			MasterQuest quest = getHumanQuestData(you, true, index);		// 会話文
			if (quest != null)					{ return(questData.GetTalkRequestMessage(quest)); }
		}
		return(null);
	}
	/// <summary>
	/// Follows the same order as getStewardQuestData. With req true, a new quest is tried first;
	/// then the current quest from this requester; then a new quest again if neither was found.
	/// </summary>
	private MasterQuest getHumanQuestData(HumanData you, bool req, int index = 0)
	{
		MasterQuest quest = null;
		if (you != null)
		{
			// 新規
			if (req == true)
			{
				if ((quest = pickupNewQuestHuman(you, index)) != null)
				{
					return(quest);
				}
			}
			// 既得
			quest = GetCurrentHumanQuest(you, index);
			// 新規(再)
			if (quest == null)					{ quest = pickupNewQuestHuman(you, index); }
		}
		return(quest);
	}
	/// <summary>
	/// Returns null for a null requester, an empty scan, or an index out of range.
	/// </summary>
	private MasterQuest pickupNewQuestHuman(HumanData you, int index = 0)
	{
		MasterQuest quest = null;
		if (you != null)
		{
			List<uint>	qlist = ScanNewQuest(you);
			if ((qlist != null) && (qlist.Count > 0))
			{
				if ((index >= 0) && (index < qlist.Count))
				{
					quest = Master.GetQuestRecord(qlist[index]);
				}
			}
		}
		return(quest);
	}
	public string GetQuestTalk(HumanData you, int index = 0)		// 依頼人からのクエスト
	{
		if (you != null)
		{
			MasterQuest quest = getHumanQuestData(you, false, index);		// 会話文
			if (quest != null)					{ return(questData.GetTalkQuestMessage(quest)); }
		}
		return(null);
	}
	// クエスト実行がリセット時間を超えているかどうかテストし、超えていた場合は、リセットする
	public int TestRealOverQuest()
	{
		// Only the player's quests are checked against the real-time reset. Any other human gets 0
		// without calling questData.
		if (IsPlayer == true)
		{
			return(questData.TestRealOver());
		}
		return(0);
	}
	public bool CancelDailyQuest()
	{
		if (questData.CancelDaily(this) == true)
		{
			changeFlag = true;
			return(true);
		}
		return(false);
	}
	public List<uint> UpdateLeftDayQuest()			// [毎日]taカウンタ
	{
		// The record is marked changed only when the daily update returns at least one quest ID.
		List<uint>	list = questData.UpdateLeftDay(this);
		if ((list != null) && (list.Count > 0))		{ changeFlag = true; }
		return(list);
	}
	public QuestData.QuestArg GetRewardInfoQuest(uint qID)	{ return(questData.GetRewardInfo(qID)); }
	// 依頼引渡し物判定用
	public QuestData.QuestArg GetNeedInfoQuest(uint qID)	{ return(questData.GetNeedInfo(qID)); }
	// 称号狙いのクエスト
	public List<AchievementData.Kind> GetTalkQuestAchievement(uint qID)	{ return(questData.GetTalkQuestAchievement(this, qID)); }
	// クエスト中の新規クエストがあるかどうか
	public bool IsExistNewQuest()
	{
		if (questData.ListCurrent != null)
		{
			// Returns true as soon as any current quest is flagged new; a null list counts as
			// none.
			foreach (QuestData.Current pair in questData.ListCurrent)
			{
				if (pair.IsNew == true)				{ return(true); }
			}
		}
		return(false);
	}
	public bool IsTutorialFinished	{ get{ return(questData.IsTutorialFinished); } }
	public ProfileData Profile
	{
		get
		{
			// The profile is looked up once by ManId and cached. Kill clears the cache, so the
			// next read looks it up again.
			if (profData == null)
			{
				// Profiel 参照
				profData = WorldData.FindProfile(ManId);
			}
			return(profData);
		}
	}
	public FamilyData Familys			{ get{ return(Profile.CurFamilyData); } }
	public List<HumanData> ListFamily
	{
		get
		{
			// Lists company humans that pass TestFamily, leaving out this human, PvP enemies,
			// hidden humans and unborn ones.
			System.Predicate<HumanData>		isListed = (f => f.AnimalId != AnimalId && !f.IsEnemyPvP && !f.IsHide && !f.IsFetus && TestFamily(f));
			List<HumanData>	list = WorldData.Companys.ListHumans.FindAll(isListed);
			if (list != null)
			{
				// FindAll returns an empty list, not null, when nothing matches, so the sort is
				// reached and an empty list is returned.
				list.Sort(HumanListPanel.AgeDescendingSortFunc);
				return(list);
			}
			return(null);
		}
	}
	public int	Age
	{
		get{ return(Profile.Age); }
	}
	public GameDate	BirthDay
	{
		get{ return(Profile.BirthDay); }
	}
	public bool IsBirthday
	{
		// Only ValueDay is compared, so any day with the same value as the birth day counts.
		get{ return(BirthDay.ValueDay == WorldData.SaveData.Today.ValueDay); }
	}
	public GameDate	DeathDay
	{
		get{ return(Profile.DeathDay); }
	}
	public override bool IsLiving { get{ return(Profile.IsLiving); } }
	// 所持金
	public int Money
	{
		get{ return(money); }
		set
		{
			int	old = money;
			// The balance is kept between 0 and 9,999,999. Adding 5,000 to 9,998,000 stores
			// 9,999,999. The record is marked changed only if the stored value really changes.
			money = UnityUtility.Range(0, 9999999, value);
			if (old != money)
			{
				changeFlag = true;
			}
		}
	}
	public void AddMoney(int value)
	{
		// The player's own balance grows by the full amount. The shares given out below are extra
		// money for non-player humans, not taken from the player.
		bool	blink = (value > 0);
		Money += value;
		if (IsPlayer == true)
		{
			if (value > 0)		// 増加時
			{
				// Reaching the fountain price unlocks the Rich achievement. This is checked again
				// on each gain.
				if (Money >= AreaData.GetFoutainPrice)		{ CompleteAchievement(AchievementData.Kind.Rich); }
				// 複数人に分配
				int		rest = value;
				// The loop body runs before the first test, and count is decremented after it is
				// tested, so it runs at most 11 times.
				int		count = 10;
				do
				{
					HumanData	human = WorldData.PeekActiveHuman();
					if (human == null)					{ break; }
					// Each non-player active human gets at most 2,000 of the rest. From 5,000,
					// shares of 2,000, 2,000 and 1,000 end the loop. If the peek returns the
					// player, nothing is given but a pass is still used. The nested AddMoney call
					// shares nothing further, because that human is not the player.
					if (!human.IsPlayer)	{ int add = rest;   if (add > 2000)				{ add = 2000; } human.AddMoney(add); rest -= add; }
					if (rest <= 0)							{ break; }
				}
				while (count-- > 0);
				WorldData.Achievement.UpdateCount(AchievementData.Condition.Gold, 1);
				if (blink == true)						{ testGoldBlink(); }
			}
		}
		// The coin effect plays for every positive gain, whether the human is the player or not.
		if (value > 0)									{ AddEffectToTop("coin_1"); }
	}
	/// <summary>
	/// Shows how much can still be added before the money cap is reached.
	/// </summary>
	public int RemainingMaxMoney					{ get { return(9999999 - Money); } }
	/// <summary>販売など消費係数</summary>
	public float SaleMagnitude
	{
		get
		{
			// The multiplier starts at 1. An equipped business-acumen enchant adds its value as a
			// percent, so 15 gives 1.15.
			float		mul = 1.0f;
			if (IsEquipEnchant == true)
			{
				float	value = GetEnchantEffectValue(ItemType.BusinessAcumen);
				if (value > 0)											{ mul += value / 100.0f; }
			}
			return(mul);
		}
	}
	// 走ってるかどうか
	public override bool IsRunning
	{
		get
		{
			if (IsPlayer == true)
			{
				// 移動目標がある場合は、走る
				if ((IsManual == false) && (actionData.TargetArea != NowArea) && (IsDate == false) && (IsDeadViewPC == false))		{ return(true); }
			}
			else
			{
				// 子供はたまに走る
				if (IsChild)
				{
					// A child who is not the player runs only while wandering freely toward
					// another area.
					if ((actionData.Action == ActionData.ActionCode.FreeRandom) && (actionData.TargetArea != NowArea) && (IsDate == false) && (IsDeadViewPC == false))		{ return(true); }
				}
			}
			return(false);
		}
	}
	// 共通情報
	/// <summary>性別NPC</summary>
	public override ProfileData.SexCode	Sex		{ get{ return(Profile.Sex); } }
	/// <summary>女の子かどうか</summary>
	public override bool IsFemale				{ get{ return(Profile.IsFemale); } }
	/// <summary>男の子かどうか</summary>
	public override bool IsMale					{ get{ return(Profile.IsMale); } }
	/// <summary>性別初期値</summary>
	public ProfileData.SexCode	Isei			{ get{ return(IsFemale ? ProfileData.SexCode.Girl : IsMale ? ProfileData.SexCode.Boy : ProfileData.SexCode.Unknown); } }
	// dbg
	/// <summary>DateがOKとなったID</summary>
	public uint TestAfterDate					{ get{ return(afterDateMan); } }
	// 組織に属してるかどうか
		public bool IsTraveler		{ get{ return(Company == Group.Traveler); } }
		public bool IsTemple		{ get{ return(Company == Group.Temple); } }
		/// <summary>
		/// A costume licence for a group counts as membership for the costume check, even when the
		/// human belongs to another company.
		/// </summary>
		public bool IsTempleCostume	{ get{ return(IsTemple || IsCostumeLicence(Group.Temple)); } }
		public bool IsKnight		{ get{ return(Company == Group.Knight); } }
		public bool IsKnightCostume	{ get{ return(IsKnight || IsCostumeLicence(Group.Knight)); } }
		public bool IsStriker		{ get{ return(Company == Group.Striker); } }
		public bool IsStrikerCostume{ get{ return(IsStriker || IsCostumeLicence(Group.Striker)); } }
		public bool IsStrikerHome	{ get{ return(AreaData.GetAreaType(HomeArea) == AreaData.AreaType.Striker); } }
		public bool IsGunner		{ get{ return(Company == Group.Gunner); } }
		public bool IsGunnerCostume	{ get{ return(IsGunner || IsCostumeLicence(Group.Gunner)); } }
		public bool IsFarmer		{ get{ return(Company == Group.Farmer); } }
		public bool IsFarmerCostume	{ get{ return(IsFarmer || IsCostumeLicence(Group.Farmer)); } }
		public bool IsRoyal			{ get{
												// Counts as royal by company, by being king, or by
												// having a king-type home area. It also counts
												// through a king husband, through the prince line,
												// and, before the coronation, as a child of the
												// living former king.
												if (Company == Group.Royal || IsKing ||				// 王族
													AreaData.GetAreaType(HomeArea) == AreaData.AreaType.King)		{ return(true); }
												HumanData	husband = GetHusband;
												if ((husband != null) && (husband.IsKing == true))					{ return(true); }	// 既婚
												// 王子系譜
												HumanData	prince = WorldData.SaveData.KingData.PrinceData;
												if (prince != null)
												{
													// The prince line covers the prince himself, the
													// prince's spouse, the prince's children, the case
													// isGrandsonRoyal5590 tests, and the husband's
													// parents.
													if (prince.ManId == ManId ||
														((husband != null) && (prince.ManId == husband.ManId)))			{ return(true); }
													List<uint>	parents = Profile.Parents;
													if ((parents != null) && (parents.Count > 0))
													{
														foreach (uint parent in parents)
														{
															// Zero parent IDs are skipped, so an empty parent
															// slot can never match the prince.
															if (parent != 0 && prince.ManId == parent)					{ return(true); }
														}
														// This check is reached only when this human has at
														// least one parent entry.
														if (isGrandsonRoyal5590(prince) == true)						{ return(true); }
													}
													if (husband != null)
													{
														parents = husband.Profile.Parents;
														if (parents != null)
														{
															foreach (uint parent in parents)
															{
																if (parent != 0 && prince.ManId == parent)				{ return(true); }
															}
														}
													}
												}
												// 戴冠前
												if (WorldData.SaveData.KingData.IsCoronation == false)
												{
													HumanData	old = WorldData.SaveData.KingData.Data;
													if ((old != null) && (old.IsLiving == true))
													{
														List<uint>	children = old.Profile.Children;
														if ((children != null) && (children.Count > 0))
														{
															foreach (uint leeza in children)
															{
																if (leeza == ManId)										{ return(true); }
															}
														}
													}
												}
												return(false);
											} }
		public bool IsRoyalCostume	{ get{ return(IsRoyal || IsCostumeLicence(Group.Royal)); } }
	// 年齢
	/// <summary>大人か</summary>
	public bool		IsAdult					{ get{ return(Profile.IsAdult); } }
	/// <summary>子供かどうか</summary>
	public bool		IsChild					{ get{ return(Profile.IsChild); } }
	/// <summary>学生かどうか</summary>
	public bool		IsStudent				{ get{ return(Profile.IsStudent); } }
	/// <summary>幼児かどうか</summary>
	public bool		IsToddler				{ get{ return(Profile.IsToddler); } }
	/// <summary>赤ン坊かどうか</summary>
	public bool		IsBaby					{ get{ return(IsEnemyPvP ? false : IsHide ? !IsFetus : Profile.IsBaby); } }
	/// <summary>お腹の子供かどうか</summary>
	public bool		IsFetus					{ get{ return(Profile.IsFetus); } }
	/// <summary>若いかどうか(二十代)</summary>
	public bool		IsYoung					{ get{ return(Profile.IsYoung); } }
	/// <summary>お年寄りかどうか</summary>
	public bool		IsOld					{ get{ return(Profile.IsOld); } }
	/// <summary>全盛かどうか(二十代と十代)</summary>
	public bool		IsPrime					{ get{ return(Profile.IsPrime); } }
	/// <summary>年齢表記を取得</summary>
	public string	AgeLevelText			{ get{ return(Profile.AgeLevelText); } }
	// PCの死亡表示撮影時人間反映用
	public bool IsDeadViewPC					{ get{ return((IsPlayer == true) && (deadPlayer != null)); } }
	/// <summary>
	/// Returns null unless this is the player and a dead player has been recorded.
	/// </summary>
	public HumanData GetDeadPlayer				{ get{ return(IsDeadViewPC == false ? null : deadPlayer.Data); } }
	// 死んだPCを記録
	public void SetDeadPlayer(HumanData deadPC)
	{
		// Nothing happens unless the given human is the player. For a non-player, no state changes
		// at all.
		if (deadPC.IsPlayer == true)
		{
			changeFlag = true;
			// The dead player is recorded first. The bag is then handed over, and the saved player
			// ID is switched to this human before the slot and action are reset.
			deadPlayer = new ManID(deadPC);
			SwapBagPC(deadPC, false, true, false);
			WorldData.SaveData.PlayerId = ManId; 
			AppendSlotPC();
			ResetAction();
			// If the successor is in a different area from where the player died, pending draws
			// are reset and the successor's area is saved. This makes the scene load below open
			// there.
			if (AreaNameExt.IsEqual(NowArea, deadPC.NowArea) == false)
			{
				WorldData.ResetWaitDraw();
				WorldData.SaveCurrentAreaName(NowArea);
			}
			WorldData.LoadCurrentAreaScene();
			// The order matters: the successor's scene is loaded, then the simple save is turned
			// off for the player.
			setDisableSimleSavePC();
		}
	}
	// 初期PC選択用
	public HumanData ScanNextPC()
	{
		// The search goes in order: living children, then siblings, then a living husband, then
		// parents. After that come friends, then any living human who is not a traveler, then any
		// living human. Unborn ones and babies are skipped where checked.
		HumanData human, successor = null;
		if ((successor = scanNextPCbyList(Profile.Children)) == null)
		{
			if ((successor = scanNextPCbyList(Profile.Brothers)) == null)
			{
				successor = GetHusband;
				if ((successor != null) && (successor.IsLiving == false))				{ successor = null; }
				if (successor == null)
				{
					successor = scanNextPCbyList(profData.Parents);
					if ((successor == null) && (successor == null))
					{
						if (ListFriends != null)
						{
							for (int i = 0; i < ListFriends.Length; i ++)
							{
								if (ListFriends[i].Data != null)
								{
									human = ListFriends[i].Data.GetHuman;
									// A friend is chosen only if alive and not unborn or a baby;
									// the first such friend is used.
									if (human != null && human.IsLiving && !human.IsFetus && !human.IsBaby)
									{ successor = human; break; }
								}
							}
						}
						if (successor == null && WorldData.Companys.ListHumans != null)
						{
							// The company list is searched twice so that a non-traveler is
							// preferred and a traveler is used only if nobody else is left.
							successor = WorldData.Companys.ListHumans.Find(h =>
									(h.IsLiving && !h.IsEnemyPvP && !h.IsFetus && !h.IsBaby && !h.IsTraveler));
							if (successor == null)
							{
								successor = WorldData.Companys.ListHumans.Find(h =>
										(h.IsLiving && !h.IsEnemyPvP && !h.IsFetus && !h.IsBaby));
							}
						}
					}
				}
			}
		}
		return(successor);
	}
	// 死
	public void Kill()
	{
		// The home area is read before the profile is killed and the cache cleared, then passed to
		// PushFreeHouse at the end.
		AreaName	area = HomeArea;
		changeFlag = true;
		setDisableSimleSavePC();
		Profile.Kill(WorldData.SaveData.Today);
		// The cached profile is dropped so the next Profile read looks it up again and sees the
		// dead state.
		profData = null;
		// PCの場合
		if ((IsPlayer == true) && (WorldData.SaveData.Today.IsBeforeStart == false))
		{
			HumanData	human = ScanNextPC();
			if (human != null)							{ human.SetDeadPlayer(this); }
		}
		// After succession, the human is removed from dungeon parties, its company, the current
		// area's animals and the view, and its house is freed.
		WorldData.DungeonPartys.GoneDungeon(this);
		WorldData.Companys.KillData(this);
		WorldData.DeleteCurrentAreaAnimals(this);
		WorldData.EraseAnimalView(this);
		WorldData.PushFreeHouse(area, this);
	}
	// 同一リストより検索(idは親IDなのでFamilyから検索できない!)
	private HumanData scanNextPCbyList(List<uint> list)
	{
		if ((list != null) && (list.Count > 0))
		{
			foreach (uint id in list)
			{
				HumanData	human = WorldData.FindLifeHuman(id);
				if (human == null)
				{
					continue;
				}
				if (human.IsFetus || human.IsBaby)		{ continue; }
				return human;
			}
		}
		return(null);
	}
	// 夫婦の場合にTrue
	public bool IsMarriaged		{ get{ return(Profile.IsMarriaged); } }
	/// <summary>新婚かどうか</summary>
	public bool IsNewMarriage
	{
		get
		{
			if (IsMarriaged == true)
			{
				// A null marriage day is never new. Otherwise a marriage is new while fewer than
				// GameDate.LimitDay days have passed since it.
				if ((Familys.MarriageDay != null) &&
					(GameDate.DiffDay(Familys.MarriageDay, WorldData.SaveData.Today) < GameDate.LimitDay))	{ return(true); }
			}
			return(false);
		}
	}
	/// <summary>結婚式</summary>
	private bool isWeddingInfo(WeddingData.Info wed)
	{
		if (wed != null)
		{
			// A schedule counts only when both partners are set and one of them has this human's
			// ManId.
			if (wed.Male != null && wed.Female != null)
			{
				if (wed.Male.ManId == ManId || wed.Female.ManId == ManId)			{ return(true); }
			}
		}
		return(false);
	}
	public bool IsTodayWedding		{ get{ return(isWeddingInfo(WorldData.WeddingSchedules.Today)); } }
	public bool IsTomorrowWedding	{ get{ return(isWeddingInfo(WorldData.WeddingSchedules.Tomorrow)); } }
	/// <summary>現在独身</summary>
	public bool IsSingle			{ get{ return(IsMarriaged == false); } }
	/// <summary>家ID</summary>
	public uint FamilyId		{ get{ return(Profile.CurrentFamilyId); } }
	/// <summary>親の家の家ID</summary>
	public uint ParentsHomeId	{ get{ return(Profile.OldFamilyId); } }
	
	/// <summary>
	/// The player's friend limit is the default plus the count of item 4021, kept between the
	/// default and LimitFriendCountMaxPC. Every non-player uses the fixed NPC default.
	/// </summary>
	protected override int limitFriendCount						{ get{ return(IsPlayer ? UnityUtility.Range(limitFriendCountDefaultPC, LimitFriendCountMaxPC, CountItem(4021u) + limitFriendCountDefaultPC) : limitFriendCountDefaultNPC); } }

	// ポイント
	/// <summary>仕事ポイントオブジェクト</summary>
	public EarnedPoints JobPoint				{ get{ return(jobPoint); } }
	/// <summary>仕事ポイント(一時的)</summary>
	public int JobPointLocal					{ get{ return(jobPoint == null ? 0 : jobPoint.Local); } }
	/// <summary>仕事ポイント(存在通算)</summary>
	public int JobPointTotal					{ get{ return(jobPoint == null ? 0 : jobPoint.Total); } }
	/// <summary>加算係数</summary>
	public float JobPointMagnitude
	{
		get
		{
			// The multiplier starts at 1. The agriculture talent adds 0.2 and a job-point enchant
			// adds its value as a percent. Both together with an enchant of 10 give 1.3.
			float		mag = 1;
			if (IsAgriculture == true)		{ mag += 0.2f; }
			if (IsEquipEnchant == true)
			{
				float	value = GetEnchantEffectValue(ItemType.BoostJobPoint);
				if (value > 0)											{ mag += value / 100.0f; }
			}
			return(mag);
		}
	}
	/// <summary>
	/// Only adults with a job point object earn points; all others get 0. With test true, the
	/// scaled and clamped amount is returned and nothing is changed.
	/// </summary>
	public int AddJobPoint(int add, bool test = false)
	{
		if ((IsAdult == true) && (jobPoint != null))
		{
			add = UnityUtility.FloatToInt(UnityUtility.MultipleFloat(JobPointMagnitude, add));
			// The gain is cut to fit under the local limit. At 90 local with a limit of 100, a
			// scaled gain of 20 becomes 10.
			if (jobPoint.Local + add > LimitJobPointLocal)	{ add = LimitJobPointLocal - jobPoint.Local; }
			if (test == false)
			{
				if (jobPoint.AddPoint(add) == true)
				{
					changeFlag = true;
					if (add > 0)
					{
						if (IsPlayer == true)
						{
							testPointBlink(MasterQuest.RewardType.Job);
							HumanData	human = WorldData.PeekActiveHuman();
							// The player's already scaled gain goes to the active non-player
							// human. That human's own call scales it again by their multiplier and
							// clamps it to their limit.
							if ((human != null) && (human.IsPlayer == false))	{ human.AddJobPoint(add, false); }
						}
						AddEffectToTop("uppoint");
					}
				}
			}
			return(add);
		}
		return(0);
	}
	public int AddJobPoint(JobPointData.Type type)
	{
		return(AddJobPoint(JobPointData.Value(type)));
	}
	// 探索ポイント
	/// <summary>探索ポイントオブジェクト</summary>
	public EarnedPoints ExplorePoint			{ get{ return(explorePoint); } }
	/// <summary>探索ポイント(一時的)</summary>
	public int ExplorePointLocal				{ get{ return(explorePoint == null ? 0 : explorePoint.Local); } }
	/// <summary>探索ポイント(存在通算)</summary>
	public int ExplorePointTotal				{ get{ return(explorePoint == null ? 0 : explorePoint.Total); } }
	public bool AddExplorePoint(int add, bool inchiki = true)
	{
		if (explorePoint != null)
		{
			// インチキモード
			if (IsPlayer == false)				{ if (inchiki == true)    { add *= 2; } }
			// Non-player humans earn double when inchiki is true, and the doubling happens before
			// the gain is clamped to the local limit.
			if (explorePoint.Local + add > LimitExplorePointLocal)		{ add = LimitExplorePointLocal - explorePoint.Local; }
			if (explorePoint.AddPoint(add) == true)
			{
				changeFlag = true;
				if ((IsPlayer == true) && (add > 0))	{ testPointBlink(MasterQuest.RewardType.Explore); }
				return(true);
			}
		}
		return(false);
	}
	/// <summary>学力ポイントオブジェクト</summary>
	public EarnedPoints SchoolPoint				{ get{ return(schoolPoint); } }
	/// <summary>学力ポイント(一時的)</summary>
	public int SchoolPointLocal					{ get{ return(schoolPoint == null ? 0 : schoolPoint.Local); } }
	/// <summary>学力ポイント(存在通算)</summary>
	public int SchoolPointTotal					{ get{ return(schoolPoint == null ? 0 : schoolPoint.Total); } }
	public bool AddSchoolPoint(int add)
	{
		// Only students with a school point object earn points. The gain is clamped to the local
		// limit like the other point kinds.
		if (IsStudent && (schoolPoint != null))
		{
			if (schoolPoint.Local + add > LimitSchoolPointLocal)	{ add = LimitSchoolPointLocal - schoolPoint.Local; }
			if (schoolPoint.AddPoint(add) == true)
			{
				changeFlag = true;
				if ((IsPlayer == true) && (add > 0))	{ testPointBlink(MasterQuest.RewardType.School); }
				return(true);
			}
		}
		return(false);
	}
	// 武闘会関係
	/// <summary>成績オブジェクト</summary>
	public WinLossRecord MatchPointLocal		{ get{ return(matchPointLocal); } }
	/// <summary>成績オブジェクト</summary>
	public WinLossRecord MatchPointTotal		{ get{ return(matchPointTotal); } }
	/// <summary>最終結果</summary>
	public WinLossRecord.ResultCode MatchResult										{ get{ return(MatchPointLocal.Result); } }
	/// <summary>前回大会順位ポイント</summary>
	public int TournamentWinPoint
	{
		get
		{
			// A stored result from the previous match, looked up by ManId, wins when it is
			// nonzero. Otherwise the result code and win count form the high part, and local
			// explore points, capped at 99,999, fill the low five digits.
			int		prev = WorldData.PeekLocalMatchOld(ManId);
			if (prev != 0)				{ return(prev); }
			// If the result code's integer value is 2 and there are 3 wins, win is 203. With 500
			// explore points, the value returned is 20,300,500.
			int		win = ((int)MatchResult * 100) + MatchPointLocal.Win;
			int		point = ExplorePointLocal;
			if (point >= 100000)		{ point = 99999; }
			return((win * 100000) + point);
		}
	}
	/// <summary>前回大会順位ポイント(勝利率で比較)</summary>
	public int TournamentWinPointForChoose
	{
		get
		{
			int		all = matchPointTotal.All;
			int		win = matchPointTotal.Win;
			// The rate is wins per thousand matches; with no matches it is 0. Seven wins out of
			// ten give 700, and the value returned is 7,000,007.
			int		rate = (all != 0) ? (int)(((float)win / (float)all) * 1000) : 0;
			return ((rate * 10000) + win);
		}
	}
	/// <summary>リーグ順位ポイント</summary>
	public int LeagueWinPoint
	{
		get
		{
			// Local wins weigh most, then local matches, then local wins again and total wins.
			// Local 3 wins of 5 and 12 total wins give 35, then 3,503, then 350,312.
			int		rank = MatchPointLocal.Win * 10 + MatchPointLocal.All;
			rank = rank * 100 + MatchPointLocal.Win;
			rank = rank * 100 + MatchPointTotal.Win;
			return(rank);
		}
	}
	/// <summary>トーナメントで勝ち残った</summary>
	public bool IsMatchWinner
	{
		get
		{
			// Only results that mean the human won a round and is still in the tournament, or
			// became champion, count. Finishing second counts as a loss, not as still in.
			switch (MatchPointLocal.Result)
			{
			case WinLossRecord.ResultCode.FirstWin:
			case WinLossRecord.ResultCode.SecondWin:
			case WinLossRecord.ResultCode.SemifinalWin:
			case WinLossRecord.ResultCode.Champion:
				return(true);
			default:
				return(false);
			}
		}
	}
	/// <summary>トーナメントで負けて去った</summary>
	public bool IsMatchLoser
	{
		get
		{
			switch (MatchPointLocal.Result)
			{
			case WinLossRecord.ResultCode.FirstLose:
			case WinLossRecord.ResultCode.SecondLose:
			case WinLossRecord.ResultCode.SemifinalLose:
			case WinLossRecord.ResultCode.FinishSecond:
				return(true);
			default:
				return(false);
			}
		}
	}
	/// <summary>エントリー</summary>
	public void MatchEntry()
	{
		changeFlag = true;
		matchPointLocal.Entry();
		// Entering or seeding a tournament marks the record changed and turns off the player's
		// simple save, as a win or loss does.
		setDisableSimleSavePC();
	}
	/// <summary>シード権を与える</summary>
	public void SkipEntryForSeed()
	{
		changeFlag = true;
		matchPointLocal.Seed();
		setDisableSimleSavePC();
	}
	/// <summary>勝ち</summary>
	public void IncWin()
	{
		changeFlag = true;
		matchPointTotal.IncWin();
		matchPointLocal.IncWin();
		// The match-win achievement counts only the player's wins, and not while the initial world
		// data is being built.
		if ((IsPlayer == true) && (WorldData.IsMakingInitialData == false))
		{
			WorldData.Achievement.UpdateCount(AchievementData.Condition.MatchWin, 1);
		}
		setDisableSimleSavePC();
	}
	/// <summary>負け</summary>
	public void IncLose()
	{
		changeFlag = true;
		matchPointTotal.IncLoss();
		matchPointLocal.IncLoss();
		setDisableSimleSavePC();
	}
	// 容姿情報
	/// <summary>外見オブジェクト</summary>
	public override AppearanceData	Appearance												{ get{ return(Profile.Appearance); } }
	public AppearanceData.SkinColors			SkinColor		{ get{ return(Profile.SkinColor); } }
	public int					Eyes						{ get{ return(Profile.Eyes); } }
	public int					Eyebrow						{ get{ return(Profile.Eyebrow); } }
	public int					Mouth						{ get{ return(Profile.Mouth); } }
	public int					OriginalHairColor			{ get{ return(Profile.OriginalHairColor); } }
	public int					CustomHairColor				{ get{ return(Profile.CustomHairColor); } }
	public AppearanceData.HairType	HairStyle				{ get{ return(Profile.HairStyle); } }
	public AppearanceData.BeardType	CurrentBeard			{ get{ return(Profile.CurrentBeard); } }
	public bool ChangeSkinColor(AppearanceData.SkinColors skinColor)	{ return(Profile.ChangeSkinColor(skinColor)); }
	public bool ChangeEyes(int eyes)													{ return(Profile.ChangeEyes(eyes)); }
	public bool ChangeEyebrow(int eyebrow)												{ return(Profile.ChangeEyebrow(eyebrow)); }
	public bool ChangeMouth(int mouth)													{ return(Profile.ChangeMouth(mouth)); }
	public bool ChangeHairColor(int hColor)												{ return(Profile.ChangeHairColor(hColor)); }
	public bool ChangeHairStyle(AppearanceData.HairType hType)							{ return(Profile.ChangeHairStyle(hType)); }
	public bool ChangeBeard(AppearanceData.BeardType newBeard)							{ return(Profile.ChangeBeard(newBeard)); }
	/// <summary>武運オブジェクト</summary>
	public NativeAbility TalentsData												{ get{ return(talentsData); } }
	private NativeAbility.Talent randomTalent										{ get{ return(talentsData.RandomTalent); } }
	public string GetFortuneTalentString	{ get{ return(talentsData.GetFortuneString); } }
	/// <summary>はやい</summary>
	public bool IsAgility	{ get{ return(talentsData.IsAgility); } }
	/// <summary>つよい</summary>
	public bool IsStrength	{ get{ return(talentsData.IsStrength); } }
	/// <summary>たくみ</summary>
	public bool IsSpirit	{ get{ return(talentsData.IsSpirit); } }
	/// <summary>たくみ20%補正</summary>
	public int GetExpBoost3S(AnimalData.ParamCode code, int exp)
	{
		bool boost = false;
		switch (code)
		{
		case ParamCode.Agility:   boost = IsAgility;   break;
		case ParamCode.Strength:  boost = IsStrength;  break;
		case ParamCode.Spirit:    boost = IsSpirit;    break;
		}
		// Only a boosted stat gets 20 percent more, rounded down by integer division. Exp 50
		// becomes 60, but exp 4 stays 4 because 8 / 10 is 0.
		return(!boost ? exp : (exp += exp * 2 / 10));
	}
	/// <summary>魅力</summary>
	public bool IsCharisma		{ get{ return(talentsData.IsCharisma); } }
	/// <summary>幸運</summary>
	public bool IsLucky			{ get{ return(talentsData.IsLucky); } }
	/// <summary>農才</summary>
	public bool IsAgriculture	{ get{ return(talentsData.IsAgriculture); } }
	/// <summary>有効化</summary>
	public bool IsEnableTalent	{ get{ return(talentsData.IsEnable); } }
	// 性格情報
	/// <summary>性格オブジェクト</summary>
	public PersonalityData Personality														{ get{ return(personality); } }
	/// <summary>
	/// Copies the given personality into the existing object rather than swapping in a new one, and
	/// returns whatever Copy reports.
	/// </summary>
	public bool SetPersonality(PersonalityData pd)		{ return(personality.Copy(pd)); }
	public string PersonalityLabel														{ get{ return(personality.ToString()); } }
	/// <summary>前向き</summary>
	public bool IsPositive		{ get{ return(personality.IsPositive); } }
	/// <summary>いっしょけんめい</summary>
	public bool IsDiligence		{ get{ return(personality.IsDiligence); } }
	/// <summary>やさしい</summary>
	public bool IsGentle		{ get{ return(personality.IsGentle); } }
	/// <summary>きばらし</summary>
	public bool IsPassive		{ get{ return(personality.IsPassive); } }
	/// <summary>ひっこみ</summary>
	public bool IsInactive		{ get{ return(personality.IsInactive); } }
	/// <summary>俺様</summary>
	public bool IsCruel			{ get{ return(personality.IsCruel); } }
	/// <summary>やさしい(補助)</summary>
	public bool IsGentle3		{ get{ return(personality.GentleValue == 3); } }
	/// <summary>やさしい(補助)</summary>
	public bool IsGentle2		{ get{ return(personality.GentleValue == 2); } }
	/// <summary>やさしい(補助)</summary>
	public bool IsGentle1		{ get{ return(personality.GentleValue == 1); } }
#endregion
}
#endregion
