/*
 * Base data for every creature in the world: an ID unique across animals, profiles and families, a
 * tribe, current and goal areas, a timer of the last action, three growable parameters and an
 * optional friend list. The static Load5792 reads the tribe byte first and dispatches to the
 * human, steward or monster loader, whose constructor reads the common block in the order Save5792
 * writes it before derived classes append their own data. UpdateActionNPC drives movement: it
 * picks a new goal through choiceNextArea when needed, then steps one area along the breadth-first
 * path from nextArea. A static changeFlag, shared by all animals, marks that something worth
 * saving has changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界に存在する生き物（人間・獣人・モンスター）の共通データ
/// </summary>
[Serializable]
public partial class AnimalData
{
	public enum ParamCode
	{
		Agility,
		Strength,
		Spirit,
	}

	public enum TribeCode
	{
		Human,
		Lada,
		Mofu,
		Steward,
	}

	/// <summary>
	/// 能力値。経験値を貯めると現在値が上がり、最大値までで止まる
	/// </summary>
	[Serializable]
	public partial class Param
	{
		/// <summary>
		/// Each one-point rise of Now costs this much experience; Max starts at LimitMax.
		/// </summary>
		public const int ExpPerLevel = 10000;
		public const ushort LimitMax = 999;

		private int now = 0;
		private ushort max = LimitMax;
		private int exp = 0;

		public Param() { }

		public int Now { get { return now; } set { now = value; } }
		public ushort Max { get { return max; } set { max = value; } }
		/// <summary>今の値の中での経験値</summary>
		public int Exp { get { return exp; } set { exp = value; } }

		/// <summary>次の値まで一つの値に要る経験値</summary>
		public int NextExp { get { return IsLimitLevel ? 0 : ExpPerLevel; } }

		public bool IsLimitLevel { get { return now >= max; } }

		/// <summary>
		/// Non-positive gains and capped parameters are ignored. Example: Now 5, Max 7, Exp 0, add
		/// 25000: the loop raises Now to 6 (Exp 15000) and then 7 (Exp 5000), stops at the cap, and
		/// Exp is cleared to 0.
		/// </summary>
		public void AddExp(int add)
		{
			if (add <= 0 || IsLimitLevel) {
				return;
			}
			exp += add;
			for (; exp >= ExpPerLevel && now < max; now++) {
				exp -= ExpPerLevel;
			}
			if (IsLimitLevel) {
				exp = 0;
			}
		}

		/// <summary>両親の平均を受け継ぐ</summary>
		public void InheritParents(Param mama, Param papa)
		{
			// Integer average of the parents' caps, e.g. 999 and 500 give 749; the child starts
			// from 0 with no experience.
			max = (ushort)((mama.Max + papa.Max) / 2);
			now = 0;
			exp = 0;
		}

		public void Save5792()
		{
			// Written as int, ushort, int; Load5792 reads the same widths in the same order.
			SaveManager.Write(now);
			SaveManager.Write(max);
			SaveManager.Write(exp);
		}

		public static Param Load5792()
		{
			Param p = new Param();
			p.now = SaveManager.ReadInt();
			p.max = SaveManager.ReadUShort();
			p.exp = SaveManager.ReadInt();
			return p;
		}
	}

	/// <summary>
	/// Shared by every animal; setters and saving area changes raise it, and ChangeCancel clears it
	/// after a successful save.
	/// </summary>
	public static bool changeFlag = false;
	public static int friendListUpdateCount = 0;

	/// <summary>
	/// Enum.GetValues yields declaration order, so a code's int value is its index in param arrays.
	/// </summary>
	private static readonly ParamCode[] paramCodes = (ParamCode[])Enum.GetValues(typeof(ParamCode));
	public static ParamCode[] ParamCodes { get { return paramCodes; } }

	/// <summary>
	/// Highest ID handed out or loaded so far; newAnimalId starts from it.
	/// </summary>
	private static uint lastAnimalId = 0;

	private uint animalId = 0;
	private TribeCode tribe = TribeCode.Human;
	private AreaName nowArea = AreaName.unknown;
	private int timer = 0;
	private bool isHide = false;
	private bool isStockSave = false;
	protected Param[] param = null;
	protected List<FriendInfo> friends = null;

	[NonSerialized]
	protected ActionData actionData = new ActionData();
	[NonSerialized]
	private AnimalView viewObject = null;
	[NonSerialized]
	private bool isActive = false;
	[NonSerialized]
	private bool isEvent = false;
	[NonSerialized]
	private bool isEnemyPvP = false;
	[NonSerialized]
	private SkillData spSkill;

	public AnimalData()
	{
		// A newly created animal takes a fresh ID and a full set of zeroed parameters; its friend
		// list stays null.
		animalId = newAnimalId();
		param = createParams();
	}

	/// <summary>新しく生まれる</summary>
	public AnimalData(GameDate today) : this()
	{
		UpdateTimer(today);
	}

	/// <summary>ロード（種族コードは Load5792 が先に読む）</summary>
	public AnimalData(TribeCode code)
	{
		// The tribe byte has already been consumed by Load5792; the rest follows Save5792's order,
		// and a loaded ID raises lastAnimalId so IDs created later start above it.
		tribe = code;
		animalId = SaveManager.ReadUInt();
		if (animalId > lastAnimalId) {
			lastAnimalId = animalId;
		}
		nowArea = (AreaName)SaveManager.ReadUShort();
		actionData.TargetArea = (AreaName)SaveManager.ReadUShort();
		timer = SaveManager.ReadInt();
		isHide = SaveManager.ReadBool();
		isStockSave = SaveManager.ReadBool();
		// The parameter count comes from the stream, not from paramCodes.
		int count = SaveManager.ReadByte();
		param = new Param[count];
		for (int i = 0; i < count; i++) {
			param[i] = Param.Load5792();
		}
		// A null friend list was saved as count 0, so it loads back as an empty list.
		count = SaveManager.ReadUShort();
		friends = new List<FriendInfo>();
		for (int i = 0; i < count; i++) {
			friends.Add(FriendInfo.Load5792());
		}
		load5792Extra();
	}

	private static Param[] createParams()
	{
		Param[] list = new Param[paramCodes.Length];
		for (int i = 0; i < list.Length; i++) {
			list[i] = new Param();
		}
		return list;
	}

	private static uint newAnimalId()
	{
		// Takes the largest of the cached ID, every animal's ID, every profile key and the last
		// family ID, then adds one. Example: cached 3, animals up to 7, profiles up to 9, last
		// family 12 gives 13, which is also cached.
		uint id = lastAnimalId;
		if (WorldData.ListAnimals != null) {
			foreach (AnimalData a in WorldData.ListAnimals) {
				if (a.animalId > id) { id = a.animalId; }
			}
		}
		if (WorldData.DicProfiles != null) {
			foreach (uint key in WorldData.DicProfiles.Keys) {
				if (key > id) { id = key; }
			}
		}
		// 新しい人の家族は本人の番号を使うので、結婚でできた家族の番号とも重ならないように
		uint lastFamily = WorldData.LastFamilyId;
		if (lastFamily > id) { id = lastFamily; }
		lastAnimalId = id + 1;
		return lastAnimalId;
	}

	//========================================================================================
	// セーブ
	//========================================================================================

	public static bool IsChanged
	{
		get { return changeFlag; }
		set { changeFlag = value; }
	}

	public static void ChangeCancel(bool saved)
	{
		// A successful save clears the shared flag; a failed one leaves it raised.
		changeFlag = !saved;
	}

	public bool Save5792()
	{
		SaveManager.Write((byte)tribe);
		SaveManager.Write(animalId);
		SaveManager.Write((ushort)nowArea);
		SaveManager.Write((ushort)actionData.TargetArea);
		SaveManager.Write(timer);
		SaveManager.Write(isHide);
		SaveManager.Write(isStockSave);
		// Counts are narrowed to byte and ushort, matching the widths the loading constructor
		// reads.
		SaveManager.Write((byte)param.Length);
		foreach (Param p in param) {
			p.Save5792();
		}
		int count = (friends == null) ? 0 : friends.Count;
		SaveManager.Write((ushort)count);
		for (int i = 0; i < count; i++) {
			friends[i].Save5792();
		}
		// Extra data goes right after the common block, where the loading constructor calls
		// load5792Extra; the return value reports the body save.
		save5792Extra();
		return save5792Body();
	}

	/// <summary>派生クラスの追加分（共通部のすぐ後に読み書きする）</summary>
	protected virtual void save5792Extra() { }
	protected virtual void load5792Extra() { }

	/// <summary>派生クラスの本体の保存</summary>
	protected virtual bool save5792Body()
	{
		return true;
	}

	/// <summary>Save5792 で保存した生き物を読む</summary>
	public static AnimalData Load5792()
	{
		TribeCode code = (TribeCode)SaveManager.ReadByte();
		// Humans load through HumanData's own reader; stewards and every other tribe go through
		// the loading constructor of their class.
		if (code == TribeCode.Human) {
			return HumanData.Load5792();
		}
		if (code == TribeCode.Steward) {
			return new StewardData(code);
		}
		return new MonsterData(code);
	}

	// 文字列と日付の保存（SaveManager の基本型だけで書く）
	internal static void WriteDate(GameDate date)
	{
		// A presence flag precedes the date's int value so that null round-trips.
		SaveManager.Write(date != null);
		if (date != null) {
			SaveManager.Write(date.Value);
		}
	}

	internal static GameDate ReadDate()
	{
		return SaveManager.ReadBool() ? new GameDate(SaveManager.ReadInt()) : null;
	}

	internal static void WriteIds(List<uint> ids)
	{
		// Null is written as count -1, so ReadIds returns null for it and an empty list for 0.
		int count = (ids == null) ? -1 : ids.Count;
		SaveManager.Write(count);
		for (int i = 0; i < count; i++) {
			SaveManager.Write(ids[i]);
		}
	}

	internal static List<uint> ReadIds()
	{
		int count = SaveManager.ReadInt();
		if (count < 0) {
			return null;
		}
		List<uint> ids = new List<uint>(count);
		for (int i = 0; i < count; i++) {
			ids.Add(SaveManager.ReadUInt());
		}
		return ids;
	}

	//========================================================================================
	// 種別
	//========================================================================================

	public uint AnimalId { get { return animalId; } }

	public TribeCode Tribe
	{
		get { return tribe; }
		set { tribe = value; }
	}

	public HumanData GetHuman { get { return this as HumanData; } }
	public MonsterData GetMonster { get { return this as MonsterData; } }
	public StewardData GetSteward { get { return this as StewardData; } }

	public bool IsHuman { get { return this is HumanData; } }
	public bool IsMonster { get { return this is MonsterData; } }
	public bool IsSteward { get { return this is StewardData; } }
	public bool IsMofu { get { return tribe == TribeCode.Mofu; } }

	/// <summary>
	/// ID 0 is never the player.
	/// </summary>
	public bool IsPlayer { get { return animalId != 0 && animalId == WorldData.SaveData.PlayerId; } }

	public bool IsHide
	{
		get { return isHide; }
		set {
			// Only a real change marks the data for saving.
			if (isHide != value) {
				isHide = value;
				changeFlag = true;
			}
		}
	}

	public bool IsStockSave
	{
		get { return isStockSave; }
		set { isStockSave = value; }
	}

	public bool IsEvent
	{
		get { return isEvent; }
		set { isEvent = value; }
	}

	public bool IsEnemyPvP
	{
		get { return isEnemyPvP; }
		set { isEnemyPvP = value; }
	}

	public SkillData SpSkill
	{
		// For the player the skill is the equipped skill in the SpSkill slot for the weapon's
		// attribute; the setter only changes the stored value used for everyone else.
		get { return IsPlayer ? User.EquippedSkill(GetHuman.WeaponAttribute).Find(f => f.Slot == SkillSlot.SpSkill) : spSkill; }
		set { spSkill = value; }
	}

	/// <summary>ダンジョンにいるか</summary>
	public bool IsDungeon { get { return AreaData.IsDungeon(nowArea); } }

	/// <summary>ダンジョンにいるので簡易セーブに含める</summary>
	public bool IsNeedSaveDungeon { get { return IsDungeon && IsLiving; } }

	//========================================================================================
	// 表示
	//========================================================================================

	public AnimalView ViewObject
	{
		get { return viewObject; }
		set { viewObject = value; }
	}

	public bool IsView { get { return viewObject != null; } }

	/// <summary>今のエリアで動いているか（WorldData のアクティブリスト）</summary>
	public bool IsActive
	{
		get { return isActive; }
		set { isActive = value; }
	}

	//========================================================================================
	// 場所と行動
	//========================================================================================

	public AreaName NowArea { get { return nowArea; } }

	public AreaName GoalArea { get { return actionData.TargetArea; } }

	public void ChangeCurrentArea(AreaName area, bool save)
	{
		nowArea = area;
		// Only a move made with save raises the shared change flag.
		if (save) {
			changeFlag = true;
		}
	}

	/// <summary>最後に行動してから経った刻数</summary>
	public int StoppedTime(GameDate date)
	{
		// Ticks since the timer was last set, which happens at birth and on arriving at a goal.
		return date.Value - timer;
	}

	public void UpdateTimer(GameDate date)
	{
		timer = date.Value;
	}

	/// <summary>
	/// NPCの行動を一歩進める（一刻に一つ隣のエリアへ）。stopped の時は目的地に直接着く。
	/// 目的地に着いている住人は次の行き先を決める。動いたか行き先が決まったら true
	/// </summary>
	public bool UpdateActionNPC(bool stopped)
	{
		AreaName goal = GoalArea;
		// A missing goal, an arrival or nighttime lets the animal pick a new goal; if one is
		// chosen, this call returns without moving.
		if ((goal.IsUnknown() || nowArea.IsEqual(goal) || WorldData.SaveData.Today.IsNight) && choiceNextArea()) {
			return true;
		}
		if (goal.IsUnknown() || nowArea.IsEqual(goal)) {
			return false;
		}
		// Unless stopped, at least one tick must have passed since the timer was last set.
		if (!stopped && StoppedTime(WorldData.SaveData.Today) < 1) {
			return false;
		}
		// stopped jumps straight to the goal; otherwise the animal takes one step along the path
		// from nextArea.
		ChangeCurrentArea(stopped ? goal : nextArea(nowArea, goal), true);
		HumanData man = GetHuman;
		if (nowArea.IsEqual(goal)) {
			// 着いた時から休む。散歩の行き先に着いた住人は探索ポイントを得る
			UpdateTimer(WorldData.SaveData.Today);
			// Non-player humans arriving anywhere but home gain 10 explore points in a dungeon and
			// 1 elsewhere.
			if (man != null && !man.IsPlayer && !man.TestHome(goal)) {
				man.AddExplorePoint(AreaData.IsDungeon(goal) ? 10 : 1);
			}
		}
		return true;
	}

	/// <summary>
	/// 住人の次の行き先: 夜は（前の日の催しも終わって）家にいるか寝床へ帰り、昼は着いてから二刻
	/// 休んで混んでいない場所へ歩く（戦う人は時々ダンジョンへ）。プレイヤー、催しの客、赤ちゃんは
	/// 決めない。行き先が変わったら true
	/// </summary>
	private bool choiceNextArea()
	{
		HumanData man = GetHuman;
		GameDate today = WorldData.SaveData.Today;
		if (man == null) {
			return false;
		}
		// Nightfall ends any event, so event guests go back to choosing goals at night.
		if (today.IsNight) {
			isEvent = false;
		}
		if (man.IsPlayer || isEvent || man.IsBaby || man.IsFetus) {
			return false;
		}
		AreaName next = AreaName.unknown;
		if (today.IsNight) {
			// At night an animal already home stays put; otherwise it heads to its bed area.
			next = man.IsArrivedHome ? nowArea : man.BedArea;
		} else if (StoppedTime(today) >= 2) {
			// During the day a goal is chosen only after two ticks of rest; fighters and gunners
			// head for a dungeon when RangeRandom(0, 3) returns 0, and everyone else draws from
			// the free areas.
			if ((man.IsFighter || man.IsGunner) && UnityUtility.RangeRandom(0, 3) == 0) {
				next = AreaData.ChoiceRandomDungeon(man);
			} else {
				next = AreaData.LotteryRandomArea(AreaData.FreeRandomAreas(man));
			}
		}
		// Returns false when nothing was chosen or the goal is unchanged, leaving actionData
		// untouched.
		if (next.IsUnknown() || next.IsEqual(GoalArea)) {
			return false;
		}
		actionData.Action = ActionData.ActionCode.FreeRandom;
		actionData.TargetArea = next;
		return true;
	}

	// 目的地までの隣のエリア（繋がっていなければ目的地）
	private static AreaName nextArea(AreaName from, AreaName goal)
	{
		// back maps each reached area to the area it was reached from; the start maps to itself.
		Dictionary<AreaName, AreaName> back = new Dictionary<AreaName, AreaName>();
		Queue<AreaName> queue = new Queue<AreaName>();
		back[from] = from;
		queue.Enqueue(from);
		while (queue.Count > 0) {
			AreaName area = queue.Dequeue();
			AreaName[] adjoin = LinkAreaData.GetAdjoin(area);
			if (adjoin == null) {
				continue;
			}
			foreach (AreaName next in adjoin) {
				if (back.ContainsKey(next)) {
					continue;
				}
				back[next] = area;
				if (next == goal) {
					AreaName step = next;
					// Walks back from the goal until the predecessor is the start, giving the
					// first step. Example: A–B–C with goal C gives back[C]=B and back[B]=A, so B
					// is returned; a goal next to the start is returned directly.
					while (back[step] != from) {
						step = back[step];
					}
					return step;
				}
				queue.Enqueue(next);
			}
		}
		// With no path the goal itself is returned, so the caller moves straight there.
		return goal;
	}

	public virtual float TalkMoveTimeoutTime { get { return 10.0f; } }

	//========================================================================================
	// 能力値
	//========================================================================================

	public static string GetParamText(ParamCode code)
	{
		return code.ToString();
	}

	public Param GetParam(ParamCode code)
	{
		// Indexes by the code's int value, which matches paramCodes order.
		return param[(int)code];
	}

	public void AddParamExp(ParamCode code, int exp)
	{
		GetParam(code).AddExp(exp);
		// The change flag is raised even when AddExp ignored the gain.
		changeFlag = true;
	}

	public int AgilityNow { get { return GetParam(ParamCode.Agility).Now; } }
	public int StrengthNow { get { return GetParam(ParamCode.Strength).Now; } }
	public int SpiritNow { get { return GetParam(ParamCode.Spirit).Now; } }

	//========================================================================================
	// 友達
	//========================================================================================

	protected virtual int limitFriendCount { get { return 0; } }

	public FriendInfo[] ListFriends
	{
		// Returns a copy, so changing the array leaves the list alone; null when the animal has no
		// friend list.
		get { return (friends == null) ? null : friends.ToArray(); }
	}

	public int FindFriendIndex(uint who)
	{
		// -1 when there is no list or no friend with that ID.
		return (friends == null) ? -1 : friends.FindIndex(f => f.Who == who);
	}

	//========================================================================================
	// 人間が上書きするもの
	//========================================================================================

	public virtual bool IsLiving { get { return true; } }
	public virtual bool IsRunning { get { return false; } }
	public virtual ProfileData.SexCode Sex { get { return ProfileData.SexCode.Unknown; } }
	public virtual bool IsFemale { get { return false; } }
	public virtual bool IsMale { get { return false; } }
	public virtual AppearanceData Appearance { get { return null; } }
	public virtual AccessoryData Accessory { get { return null; } }
	public virtual void RemoveAccessory(AccessoryType type) { }
	public virtual bool IsShowAccessory(AccessoryType type) { return false; }
	public virtual bool SetCostume(uint itemId) { return false; }
	public virtual uint CurrentCostumeItemId { get { return 0; } }
	public virtual uint ViewCostumeId { get { return 0; } }
	/// <summary>
	/// The tribe name is the default base name, which ModelName and TextureName reuse.
	/// </summary>
	public virtual string BaseName { get { return tribe.ToString(); } }
	public virtual string ModelName { get { return BaseName; } }
	public virtual string TextureName { get { return BaseName; } }
	public virtual ScaleSize GetScaleSize { get { return ScaleSize.S; } }
	public virtual bool TestItemFlag(MasterItem what) { return true; }
	public virtual AreaName HomeArea { get { return AreaName.unknown; } }
	/// <summary>
	/// Bed defaults to home, which the base class reports as unknown.
	/// </summary>
	public virtual AreaName BedArea { get { return HomeArea; } }
	public virtual string Name { get { return tribe.ToString(); } }
	public virtual string FullName { get { return Name; } }
	public virtual string PlateName { get { return Name; } }
	public virtual bool IsCanEngagement { get { return false; } }
	public virtual bool IsCanLover { get { return false; } }
}
