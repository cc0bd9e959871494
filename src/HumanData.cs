/*
 * HumanData holds the per-person state of a human in the simulation: packed flags, remaining life,
 * date plans, quest progress, earned points, talents, job, items and dungeon membership. Three
 * constructors build it: one makes a new adult with a new family and random parameter experience,
 * one makes an unborn child from a mother and her husband, and a protected parameterless one
 * restores every field from SaveManager in a fixed read order. Many setters raise
 * AnimalData.changeFlag and call setDisableSimleSavePC so that changes get noticed. Quest helpers
 * pass work to QuestData and chain UI panels when a quest is completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public partial class HumanData : AnimalData {

	/// <summary>
	/// Checksum built by UpdateSum from money, age, life and each param's Now, Max and Exp. TestSum
	/// recomputes it and compares.
	/// </summary>
	private int sum = 0;
	/// <summary>
	/// Bits of the humanFlags enum, read and written only through chkHumanFlags, setHumanFlags and
	/// clrHumanFlags.
	/// </summary>
	private uint phFlags = 0;
	
	/// <summary>
	/// Remaining life in days, stored as short. The Life setter casts from int, so a value outside
	/// short range wraps instead of clamping.
	/// </summary>
	private short life = 0;
	
	[NonSerialized]
	private const byte limitPeopleDays = 2;
	/// <summary>
	/// Compared with limitPeopleDays in TestNewPeopleToday. Any nonzero value makes
	/// TestNewPeople3Days true.
	/// </summary>
	private byte peopleDays = 0;
	
	private CoupleDate tomorrowDate = null;
	private CoupleDate todayDate    = null;
	private uint afterDateMan       = 0;  /// 告白成功・失敗
	/// <summary>
	/// UpdateCountGoodFriends recomputes this only while it is negative. Setting it to -1 forces a
	/// recount on the next call.
	/// </summary>
	private short countLover        = 0;  /// 恋人区分のカウント　未計算=-1で状態保持
	
	/// <summary>
	/// Broken-heart counter that saturates at 255 in incBrokenHeart.
	/// </summary>
	private byte brokenHeart = 0;
	
	protected QuestData questData = null;
	[NonSerialized]
	private QuestData.Current effectCompleteQuest = null;

	[NonSerialized]
	protected ProfileData profData = null;		/// コンバート用
	
	private int money = 0;
	
	private ManID deadPlayer;		/// プレイヤーは途中から魂になると敵意は持たない
	
	private const int limitFriendCountDefaultPC = 52;
	private const int limitFriendCountDefaultNPC = 32;
	public const int LimitFriendCountMaxPC = 102;

	public const int LimitJobPointLocal = 99999;		/// ローカル仕事の最大ポイント
	public const int LimitExplorePointLocal = 99999;	/// ローカル探検の最大ポイント
	public const int LimitSchoolPointLocal = 99999;		/// ローカル学校の最大ポイント

	private EarnedPoints jobPoint = null;		/// 現在の仕事のポイント
	private EarnedPoints explorePoint = null;	/// 現在の探検のポイント
	private EarnedPoints schoolPoint = null;	/// 現在の学校のポイント

	private WinLossRecord matchPointLocal = null;		/// エリア内の勝利ポイント
	private WinLossRecord matchPointTotal = null;		/// セーブされる総合ポイント

#region Talents

	protected NativeAbility talentsData = null;
	
	protected PersonalityData personality = null;

	private byte hcg = 0;

	private sbyte companyRank = 0;
	
	[NonSerialized]
	private static List<JobTitle.Index> listLabelA = null;
	[NonSerialized]
	private static List<JobTitle.Index> listLabelB = null;
	[NonSerialized]
	private static List<JobTitle.Index> listLabelC = null;

	private JobTitle jobTitle = null;

	private AccessoryData accessoryData = null;
	private CostumeData   costumeData = null;
	private GameDate endLicenceCostume;

	[NonSerialized]
	private MasterCostume cacheCostume;
	
	private uint flgT = 0;	/// 各種フラグ


	public const int LimitStackItem = 999;
	protected Dictionary<uint, int> bagItems = null;
	[NonSerialized]
	protected List<ItemData> tmpBagItems = null;	/// 所持アイテムの並び順を保つため
	[NonSerialized]
	protected ItemData[] tmpBagItemArray = null;

	public const int EquipItemTypeHand = 0;		/// 持ち物
	public const int EquipItemTypeFishingBait = 1;	/// 釣り餌
	public const int EquipItemTypeMoveSpeed = 2;		/// 歩行速度
	public const int EquipItemTypeMax = 3;

	private uint[] equipItem = null;
	[NonSerialized]
	private ItemData cacheMoveSpeedItem = ItemData.None;

	private  byte dateMode = 0;
	[NonSerialized]
	private static Dictionary<DateType, List<AreaName>> datePurpose = null;
	
	[NonSerialized]
	private List<HumanData> listIntroduce = null;	/// 今日のアレンジ候補者

	private byte mySmell;	/// 睡眠学習
	
	protected ushort wantDungeon = 0;
	protected List<ManID> dungeonMember = null;
	protected ManID dungeonLeader;	/// 魂になったらリーダーになる

	[NonSerialized]
	private static uint[] listBlastFurmaceIn = null;
	[NonSerialized]
	private static uint[] listMatureCheeseIn = null;
	[NonSerialized]
	private static uint[] listStockAppleIn = null;

	[NonSerialized]
	private List<MasterItem> listTravelGift = null;
	[NonSerialized]
	private TravelPrice saleTravelGift;
	[NonSerialized]
	private static List<uint> starFaces = null;

	private byte leftMotyuDays = 0;

	[NonSerialized]
	private static ScheduleSystem.EventLabel[] gayaChild = null;
	[NonSerialized]
	private static ScheduleSystem.EventLabel[] gayaAdult = null;

	[NonSerialized]
	private static Dictionary<string, object> jsonDoing = null;

	#endregion

	//////////////////////////////

	/// 学校でもらったバッグ=0
	/// ポケットのバッグ=1
	private byte wrapSlotNo = 0;

	/// 新たに戦う人間を作成
	public HumanData(
		string pname, string fname, GameDate today,
		ProfileData.SexCode sex,
		int age,
		
		AppearanceData appear,
		PersonalityData personality,
		AreaName home,
		NativeAbility tal
	) : base(today) {
		AnimalData.changeFlag = true;
		
		/// 人間
		if (PlayerId == 0) {
			// When no player id is set yet, the first person created here becomes the player. The
			// PlayerId setter also raises changeFlag.
			PlayerId = AnimalId;
		}
		
		Tribe = TribeCode.Human;
		IsHide = false;
		initHumanFlags();
		
		// 寿命
		Life = GameDate.InitialLifeDay;
		
		// The requested age goes through UnityUtility.Range with AgeAdult and AgeOld-1 as bounds
		// before those years are subtracted from life.
		age = UnityUtility.Range(ProfileData.AgeAdult, ProfileData.AgeOld-1, age);
		DecLifeYear(age);
		/// 生まれてどれだけの期間が経っているか
		int daysSinceBirth = GameDate.YearToDay(age) + UnityUtility.RangeRandom(0, GameDate.LimitDay);
		GameDate bd = new GameDate(today.AddDay(-daysSinceBirth));
		/// 卒業・就職は必ずしていることにする
		profData = new ProfileData(AnimalId, pname, bd, age, sex, appear);
		profData.IsAdmission = true;
		profData.IsGraduation = true;
		
		/// お金
		money = 0;
		/// 家はランダムに湧いてくるので
		FamilyData family = new FamilyData(AnimalId, fname, home);
		// Each new adult gets a new family of its own, registered in WorldData.ListFamilys with
		// this person as its first member.
		profData.SetNewPerson(family.FamilyId);
		WorldData.ListFamilys.Add(family);
		
		/// これはスワップ前に必要
		WorldData.DicProfiles[ AnimalId ] = profData;
		
		/// ジョブ
		jobTitle = new JobTitle(JobTitle.Index.People);
		Company = Group.People;
		
		jobPoint = new EarnedPoints();
		explorePoint = new EarnedPoints();
		schoolPoint = new EarnedPoints();

		matchPointLocal = new WinLossRecord();
		matchPointTotal = new WinLossRecord();
#region Talents
		// Talents are copied from tal when one is given, otherwise a new NativeAbility(false) is
		// built.
		talentsData = (tal != null) ? new NativeAbility(tal) : new NativeAbility(false);
		
		// A null personality argument is replaced by a random one.
		this.personality = ( personality==null ) ? PersonalityData.CreateRandom() : personality;
#endregion

		this.tomorrowDate = null;
		this.todayDate    = null;
		
		questData = new QuestData();
		costumeData = new CostumeData(0);
		accessoryData = new AccessoryData();
		
		this.countLover = 0;
		// Called after personality and talents are set, like the other initialisers here.
		ResetSmell();				/// 睡眠学習に必要

		/// パラメターを設定する
		foreach (AnimalData.ParamCode code in Enum.GetValues(typeof(AnimalData.ParamCode))) {
			// Older people start with more experience. For example, at AgeAdult+2 each parameter
			// gets a random 150000–450000 plus 24000.
			int exp = UnityUtility.RangeRandom(150000, 450000) + ((age - ProfileData.AgeAdult) * 12000);
			AddParamExp(code, exp);
		}

		setDisableSimleSavePC();
	}
	
	public HumanData(HumanData mama, string pname, GameDate today, ProfileData.SexCode sex, bool yesterday) : base(today) {
		AnimalData.changeFlag = true;
		
		// Records the mother's id as today's pregnancy and sets her Pregnant flag. The child
		// starts hidden (IsHide true) until birth.
		WorldData.SaveData.PregnancyTodayID = mama.ManId;
		
		Tribe = TribeCode.Human;
		mama.setHumanFlags(humanFlags.Pregnant);
		initHumanFlags();
		IsHide = true;
		
		// 寿命
		Life = GameDate.InitialLifeDay;
		
		/// 1年後に産むことにしてお茶を濁す
		GameDate bd = new GameDate(today.ValueYear, today.ValueDay, GameDate.Hour.Morning, GameDate.Koku.First);
		// The birth is ten twelfths of a year ahead, using integer division. If YearToDay(1) were
		// 360, this gives 300 days.
		int daysToBirth = GameDate.YearToDay(1) * 10 / 12;

		// A pregnancy started on the previous day is shortened by one day so the birth stays on
		// the same calendar day.
		if (yesterday) { daysToBirth--; }

		bd = new GameDate(bd.AddDay(daysToBirth));
		
		/// パパじゃないかもしれないがそういうことで
		HumanData papa = mama.GetHusband;
		
		/// パラメータ
		for (int i = 0; i < param.Length; i++) {
			// Each parameter is inherited from the matching slots of both parents. This needs
			// mama.GetHusband to return a person, because papa.param and papa.randomTalent are
			// read without a check.
			param[i].InheritParents(mama.param[i], papa.param[i]);
		}

		/// 見た目
		profData = new ProfileData(AnimalId, mama.FamilyId, pname, bd, sex, new AppearanceData(mama, papa));
		
		/// お金
		money = 0;
		
		/// 家族
		FamilyData family = WorldData.FindFamily(mama.FamilyId);
		// If the mother's family is not found, the child is still created but not added to any
		// family's child list.
		if (family != null) {
			family.AddChild( AnimalId );
		}
		
		/// これはスワップ前に必要
		WorldData.DicProfiles[ AnimalId ] = profData;
		
		/// ジョブ
		jobTitle = new JobTitle(JobTitle.Index.Baby);
		// The Unknown group marks the child as not yet born. The new-adult constructor uses
		// Group.People instead.
		Company = Group.Unknown;	/// 生誕前のみ
		
		jobPoint = new EarnedPoints();
		explorePoint = new EarnedPoints();

		matchPointLocal = new WinLossRecord();
		matchPointTotal = new WinLossRecord();
		
		this.tomorrowDate = null;
		this.todayDate    = null;
		
		/// 親の才能から生まれてくる子の才能を持ってくる
		talentsData = new NativeAbility(mama.randomTalent, papa.randomTalent);
		this.personality = PersonalityData.CreateRandom();
		
		questData = new QuestData();
		costumeData = new CostumeData(0);
		accessoryData = new AccessoryData();
		
		this.countLover = 0;
		ResetSmell();				/// 睡眠学習に必要
		
		setDisableSimleSavePC();
	}

	/// <summary>
	/// Restores fields from SaveManager. The read order here must match the order the writer used
	/// exactly, or every later field is misread.
	/// </summary>
	protected HumanData() : base(TribeCode.Human) {
		sum = SaveManager.ReadInt();
		
		phFlags = SaveManager.ReadUInt();
		
		life = SaveManager.ReadShort();
		
		peopleDays = SaveManager.ReadByte();
		
		afterDateMan = SaveManager.ReadUInt();
		countLover = SaveManager.ReadShort();
		
		brokenHeart = SaveManager.ReadByte();

		money = SaveManager.ReadInt();

		hcg = SaveManager.ReadByte();

		companyRank = SaveManager.ReadSByte();

		flgT = SaveManager.ReadUInt();	/// 各種フラグ

		dateMode = SaveManager.ReadByte();
		mySmell = SaveManager.ReadByte();
		
		wantDungeon = SaveManager.ReadUShort();
		leftMotyuDays = SaveManager.ReadByte();
		wrapSlotNo = SaveManager.ReadByte();
		bagItems = SaveManager.ReadDictUintInt();
		equipItem = SaveManager.ReadArrayUInt();
		dungeonMember = SaveManager.ReadListManID();
		
		// Each optional object is preceded by a bool presence marker. False restores null, and
		// true loads the object with its Load5792 method.
		tomorrowDate = (SaveManager.ReadBool() == true) ? CoupleDate.Load5792() : null;
		todayDate = (SaveManager.ReadBool() == true) ? CoupleDate.Load5792() : null;
		
		questData = (SaveManager.ReadBool() == true) ? QuestData.Load5792() : null;

		deadPlayer = SaveManager.ReadManID();

		jobPoint     = (SaveManager.ReadBool() == true) ? EarnedPoints.Load5792() : null;
		explorePoint = (SaveManager.ReadBool() == true) ? EarnedPoints.Load5792() : null;
		schoolPoint  = (SaveManager.ReadBool() == true) ? EarnedPoints.Load5792() : null;
		matchPointLocal = (SaveManager.ReadBool() == true) ? WinLossRecord.Load5792() : null;
		matchPointTotal = (SaveManager.ReadBool() == true) ? WinLossRecord.Load5792() : null;
		
#region Talents
		talentsData = SaveManager.ReadNativeAbility();
		
		personality = SaveManager.ReadPersonalityData();
#endregion

		jobTitle = SaveManager.ReadJobTitle();

		accessoryData = SaveManager.ReadAccessoryData();
		costumeData = SaveManager.ReadCostumeData();
		endLicenceCostume = SaveManager.ReadGameDate();

		dungeonLeader = SaveManager.ReadManID();
	}
	
	/// <summary>
	/// 再集計
	/// </summary>
	public void UpdateSum() {
		// For example, money 100, age 20 and life 300 start the sum at 420, and each param's Now,
		// Max and Exp are then added.
		this.sum = this.Money + this.Age + this.Life;
		
		if (param != null && param.Length > 0) {
			foreach (Param p in param) {
				sum += p.Now + p.Max + p.Exp;
			}
		}
	}
	/// <summary>
	/// Returns false when the stored sum differs from a fresh recomputation. The stored sum is
	/// overwritten either way, so a second call returns true.
	/// </summary>
	public bool TestSum() {
		int old = sum;
		
		this.UpdateSum();
		
		if ( sum != old ) {
			return false;
		}
		return true;
	}

	public static int GetChangedCountFriendPC {
		get {
			return AnimalData.friendListUpdateCount;
		}
	}

	/// <summary>
	/// わかりやすい現在の行動を表示
	/// </summary>
	public ActionData.ActionCode ViewAction { get { return actionData.Action; } }


	/// <summary>
	/// 実際に勝手に移動して喋らせたりできるか
	/// インタラクト（点滴も）前では主人公を操ることはできない
	/// </summary>
	public static bool IsEnablePlayer {
		get {
			// A player id of 0 means no player has been chosen yet.
			if ( WorldData.SaveData.PlayerId == 0 ) {
				return false;
			}
			
			HumanData p = WorldData.PlayerData;
			// The player cannot be driven when the profile is missing, has been marked as ended,
			// or is a traveler in critical condition.
			if ( p == null || p.IsDeadEndPcFlag || (p.IsTraveler && p.IsCriticalCondition) ) {
				return false;
			}
			
			return true;
		}
	}
	
	public static uint PlayerId {
		get {
			return WorldData.SaveData.PlayerId;
		}
		set {
			AnimalData.changeFlag = true;
			WorldData.SaveData.PlayerId = value;
			
			// While initial world data is still being built, the setter skips the simple-save call
			// on the player.
			if ( WorldData.IsMakingInitialData == false && WorldData.PlayerData != null ) {
				WorldData.PlayerData.setDisableSimleSavePC();
			}
		}
	}
	
	public uint ManId { get { return AnimalId; } }
	
	public bool IsKing { get {
		// Compares this person's id with the king id stored in the save data.
		return (ManId == WorldData.SaveData.KingData.KingId)? true : false;
	}}
	public bool IsKingHusband { get {
		HumanData data = GetHusband;
		
		return (data != null && data.IsKing == true)? true : false;
	}}

	/// <summary>
	/// Views phFlags as humanFlags. The helpers below OR in, mask out, or test bits without
	/// touching the others.
	/// </summary>
	private humanFlags profileFlags { get { return (humanFlags)phFlags; } }

	private bool chkHumanFlags(humanFlags on){ return (profileFlags & on) != 0; }
	private void setHumanFlags(humanFlags on){ phFlags = (uint)profileFlags | (uint)on; }
	private void clrHumanFlags(humanFlags off){ phFlags = (uint)profileFlags & ~(uint)off; }
	private void initHumanFlags(){ phFlags = 0; }

	public bool IsMigrantFlag {
		get { return chkHumanFlags(humanFlags.Migrant); }
		set {
			AnimalData.changeFlag = true;
			// Only true is applied. Assigning false still raises changeFlag but leaves the Migrant
			// bit set, so this setter cannot clear it.
			if( value == true ){ setHumanFlags(humanFlags.Migrant); }
		}
	}
	
	public bool IsHugBabyActionFlag {
		get { return chkHumanFlags(humanFlags.HugBaby); }
		set {
			AnimalData.changeFlag = true;
			if( value == true ){ setHumanFlags(humanFlags.HugBaby); }
			else { clrHumanFlags(humanFlags.HugBaby); }
		}
	}
	

	
	//やめた時に他人に引継ぎ　
	public bool IsDeadEndPcFlag {
		set {
			AnimalData.changeFlag = true;
			if( value == true ){ setHumanFlags(humanFlags.Ending); }
			else { clrHumanFlags(humanFlags.Ending); }
		}
		get { return chkHumanFlags(humanFlags.Ending); }
	}
	
	public bool IsWantMarryFlag {
		set {
			AnimalData.changeFlag = true;
			if( value == true ){ setHumanFlags(humanFlags.WantMarry); }
			else { clrHumanFlags(humanFlags.WantMarry); }
		}
		get { return chkHumanFlags(humanFlags.WantMarry); }
	}
	
	
	public bool IsNewPeople {
		set {
			AnimalData.changeFlag = true;
			if ( value == true ) { setHumanFlags(humanFlags.NewPeople); }
			else { clrHumanFlags(humanFlags.NewPeople); }
		}
		get { return chkHumanFlags(humanFlags.NewPeople); }
	}

	
	
	
	public int Life {
		get { return life; }
		set {
			// Life is counted in days. LifeYear converts it to years with GameDate.DayToYear.
			life = (short)value;
			AnimalData.changeFlag = true;
		}
	}
	
	/// <summary>
	/// 今の残り寿命を年数で
	/// </summary>
	/// <value>The life year.</value>
	public int LifeYear{
		get { return GameDate.DayToYear(life);}
	}
	
	public bool IsLifeOver6Year { get {
		// True when the remaining life is 7 years or more. IsLifeOver2Year uses 3, and
		// IsLifeRange2and6 covers 3 to 6.
		return (LifeYear < 7 )? false : true;
	}}

	public bool IsLifeOver2Year { get {
		return (LifeYear < 3 )? false : true;
	}}
	
	public bool IsLifeRange2and6 { get {
		int year = LifeYear;
		return (year >= 3 && year < 7 )? true : false;
	}}
	
	public bool TestNewPeople3Days { get {
		return (peopleDays == 0)? false : true;
	}}
	
	public bool TestNewPeopleToday { get {
		return peopleDays == limitPeopleDays ? true : false;
	}
	}
	
	public void IncCountKiss() {
		if ( IsPlayer == true ) {
			WorldData.Achievement.UpdateCount(AchievementData.Condition.Kiss, 1);
		}
	}
	
	
	
	/// <summary>
	/// SAVE
	/// 明日のぬけがけデート
	/// </summary>
	public CoupleDate TomorrowDate {
		set {
			AnimalData.changeFlag = true;
			/// 外部からのセットは抜け駆けとは別
			if ( value != null) {
				// Stores a new CoupleDate built from value's Data, When and Rendezvous, not the
				// passed object itself.
				tomorrowDate = new CoupleDate(value.Data, value.When, value.Rendezvous);
				setDisableSimleSavePC();
			}else {
				// Clearing calls setDisableSimleSavePC only if a plan existed before, so clearing
				// an empty slot does not trigger it.
				if ( tomorrowDate != null ) { setDisableSimleSavePC(); }
				tomorrowDate = null;
			}
		}
		get { return tomorrowDate; }
	}




	/// <summary>
	/// SAVE
	/// 今日、出かける約束
	/// </summary>
	public CoupleDate TodayDate {
		set{
			AnimalData.changeFlag = true;
			if ( value != null ) {
				// Same copy-on-set rule as TomorrowDate, applied to today's plan.
				todayDate = new CoupleDate(value.Data, value.When, value.Rendezvous);
				setDisableSimleSavePC();
			}else {
				if ( todayDate != null ) { setDisableSimleSavePC(); }
				todayDate = null;
			}
		}
		get { return todayDate; }
	}

	public uint TodayDateWho {get{
		// Returns 0 when there is no plan today, or AreaName.unknown for the meeting place below.
		return (todayDate==null)? 0u : todayDate.Who;
	}}

	public AreaName TodayDateRendezvous {get{
		return (todayDate==null)? AreaName.unknown : todayDate.Rendezvous;
	}}
	
	
	public bool IsFinishedVoteM {
		set {
			AnimalData.changeFlag = true;
			if ( value ) { setHumanFlags(humanFlags.EndVoteM); }
			else { clrHumanFlags(humanFlags.EndVoteM); }
		}
		get { return chkHumanFlags(humanFlags.EndVoteM); }
	}
	
	public bool IsFinishedVoteF {
		set {
			AnimalData.changeFlag = true;
			if ( value ) { setHumanFlags(humanFlags.EndVoteF); }
			else { clrHumanFlags(humanFlags.EndVoteF); }
		}
		get { return chkHumanFlags(humanFlags.EndVoteF); }
	}
	

	
	
	
	
	
	
	public bool IsDate {get {
		// A person counts as on a date while either the leader or the chaser flag is set.
		return (IsDateLeader || IsDateChaser);
	}}
	public bool IsDateLeader {get {
		return chkHumanFlags(humanFlags.DateLeader);
	}}
	public bool IsDateChaser {get {
		return chkHumanFlags(humanFlags.DateChaser);
	}}
	
	/// <summary>
	/// デートのリーダー男に処置
	/// </summary>
	public void BeginDateMarkLeader() {
		AnimalData.changeFlag = true;
		setHumanFlags(humanFlags.DateLeader);
		setDisableSimleSavePC();
	}
	
	public void EndDateMarkLeader(uint you) {
		AnimalData.changeFlag = true;
		clrHumanFlags(humanFlags.DateLeader);
		ResetAction();
		// Records whom the date was with after the flag is cleared and the action is reset.
		// EndDateMarkChaser does the same.
		afterDateMan = you;
		setDisableSimleSavePC();
	}
	
	public void BeginDateMarkChaser() {
		AnimalData.changeFlag = true;
		setHumanFlags(humanFlags.DateChaser);
		/// デートの追従男に処置
		setActionData(ActionData.ActionCode.DateChase, this, AreaName.unknown);
		setDisableSimleSavePC();
	}
	
	public void EndDateMarkChaser(uint you) {
		AnimalData.changeFlag = true;
		clrHumanFlags(humanFlags.DateChaser);
		ResetAction();
		
		afterDateMan = you;
		setDisableSimleSavePC();
	}
	
	/// <summary>
	/// アクティブな道連れを取る
	/// </summary>
	/// <value>The get active couple.</value>
	public HumanData GetActiveCouple {
		get {
			return (todayDate == null)? null : todayDate.Data;
		}
	}

	/// <summary>
	/// 恋人の数をカウント = 未計算=-1で状態保持
	/// </summary>
	/// <value>The count lover.</value>
	public int CountLover {
		get { return countLover; }
	}

	/// <summary>
	/// 恋人のカウント数を計算させる
	/// </summary>
	public void UpdateCountGoodFriends() {
		if(countLover < 0) {
			// Counts other living humans who are not PvP enemies and who rank this person at least
			// GoodFriend.
			List<HumanData> list = WorldData.Companys.ListHumans.FindAll(h => ( h.IsLiving && h.ManId != ManId && h.IsEnemyPvP == false && h.TestOverFriend(this, FriendRank.GoodFriend)));
			if ( list != null && list.Count > 0 ) {
				/// 上限を超えることも予想されるのでshort
				countLover = (short)list.Count;
			}else {
				countLover = 0;
			}
		}
	}

	public int CountBrokenHeart {
		get { return brokenHeart; }
	}

	protected void incBrokenHeart() {
		// The count stops at 255, but the happiness entry and emotion effect below are still added
		// on every call.
		if ( brokenHeart < 0xff ) {
			brokenHeart ++;
			AnimalData.changeFlag = true;
		}
		
		AddHappy(HappyData.Type.BrokenHeart);
		TalkData.AddEmotionEffect(this, (int)TalkData.Tags.emo_Broken, WorldData.IsTalk);
	}





	public uint TalkWho {
		get { return actionData.TalkWho; }
	}
	public AnimalData TalkYou {
		get { return actionData.TalkTarget; }
	}
	public bool IsTalkYou(uint you) {
		return ( TalkWho == you )? true : false;
	}
	public override float TalkMoveTimeoutTime {
		get {
			/// 待ち時間
			float tm = base.TalkMoveTimeoutTime;

			// Personality shifts the base timeout in 5-second steps. With a base of 10, positive
			// and gentle gives 20, and positive and cruel gives 10.
			if (IsHuman == true) {
				/// 明るいと　のろくなると　待たせすぎとなる
				HumanData hd = GetHuman;
				if ( hd.IsPositive == true ) {
					tm += 5.0f;
				}else
				if ( hd.IsPassive == true ) {
					tm -= 5.0f;
				}
				if ( hd.IsGentle == true ) {
					tm += 5.0f;
				}else
				if ( hd.IsCruel == true ) {
					tm -= 5.0f;
				}
			}

			return tm;
		}
	}
	


	public QuestData QuestData { get { return questData; } }
	public List<QuestData.Current> ListCurrentQuest { get { return questData.ListCurrent; } }
	public List<QuestData.Finished> ListCompletedQuest { get { return questData.ListCompleted; } }

	public bool IsCompletedQuest(uint qID, bool retry = false) {
		return questData.IsCompleted(qID, retry);
	}
	public bool TestAchievementQuest(uint qID, bool talk) {
		return questData.IsAchievement(this, qID, talk);
	}
	/// <summary>
	/// 目標達成通知
	/// </summary>
	private void blinkAchievementButton() {
		// If no AreaRoot is found, the progress animation is skipped.
		AreaRoot m = AreaRoot.FindAreaRoot();
		if ( m != null ) {
			m.StartMisisonProgressAnimation();
		}
	}

	private bool testGoldBlink() {
		// Each blink helper animates the achievement button only for the player, and only when
		// QuestData reports something to blink.
		if ( IsPlayer == true && questData.TestBlinkGold() == true ) {
			blinkAchievementButton();
			return true;
		}
		return false;
	}
	private bool testItemBlink(uint what) {
		if ( IsPlayer == true && questData.TestBlinkItem(what) == true ) {
			blinkAchievementButton();
			return true;
		}
		return false;
	}
	private bool testPointBlink(MasterQuest.RewardType nType) {
		if ( IsPlayer == true && questData.TestBlinkPoint(nType) == true ) {
			blinkAchievementButton();
			return true;
		}
		return false;
	}
	
	public string ExecCompleteQuest(uint qID) {
		// A non-null result means QuestData completed the quest. Only then is changeFlag raised
		// and the map parts reloaded.
		string ret = questData.Complete(this, qID);
		if( ret != null ){
			AnimalData.changeFlag = true;
			AbstractController ctl = AreaController.Instance;
			if ( ctl != null ) {
				ctl.ReloadMapParts();
			}
		}
		return ret;
	}

	/// <summary>
	/// 報酬を受けて完了時に喋る
	/// </summary>
	/// <param name="mq">Mq.</param>
	public void TalkMissionComplete(MasterQuest mq) {
		// Remembers the matching current quest so the panel callback can use it later. The chain
		// is slide-in, then questEffectFinished, then the report panel, then
		// questEffectReportFinished.
		effectCompleteQuest = questData.ListCurrent.Find(q => (q.QuestID == mq.QuestId));
		if ( effectCompleteQuest != null ) {
			AbstractRoot m = AbstractRoot.Find();
			if ( m != null ) {
				m.AddSlideInEffectPanel(AbstractRoot.SlideInEffectType.MissionComplete, questEffectFinished, null);
			}
		}
	}

	private void questEffectFinished() {
		// Depends on effectCompleteQuest having been set by TalkMissionComplete before the
		// slide-in panel finished.
		ExecCompleteQuest(effectCompleteQuest.QuestID);
		
		AbstractRoot m = AbstractRoot.Find();
		if ( m != null ) {
			GameObject go = m.AddMissionReportPanel(effectCompleteQuest, questEffectReportFinished);
			if ( go != null ) {
				go.GetComponent<MissionReportPanel>().AdjustTalk();
			}
		}
	}

	private void questEffectReportFinished() {
		AbstractRoot m = AbstractRoot.Find();
		if ( m != null ) {
			m.CloseEffectPanel();
		}
	}
	
	public string TitleQuest(uint qID){return QuestData.Title(qID);}
	public MasterQuest.ViewGroup GroupQuest(uint qID) {return questData.Group(qID);}
	/// <summary>
	/// 閲覧済みにしたか
	/// </summary>
	/// <returns><c>true</c>, if readed quest was set, <c>false</c> otherwise.</returns>
	/// <param name="qID">Quest ID.</param>
	public bool SetReadedQuest(uint qID) {
		// changeFlag is raised only when QuestData says the read state changed.
		bool ret = questData.SetReaded(qID);
		if ( ret == true ) {
			AnimalData.changeFlag = true;
		}
		return ret;
	}

	public string MessageQuest(uint qID){ return questData.Message(qID);}
	public int LeftDayQuest(uint qID) {return questData.Left(qID);}

	public string RealLeftDayTextQuest(uint qID) {
		string realEndDate = questData.PreEndDate(qID);
		MasterQuest.Mode mode = questData.Mode(qID);

		// Overdue quests show no real-time deadline.
		if (IsLeftDayOverQuest(qID) == true) {
			return string.Empty;
		}

		if (
			mode == MasterQuest.Mode.Daily
			|| mode == MasterQuest.Mode.DayOfWeek
			|| mode == MasterQuest.Mode.Weekly
		) {
			// Starts from the current time and moves forward to the next daily reset at 9:59.
			DateTime localTentativeLeft = GameSystem.Instance.GetNowDateTime;

			if (mode == MasterQuest.Mode.Weekly) {
				// On Monday at 10:00 or later, the weekly deadline moves to next Monday. Either
				// way the time is set to 9:59.
				if (localTentativeLeft.DayOfWeek == DayOfWeek.Monday) {
					if (localTentativeLeft.Hour >= 10) {
						localTentativeLeft = localTentativeLeft.AddDays(7d);
					}

					localTentativeLeft = new DateTime(localTentativeLeft.Year, localTentativeLeft.Month, localTentativeLeft.Day, 9, 59, 0);
				} else {
					// Days to the next Monday. Wednesday (3) gives (6-3+1)%7+1 = 5, Sunday (0)
					// gives 1, and Saturday (6) gives 2.
					localTentativeLeft = localTentativeLeft.AddDays((((int)DayOfWeek.Saturday) - ((int)localTentativeLeft.DayOfWeek) + 1 ) % 7 + 1);
				}
			} else {
				// Daily and day-of-week quests roll over to tomorrow once the hour is 10 or later.
				if (localTentativeLeft.Hour >= 10) {
					localTentativeLeft = localTentativeLeft.AddDays(1d);
				}
			}

			// A server end date is used only if it comes before the computed reset time.
			if (realEndDate != null) {
				int localYear = UnityUtility.ConvertServerDateYear(realEndDate);
				int localMonth = UnityUtility.ConvertServerDateMonth(realEndDate);
				int localDay = UnityUtility.ConvertServerDateDay(realEndDate);
				int localHour = UnityUtility.ConvertServerDateHour(realEndDate);
				int localMinute = UnityUtility.ConvertServerDateMinute(realEndDate);

				/// 日付として不正な値の時もある
				try {
					// Out-of-range date parts make the DateTime constructor throw. The empty catch
					// then falls through to the computed reset time.
					DateTime localFixedEndDate = new DateTime(localYear, localMonth, localDay, localHour, localMinute, 0);

					if (localFixedEndDate < localTentativeLeft) {
						return GetQuestRealEndDateFormat(realEndDate);
					}
				} catch {
				}
			}

			// The time is fixed at 9:59 on the computed day, including weekly dates reached by
			// adding whole days.
			DateTime localFixedEndDateDaily = new DateTime(localTentativeLeft.Year, localTentativeLeft.Month, localTentativeLeft.Day, 9, 59, 0);

			realEndDate = GameSystem.Date2String(localFixedEndDateDaily);

			return GetQuestRealEndDateFormat(realEndDate);
		} else {
			// Other modes show the server end date when present. Otherwise they show nothing,
			// whether the quest is indefinite or not.
			if (string.IsNullOrEmpty(realEndDate) == false) {
				return GetQuestRealEndDateFormat(realEndDate);
			} else if (this.IsIndefiniteQuest(qID)) {
				return string.Empty;
			} else {
				return string.Empty;
			}
		}
	}

	public string GameLeftDayTextQuest(uint qID) {
		if (this.IsLeftDayOverQuest(qID)) {
			// Checks run in order: overdue text first, then indefinite-period text, then a
			// formatted in-game date.
			return SystemTextExt.GetText(SystemText.Overdue);
		} else if (this.IsIndefiniteQuest(qID)) {
			return SystemTextExt.GetText(SystemText.IndefinitePeriod);
		} else if (this.IsLeftDayOverQuest(qID) == false) {
			// The last valid day is today plus the remaining days minus one. For example, 3 days
			// left gives a date two days after today.
			var localLeftDays = this.LeftDayQuest(qID) - 1;
			var localFixedDate = new GameDate(WorldData.SaveData.Today.AddDay(localLeftDays));
			var localDayString = localFixedDate.YearDayString;
			return string.Format(SystemTextExt.GetText(SystemText.QuestLeftDayFormat), localDayString);
		} else {
			return string.Empty;
		}
	}
}
