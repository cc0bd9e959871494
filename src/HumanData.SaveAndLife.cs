/*
 * Covers HumanData's own save records, movement goals, daily life and death, body state, weapons,
 * skills and friendships. save5792Body writes the main fields in a fixed order with a bool before
 * each optional section, while save5792Extra and load5792Extra pair up on a second block. PassKoku
 * is the clock entry point. Each koku it may raise the friendship of people sharing an area
 * through stepFriends and setFriendRank; on a new day, nextDay ages everyone and handles dying,
 * births, settlers and the king's heir. Changes raise changeFlag, and for the player, weapons and
 * skills are mirrored into User and saved there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 人物データ：称号・所属・フラグの定義、友達、武器とスキル、体調、セーブ
/// </summary>
public partial class HumanData : AnimalData
{
	/// <summary>所属</summary>
	public enum Group
	{
		Unknown,
		People,
		Farmer,
		Knight,
		Striker,
		Gunner,
		Temple,
		Royal,
		Traveler,
		School,
	}

	/// <summary>称号（ビットフラグ、0x4000 は使わない）</summary>
	[Flags]
	public enum Titles
	{
		NoType			= 0,
		DragonSlayer	= 1 << 0,
		Hero			= 1 << 1,
		EnaChild		= 1 << 2,
		MasterSword		= 1 << 3,
		MasterAxe		= 1 << 4,
		MasterGun		= 1 << 5,
		Leaders			= 1 << 6,
		SwordMan		= 1 << 7,
		Warrior			= 1 << 8,
		Gunner			= 1 << 9,
		NextSword		= 1 << 10,
		NextGunner		= 1 << 11,
		MasterFarmer	= 1 << 12,
		BestWorker		= 1 << 13,
		MVP				= 1 << 15,
		Worker			= 1 << 16,
		MasterBishop	= 1 << 17,
		Bishop			= 1 << 18,
		TopStudent		= 1 << 19,
		FishMaster		= 1 << 20,
	}

	/// <summary>状態フラグ（ビットフラグ）</summary>
	[Flags]
	public enum humanFlags
	{
		Pregnant	= 1 << 0,
		HaveBaby	= 1 << 1,
		Dangerously	= 1 << 2,
		Migrant		= 1 << 3,
		HugBaby		= 1 << 4,
		Ending		= 1 << 5,
		WantMarry	= 1 << 6,
		NewPeople	= 1 << 7,
		EndVoteM	= 1 << 8,
		EndVoteF	= 1 << 9,
		DateLeader	= 1 << 10,
		DateChaser	= 1 << 11,
	}

	/// <summary>
	/// Fatigue is kept between 0 and LimitFatigue, and happy between -LimitHappy and LimitHappy, by
	/// the bounds passed to UnityUtility.Range in AddFatigue and the Happy setter.
	/// </summary>
	public const int LimitFatigue = 100;
	public const int LimitHappy = 100;

	private int fatigue = 0;
	private int happy = 0;
	/// <summary>
	/// Counts perfume uses and stops at 255 so the byte does not wrap.
	/// </summary>
	private byte perfume = 0;
	private List<WeaponData> weapons = new List<WeaponData>();
	private WeaponData equipWeapon = WeaponData.None;
	private Dictionary<uint, int> skills = new Dictionary<uint, int>();
	/// <summary>
	/// Holds equipped skill ids indexed by SkillSlot value; 0 marks an empty slot, and null means
	/// nothing has been slotted yet.
	/// </summary>
	private uint[] equipSkills = null;

	/// <summary>
	/// Not part of any save record here.
	/// </summary>
	[NonSerialized]
	private bool isManual = false;
	[NonSerialized]
	public int changeBagChecker = 0;

	//========================================================================================
	// セーブ / ロード
	//========================================================================================

	public static new HumanData Load5792()
	{
		// Reads nothing itself; whatever is loaded comes from the parameterless constructor.
		return new HumanData();
	}

	protected override void save5792Extra()
	{
		// The record is fatigue, happy, perfume, a weapon count with each weapon's id, exp and
		// equip flag, the equipped weapon id, a skill count with id/exp pairs, then the
		// equipped-skill array. load5792Extra reads exactly this order, so both must change
		// together.
		SaveManager.Write(fatigue);
		SaveManager.Write(happy);
		SaveManager.Write(perfume);
		SaveManager.Write(weapons.Count);
		foreach (WeaponData w in weapons) {
			SaveManager.Write(w.WeaponId);
			SaveManager.Write(w.Exp);
			SaveManager.Write(w.EquipFlag);
		}
		SaveManager.Write(equipWeapon.WeaponId);
		SaveManager.Write(skills.Count);
		foreach (KeyValuePair<uint, int> s in skills) {
			SaveManager.Write(s.Key);
			SaveManager.Write(s.Value);
		}
		SaveManager.Write(equipSkills);
	}

	protected override void load5792Extra()
	{
		fatigue = SaveManager.ReadInt();
		happy = SaveManager.ReadInt();
		perfume = SaveManager.ReadByte();
		// Lists are rebuilt, so nothing held before the load survives.
		weapons = new List<WeaponData>();
		int count = SaveManager.ReadInt();
		for (int i = 0; i < count; i++) {
			uint id = SaveManager.ReadUInt();
			int exp = SaveManager.ReadInt();
			weapons.Add(new WeaponData(id, exp, SaveManager.ReadByte()));
		}
		uint equip = SaveManager.ReadUInt();
		// The equipped weapon is matched by id against the weapons just read.
		equipWeapon = weapons.Find(w => w.WeaponId == equip);
		skills = new Dictionary<uint, int>();
		count = SaveManager.ReadInt();
		for (int i = 0; i < count; i++) {
			uint id = SaveManager.ReadUInt();
			skills[id] = SaveManager.ReadInt();
		}
		equipSkills = SaveManager.ReadArrayUInt();
	}

	private static void writeSub(bool exist)
	{
		// Writes a presence flag: the reader expects this bool, then the section only when it is
		// true.
		SaveManager.Write(exist);
	}

	/// <summary>ロード用コンストラクタ HumanData() と同じ順で書く</summary>
	protected override bool save5792Body()
	{
		SaveManager.Write(sum);
		SaveManager.Write(phFlags);
		SaveManager.Write(life);
		SaveManager.Write(peopleDays);
		SaveManager.Write(afterDateMan);
		SaveManager.Write(countLover);
		SaveManager.Write(brokenHeart);
		SaveManager.Write(money);
		SaveManager.Write(hcg);
		SaveManager.Write(companyRank);
		SaveManager.Write(flgT);
		SaveManager.Write(dateMode);
		SaveManager.Write(mySmell);
		SaveManager.Write(wantDungeon);
		SaveManager.Write(leftMotyuDays);
		SaveManager.Write(wrapSlotNo);
		SaveManager.Write(bagItems);
		SaveManager.Write(equipItem);
		SaveManager.Write(dungeonMember);

		writeSub(tomorrowDate != null);
		if (tomorrowDate != null) { tomorrowDate.Save5792(); }
		writeSub(todayDate != null);
		if (todayDate != null) { todayDate.Save5792(); }

		writeSub(questData != null);
		if (questData != null) { questData.Save5792(); }

		SaveManager.Write(deadPlayer);

		// Job, explore and school points come first, then the local and total match records, each
		// with its own presence flag; the array order is part of the record.
		EarnedPoints[] points = { jobPoint, explorePoint, schoolPoint };
		foreach (EarnedPoints p in points) {
			writeSub(p != null);
			if (p != null) { p.Save5792(); }
		}
		WinLossRecord[] records = { matchPointLocal, matchPointTotal };
		foreach (WinLossRecord r in records) {
			writeSub(r != null);
			if (r != null) { r.Save5792(); }
		}

		// These five are written with no presence flag, unlike the sections above.
		talentsData.Save5792();
		personality.Save5792();
		jobTitle.Save5792();
		accessoryData.Save5792();
		costumeData.Save5792();
		SaveManager.Write(endLicenceCostume);

		// The result of this last write becomes the method's result.
		return SaveManager.Write(dungeonLeader);
	}

	/// <summary>簡易セーブを無効にする</summary>
	public void setDisableSimleSavePC()
	{
		WorldData.SetDisableSimleSavePC();
	}

	//========================================================================================
	// 行動
	//========================================================================================

	public bool IsManual
	{
		get { return isManual; }
		set { isManual = value; }
	}

	public void ResetAction()
	{
		// A fresh ActionData aimed at the current area clears any earlier goal or talk target.
		actionData = new ActionData();
		actionData.TargetArea = NowArea;
	}

	public void setActionData(ActionData.ActionCode code, HumanData you, AreaName target)
	{
		actionData.Action = code;
		actionData.TalkTarget = you;
		actionData.TargetArea = target;
	}

	/// <summary>相手のところまで自動で歩く</summary>
	public bool StartAutoMove(AnimalData you)
	{
		// Refuses a missing or dead target, or one in an unknown area. On success it clears
		// isManual, so automatic movement takes over toward the target's current area.
		if (you == null || !you.IsLiving || you.NowArea.IsUnknown()) {
			return false;
		}
		actionData.Action = ActionData.ActionCode.FreeRandom;
		actionData.TalkTarget = you;
		actionData.TargetArea = you.NowArea;
		isManual = false;
		return true;
	}

	/// <summary>その場所へ自動で移動する</summary>
	public bool StartAutoMove(AreaName area)
	{
		// Refuses an unknown area or the one already occupied; unlike the other overload, it
		// leaves TalkTarget as it was.
		if (area.IsUnknown() || area.IsEqual(NowArea)) {
			return false;
		}
		actionData.Action = ActionData.ActionCode.FreeRandom;
		actionData.TargetArea = area;
		isManual = false;
		return true;
	}

	public void CleanAutoHello()
	{
		actionData.TalkTarget = null;
	}

	/// <summary>イベントの場所へ移す</summary>
	public void EventWarp(AreaName area)
	{
		IsEvent = true;
		ChangeCurrentArea(area, true);
		// The action's target is set to the same area, so the goal matches where the person now
		// stands.
		actionData.TargetArea = area;
	}

	/// <summary>家族ごと新しい家に移る</summary>
	public void ChangeNewHouse(AreaName area, bool isPlayerHouse, bool isMove)
	{
		FamilyData family = Familys;
		// Without a family there is no home to change, so nothing happens.
		if (family == null) {
			return;
		}
		AreaName old = family.HomeArea;
		family.HomeArea = area;
		// 移った家は空き家でなくなり、誰もいなくなった元の家は空き家になる
		WorldData.areaFreeHouseNormal.Remove(area);
		WorldData.PushFreeHouse(old, this);
		WorldData.changeFreeHouse = true;
		changeFlag = true;
		setDisableSimleSavePC();
		// The person is moved only when isMove is set and they stand in the old home; anyone
		// elsewhere stays put.
		if (isMove && NowArea.IsEqual(old)) {
			ChangeCurrentArea(area, true);
		}
	}

	public void AddEffectToTop(string name)
	{
		if (IsView) {
			Effect effect = Effect.Create(name, 10);
			if (effect != null) {
				// The effect is parented to CenterTarget when the view has one, otherwise to the
				// view's root, and placed at its position. Nothing happens with no view, or when
				// Create returns null.
				Transform top = (ViewObject.CenterTarget != null) ? ViewObject.CenterTarget : ViewObject.transform;
				effect.transform.parent = top;
				effect.transform.position = top.position;
			}
		}
	}

	//========================================================================================
	// 誕生と寿命
	//========================================================================================

	public void DecLifeYear(int year)
	{
		// Years are turned into days first: 2 years takes 60 days off Life.
		Life = Life - GameDate.YearToDay(year);
	}

	/// <summary>初代（親のいない入植者）か</summary>
	public bool IsFirstGeneration
	{
		get {
			List<uint> parents = Profile.Parents;
			// True when there is no parent list or every parent id is 0, e.g. [0, 0].
			return parents == null || parents.FindIndex(p => p != 0) < 0;
		}
	}

	/// <summary>今日生まれる子供（お腹の子）</summary>
	public List<HumanData> GetTodayBabys(bool today)
	{
		List<uint> children = Profile.Children;
		List<HumanData> list = new List<HumanData>();
		if (children == null) {
			return list;
		}
		int now = WorldData.SaveData.Today.Value;
		foreach (uint id in children) {
			HumanData child = WorldData.FindHuman(id);
			// Unborn children are those still hidden but living. With today false all of them are
			// returned; with today true, only those whose BirthDay value is at or before the
			// current Value.
			if (child != null && child.IsHide && child.IsLiving) {
				if (!today || child.BirthDay.Value <= now) {
					list.Add(child);
				}
			}
		}
		return list;
	}

	/// <summary>入学：今の学校のポイントを付け始める (生まれた子は持っていない)</summary>
	public void ResetSchoolPoint()
	{
		changeFlag = true;
		schoolPoint = new EarnedPoints();
	}

	/// <summary>お腹の子が生まれる</summary>
	public void ChangeToBaby()
	{
		changeFlag = true;
		// Makes the child visible as one of the People, adds it to the company lists, places it at
		// home and clears its action.
		IsHide = false;
		Company = Group.People;
		WorldData.Companys.AddListHuman(this);
		ChangeCurrentArea(HomeArea, true);
		ResetAction();
		List<uint> parents = Profile.Parents;
		if (parents != null) {
			foreach (uint id in parents) {
				HumanData parent = WorldData.FindHuman(id);
				// Each female parent stops being pregnant and loses the have-baby mark.
				if (parent != null && parent.IsFemale) {
					parent.clrHumanFlags(humanFlags.Pregnant);
					parent.ClrHaveBaby();
				}
			}
		}
		setDisableSimleSavePC();
	}

	public bool IsDeadPC
	{
		get {
			HumanData pc = WorldData.PlayerData;
			// True when the player's deadPlayer record names this person.
			return pc != null && pc.deadPlayer != null && pc.deadPlayer.Who == ManId;
		}
	}

	/// <summary>亡くなったプレイヤーの葬式（エンディング）が済んだ：後継ぎはもう魂の目で見ない</summary>
	public void ClearDeadPlayer()
	{
		changeFlag = true;
		deadPlayer = null;
	}

	/// <summary>
	/// 刻が進んだ：同じ場所で過ごす人どうしが親しくなり、日が変わったならその日の生き死にが進む
	/// </summary>
	public static void PassKoku(bool isNewDay)
	{
		List<HumanData> humans = WorldData.GetHumans();
		for (int i = 0; i < humans.Count; i++) {
			// Each pair is checked once, since j starts after i. Pairs sharing an area get a 1 in
			// KokuPerDay chance, that is 1 in 16, per koku; three people in one place make three
			// pairs.
			for (int j = i + 1; j < humans.Count; j++) {
				if (humans[i].NowArea.IsEqual(humans[j].NowArea) && UnityEngine.Random.Range(0, GameDate.KokuPerDay) == 0) {
					stepFriends(humans[i], humans[j]);
				}
			}
		}
		// Daily steps run after the friendship pass of the same koku.
		if (isNewDay) {
			nextDay();
		}
	}

	/// <summary>
	/// 日が変わった：昨日危篤だった人が亡くなっていれば今日が葬式（まだなら危篤のまま）、誕生の印は一日で消える。
	/// 寿命が一日縮み、尽きた人が危篤（明日の死者）になる。臨月の母が産み、夫婦に子が授かり、人手の足りない国の空き家に
	/// 入植者が来て、王の世継ぎが王族から選ばれる（王の子が育てば伴侶に代わって世継ぎになる）
	/// </summary>
	private static void nextDay()
	{
		SaveInfo save = WorldData.SaveData;
		GameDate today = save.Today;
		ManID dead = save.TomorrowDead;
		// Yesterday's dying person becomes today's dead only once they are no longer living.
		// Otherwise TomorrowDead is kept and they stay critical.
		save.TodayDead = (dead != null && !dead.Data.IsLiving) ? dead : null;
		if (save.TodayDead != null) {
			save.TomorrowDead = null;
		}
		save.TodayBorn = null;
		ResetDailyPregnancy();
		WorldData.WeddingSchedules.RemovePast();

		List<HumanData> mothers = new List<HumanData>();
		foreach (HumanData man in WorldData.GetHumans()) {
			man.Life = man.Life - 1;
			// Only one person at a time can be marked as dying. Others whose Life has reached 0
			// are picked up on a later day, once TomorrowDead is free.
			if (man.Life <= 0 && save.TomorrowDead == null) {
				man.SetCriticalCondition();
				save.TomorrowDead = new ManID(man);
			}
			// A pregnant person with a hidden child whose BirthDay is today or earlier (DiffDay at
			// most 0) gets the have-baby mark, tested while TodayBorn, cleared above, is still
			// null.
			if (man.IsPregnancy && save.TodayBorn == null && man.GetTodayBabys(false).Exists(c => GameDate.DiffDay(today, c.BirthDay) <= 0)) {
				man.SetHaveBaby();
			}
			if (man.IsFemale && man.IsMarriaged && man.IsEnablePregnancy) {
				mothers.Add(man);
			}
		}
		// On average one day in ten, a random mother who is female, married and able to conceive
		// gets a new child. The child's sex is random, its name comes from the current animal
		// count, and it is dated today.
		if (mothers.Count > 0 && UnityEngine.Random.Range(0, 10) == 0) {
			HumanData mama = mothers[UnityEngine.Random.Range(0, mothers.Count)];
			ProfileData.SexCode sex = UnityEngine.Random.Range(0, 2) == 0 ? ProfileData.SexCode.Male : ProfileData.SexCode.Female;
			WorldData.ListAnimals.Add(new HumanData(mama, GameSystem.ResidentName(WorldData.ListAnimals.Count, sex), today, sex, false));
		}
		// A settler comes only when a normal free house exists and TestTravelPeople allows it.
		if (WorldData.CountFreeHouseNormal > 0 && WorldData.Companys.TestTravelPeople()) {
			GameSystem.Instance.AddSettler(WorldData.FreeHouse);
		}
		KingData king = save.KingData;
		HumanData heir = (king.Data == null) ? null : king.Data.scanHeir();
		// SuccessorId is written only when the chosen heir differs; with no king data or no
		// candidate, it is left as is.
		if (heir != null && heir.ManId != king.SuccessorId) {
			king.SuccessorId = heir.ManId;
		}
	}

	/// <summary>王の世継ぎ：殿下と呼ばれる王族のうち王の子（年長から）、次に王の伴侶でない人、最後に王の伴侶</summary>
	private HumanData scanHeir()
	{
		// Candidates are royal highnesses who are neither the king nor babies, sorted by BirthDay
		// so the earliest born comes first.
		List<HumanData> list = WorldData.GetHumans().FindAll(h => !h.IsKing && !h.IsBaby && h.IsRoyal && h.isHighness);
		list.Sort((x, y) => x.BirthDay.Value - y.BirthDay.Value);
		// IsParent(this) picks people whose parents include the king. For example, the king's
		// spouse born earlier loses to a younger child of the king.
		return list.Find(h => h.IsParent(this)) ?? list.Find(h => !h.IsKingHusband) ?? (list.Count > 0 ? list[0] : null);
	}

	/// <summary>永続効果（状態の表示）を更新する</summary>
	public void updatePermanencyEffect()
	{
		if (IsView) {
			ViewObject.ReloadModel();
		}
	}

	//========================================================================================
	// 体調・幸福・におい
	//========================================================================================

	public int Fatigue { get { return fatigue; } }

	public void AddFatigue(int value)
	{
		int old = fatigue;
		// changeFlag is raised only when the stored value actually moves.
		fatigue = UnityUtility.Range(0, LimitFatigue, fatigue + value);
		if (old != fatigue) {
			changeFlag = true;
		}
	}

	/// <summary>
	/// An integer test for fatigue of at least 80 out of 100.
	/// </summary>
	public bool IsFatigue80Per { get { return fatigue * 100 >= LimitFatigue * 80; } }

	/// <summary>まだ立っていられる（疲れ切っていない）</summary>
	public bool IsStanding { get { return fatigue < LimitFatigue; } }

	public int Happy
	{
		get { return happy; }
		set {
			// Unlike AddFatigue, the setter raises changeFlag even when the value stays the same.
			happy = UnityUtility.Range(-LimitHappy, LimitHappy, value);
			changeFlag = true;
		}
	}

	public void AddHappy(HappyData.Type type)
	{
		// BrokenHeart subtracts 10 before the setter's bounds apply.
		Happy = happy + HappyData.Value(type);
	}

	public void IncPerfume()
	{
		if (perfume < 0xff) {
			perfume++;
		}
		// Using perfume also resets mySmell to 0, clearing any bad smell.
		mySmell = 0;
		changeFlag = true;
	}

	public void ResetSmell()
	{
		mySmell = 0;
		changeFlag = true;
	}

	public void SetBadSmell()
	{
		mySmell = 1;
		changeFlag = true;
	}

	public bool IsStinking { get { return mySmell != 0; } }

	//========================================================================================
	// 食べる・染める
	//========================================================================================

	public bool EatItem(MasterItem what)
	{
		if (what == null) {
			return false;
		}
		// The item's EffectValue is taken off fatigue; a null item changes nothing and returns
		// false.
		AddFatigue(-what.EffectValue);
		return true;
	}

	public int getDyeColor(MasterItem what)
	{
		return what.EffectValue;
	}

	//========================================================================================
	// 所属
	//========================================================================================

	public bool IsFighter { get { return IsKnight || IsStriker; } }
	/// <summary>
	/// The Old checks need both the membership and one of the two listed job titles.
	/// </summary>
	public bool IsKnightOld { get { return IsKnight && (IsHandTitle(global::JobTitle.Index.KnightCaptain) || IsHandTitle(global::JobTitle.Index.KnightHeavy)); } }
	public bool IsStrikerOld { get { return IsStriker && (IsHandTitle(global::JobTitle.Index.StrikerCaptain) || IsHandTitle(global::JobTitle.Index.StrikerLeader)); } }
	public bool IsGunnerOld { get { return IsGunner && (IsHandTitle(global::JobTitle.Index.GunnerMaster) || IsHandTitle(global::JobTitle.Index.GunnerLeader)); } }
	public bool IsCanDungeon { get { return IsAdult && IsLiving; } }

	public bool IsCostumeLicence(Group[] teams)
	{
		Group licence = getCostumeLicence;
		// True when the costume licence group appears in teams.
		return Array.IndexOf(teams, licence) >= 0;
	}

	public void CompleteAchievement(AchievementData.Kind kind)
	{
		// Achievements are recorded only for the player, and not while initial world data is being
		// built.
		if (IsPlayer && !WorldData.IsMakingInitialData) {
			WorldData.Achievement.SetComplete(kind);
		}
	}

	//========================================================================================
	// アクセサリ
	//========================================================================================

	[NonSerialized]
	private bool isGaveGlass, isGaveShoulder, isGaveHead, isGaveHip, isGaveCostume;

	/// <summary>
	/// These flags are not part of any save record here.
	/// </summary>
	public bool IsGaveGlass { get { return isGaveGlass; } set { isGaveGlass = value; } }
	public bool IsGaveShoulder { get { return isGaveShoulder; } set { isGaveShoulder = value; } }
	public bool IsGaveHead { get { return isGaveHead; } set { isGaveHead = value; } }
	public bool IsGaveHip { get { return isGaveHip; } set { isGaveHip = value; } }
	public bool IsGaveCostume { get { return isGaveCostume; } set { isGaveCostume = value; } }

	public uint GetCurrentAccessory(AccessoryType type)
	{
		// 0 means no accessory; it is also returned when accessoryData is null.
		return (accessoryData == null) ? 0 : accessoryData.GetCurrentEquip(type);
	}

	public bool IsEquipGlass { get { return GetCurrentAccessory(AccessoryType.Glass) != 0; } }

	//========================================================================================
	// エンチャント
	//========================================================================================

	public EnchantData Enchant { get { return new EnchantData(equipItem); } }

	/// <summary>
	/// A new EnchantData is built from equipItem on every access.
	/// </summary>
	public bool IsEquipEnchant { get { return Enchant.IsExist; } }

	public float GetEnchantEffectValue(ItemType type)
	{
		return Enchant.GetEffectValue(type);
	}

	//========================================================================================
	// 武器とスキル
	//========================================================================================

	public WeaponData Weapon { get { return equipWeapon; } }
	public uint WeaponId { get { return equipWeapon.WeaponId; } }
	public WeaponAttribute WeaponAttribute { get { return equipWeapon.Attribute; } }

	public bool IsHaveWeapon(uint weaponId)
	{
		return weapons.FindIndex(w => w.WeaponId == weaponId) >= 0;
	}

	public bool AddWeapon(WeaponData weapon)
	{
		// Refuses a weapon that does not exist, or whose id is already owned.
		if (!weapon.IsExist || IsHaveWeapon(weapon.WeaponId)) {
			return false;
		}
		weapons.Add(weapon);
		// For the player, the weapon is also added to User.Weapon if missing, and User is saved at
		// once.
		if (IsPlayer && !User.Weapon.Exists(w => w.WeaponId == weapon.WeaponId)) {
			User.Weapon.Add(weapon);
			User.Save();
		}
		// The first weapon gained is equipped when nothing is.
		if (!equipWeapon.IsExist) {
			equipWeapon = weapon;
		}
		changeFlag = true;
		return true;
	}

	public bool AddWeapon(uint weaponId)
	{
		return AddWeapon(new WeaponData(weaponId));
	}

	public void AddWeapons(List<uint> list)
	{
		foreach (uint id in list) {
			AddWeapon(id);
		}
	}

	/// <summary>装備中の武器に経験値を足す（プレイヤーならユーザーの武器にも）</summary>
	public void AddWeaponExp(int exp)
	{
		int weaponIndex = weapons.FindIndex(w => w.WeaponId == equipWeapon.WeaponId);
		// Nothing happens when the equipped weapon is not in the list, e.g. WeaponData.None.
		if (weaponIndex < 0) {
			return;
		}
		equipWeapon.AddExp(exp);
		// The list entry is replaced with the updated equipped weapon, so both show the new exp.
		weapons[weaponIndex] = equipWeapon;
		int userIndex = IsPlayer ? User.Weapon.FindIndex(w => w.WeaponId == equipWeapon.WeaponId) : -1;
		if (userIndex >= 0) {
			// User's entry gets the new exp but keeps its own EquipFlag.
			User.Weapon[userIndex] = new WeaponData(equipWeapon.WeaponId, equipWeapon.Exp, User.Weapon[userIndex].EquipFlag);
			User.Save();
		}
		changeFlag = true;
	}

	public void RemoveWeaponAll()
	{
		// User.Weapon is not touched here.
		weapons.Clear();
		equipWeapon = WeaponData.None;
		changeFlag = true;
	}

	public bool IsHaveSkill(uint skillId)
	{
		return skills.ContainsKey(skillId);
	}

	public bool AddSkill(uint skillId, SkillSlot slot, int exp)
	{
		// Id 0 and skills already owned are refused.
		if (skillId == 0 || IsHaveSkill(skillId)) {
			return false;
		}
		skills[skillId] = exp;
		if (IsPlayer && !User.Skill.Exists(s => s.SkillId == skillId)) {
			User.Skill.Add(new SkillData(skillId, slot, exp));
			User.Save();
		}
		if (slot != SkillSlot.None) {
			// The slot array is grown to one entry per SkillSlot value, keeping the old ids,
			// before the id is stored at the slot's index.
			int max = Enum.GetValues(typeof(SkillSlot)).Length;
			if (equipSkills == null || equipSkills.Length < max) {
				uint[] list = new uint[max];
				if (equipSkills != null) {
					equipSkills.CopyTo(list, 0);
				}
				equipSkills = list;
			}
			equipSkills[(int)slot] = skillId;
		}
		changeFlag = true;
		return true;
	}

	public void AddSkills(List<uint> list)
	{
		foreach (uint id in list) {
			AddSkill(id, SkillSlot.None, 0);
		}
	}

	/// <summary>持っているスキルを空いている枠に装備する</summary>
	public bool AutoEquipSkills(WeaponAttribute attribute)
	{
		// The player's slots live in User.Skill; this branch changes only that list, not
		// equipSkills or changeFlag.
		if (IsPlayer) {
			// プレイヤーはユーザーのスキル: その属性の空いた枠へ強い順に
			List<SkillData> owned = User.Skill;
			List<SkillData> free = owned.FindAll(f => f.IsExist && f.WeaponAttribute == attribute && f.Slot == SkillSlot.None);
			free.Sort((a, b) => b.EffectValue - a.EffectValue);
			bool equipped = false;
			foreach (SkillData s in free) {
				// SP skills may only take SpSkill. Other skills take the first slot from Skill_1
				// to Skill_5 not already held by an existing skill of the same attribute.
				SkillSlot first = s.IsSpSkill ? SkillSlot.SpSkill : SkillSlot.Skill_1;
				SkillSlot last = s.IsSpSkill ? SkillSlot.SpSkill : SkillSlot.Skill_5;
				for (SkillSlot slot = first; slot <= last; slot++) {
					if (!owned.Exists(f => f.IsExist && f.WeaponAttribute == attribute && f.Slot == slot)) {
						// The unslotted entry is replaced by a slotted copy with the same exp.
						owned[owned.FindIndex(f => f.SkillId == s.SkillId && f.Slot == SkillSlot.None)] = new SkillData(s.SkillId, slot, s.Exp);
						equipped = true;
						break;
					}
				}
			}
			return equipped;
		}
		int max = Enum.GetValues(typeof(SkillSlot)).Length;
		uint[] list = new uint[max];
		if (equipSkills != null) {
			Array.Copy(equipSkills, list, Math.Min(max, equipSkills.Length));
		}
		bool changed = false;
		foreach (uint id in skills.Keys) {
			if (Array.IndexOf(list, id) >= 0) {
				continue;
			}
			// The search starts at index 1, so slot 0 is never filled here. For example, [0, 5, 0]
			// with skills 5 and 9 leaves 5 in place and puts 9 at index 2.
			int free = Array.IndexOf(list, 0u, 1);
			// Stops once every slot from index 1 up is taken.
			if (free < 0) {
				break;
			}
			list[free] = id;
			changed = true;
		}
		// The new array is kept only when something was placed.
		if (changed) {
			equipSkills = list;
			changeFlag = true;
		}
		return changed;
	}

	//========================================================================================
	// 友達・家族
	//========================================================================================

	private FriendInfo findFriend(HumanData you)
	{
		// Returns null for a missing person or no friend list; otherwise, the first entry with
		// that id.
		if (you == null || friends == null) {
			return null;
		}
		return friends.Find(f => f.Who == you.ManId);
	}

	/// <summary>相手の友達ランクが rank 以上</summary>
	public bool TestOverFriend(HumanData you, FriendRank rank)
	{
		FriendInfo info = findFriend(you);
		// Compares by enum value, so asking for BestFriend also accepts Lover, OldLover, Fiance
		// and Husband.
		return info != null && info.Rank >= rank;
	}

	/// <summary>
	/// These each match one rank exactly, unlike TestOverFriend.
	/// </summary>
	public bool IsFriend(HumanData you) { FriendInfo info = findFriend(you); return info != null && info.Rank == FriendRank.Friend; }
	public bool IsGoodFriend(HumanData you) { FriendInfo info = findFriend(you); return info != null && info.Rank == FriendRank.GoodFriend; }
	public bool IsBestFriend(HumanData you) { FriendInfo info = findFriend(you); return info != null && info.Rank == FriendRank.BestFriend; }
	public bool IsFiance(HumanData you) { FriendInfo info = findFriend(you); return info != null && info.IsFiance; }

	/// <summary>
	/// 同じ場所で過ごした二人が一段親しくなる：知人、友達、仲良し、親友。恋人になれる二人の親友は恋人に、
	/// 恋人どうしは婚約して翌日の結婚式が予定に入り（式を逃せば入れ直す）、式を挙げた二人は夫婦になる
	/// </summary>
	private static void stepFriends(HumanData a, HumanData b)
	{
		FriendInfo info = a.findFriend(b);
		// The rank is read from a's entry only; both entries are overwritten with the result at
		// the end.
		FriendRank rank = (info == null) ? FriendRank.Know : info.Rank;
		if (info == null) {
			// A new pair starts at Know unless either side's list is full.
			if (a.isFullFriends || b.isFullFriends) {
				return;
			}
		} else if (rank < FriendRank.BestFriend) {
			// Below BestFriend, each step adds one rank: DontLike to Know, Know to Friend, and so
			// on.
			rank++;
		} else if (rank == FriendRank.BestFriend && a.isCanCouple(b)) {
			rank = FriendRank.Lover;
		} else if ((rank == FriendRank.Lover && a.isCanCouple(b)) || (rank == FriendRank.Fiance && !a.IsHusband(b))) {
			rank = FriendRank.Fiance;
			if (!a.IsTodayWedding && !a.IsTomorrowWedding) {
				HumanData male = a.IsMale ? a : b;
				WorldData.WeddingSchedules.Add(male, male == a ? b : a, new GameDate(WorldData.SaveData.Today.AddDay(1)));
			}
		} else if (rank == FriendRank.Fiance) {
			rank = FriendRank.Husband;
		} else {
			// OldLover, Husband, and a BestFriend or Lover pair that cannot couple stay unchanged.
			return;
		}
		a.setFriendRank(b, rank);
		b.setFriendRank(a, rank);
	}

	/// <summary>you との間柄を rank にする（無ければ友達リストに載せる）。恋人から先の相手はリストの先頭に立つ</summary>
	private void setFriendRank(HumanData you, FriendRank rank)
	{
		FriendInfo info = findFriend(you);
		if (info == null) {
			if (friends == null) {
				friends = new List<FriendInfo>();
			}
			info = new FriendInfo(you.ManId, rank);
			friends.Add(info);
		}
		info.Rank = rank;
		// Lover and above, including OldLover, Fiance and Husband, move to the front, so the
		// latest such tie comes first.
		if (rank >= FriendRank.Lover) {
			friends.Remove(info);
			friends.Insert(0, info);
		}
		changeFlag = true;
	}

	/// <summary>
	/// Checked only in stepFriends, and only when the pair has no entry yet.
	/// </summary>
	private bool isFullFriends { get { return friends != null && friends.Count >= limitFriendCount; } }

	/// <summary>恋人・婚約者になれる二人か：独身の大人の男女で家族でなく、どちらにも他に生きている恋人や婚約者がいない</summary>
	private bool isCanCouple(HumanData you)
	{
		return IsCanEngagement && you.IsCanEngagement && IsMale != you.IsMale && !TestFamily(you) && !hasOtherLover(you) && !you.hasOtherLover(this);
	}

	private bool hasOtherLover(HumanData you)
	{
		// Only living partners ranked Lover or Fiance, other than you, count; OldLover does not.
		return friends.Exists(f => f.Who != you.ManId && (f.Rank == FriendRank.Lover || f.Rank == FriendRank.Fiance) && WorldData.FindLifeHuman(f.Who) != null);
	}

	public bool IsHusband(HumanData you)
	{
		// A one-way test on this person's HusbandID, which is why TestFamily checks both
		// directions.
		return you != null && Profile.HusbandID == you.ManId;
	}

	public HumanData GetFiance
	{
		get {
			if (friends != null) {
				// Takes the first Fiance entry; returns null when its animal cannot be found.
				FriendInfo info = friends.Find(f => f.IsFiance);
				if (info != null && info.Data != null) {
					return info.Data.GetHuman;
				}
			}
			return null;
		}
	}

	/// <summary>一番仲の良い相手へのランク</summary>
	public FriendRank LoveRank
	{
		get {
			FriendRank rank = FriendRank.DontLike;
			if (friends != null) {
				foreach (FriendInfo info in friends) {
					// Picks the highest rank by enum value, so Husband outranks all. Returns
					// DontLike when the list is empty or missing.
					if (info.Rank > rank) { rank = info.Rank; }
				}
			}
			return rank;
		}
	}

	public bool IsParent(HumanData you)
	{
		List<uint> parents = Profile.Parents;
		return you != null && parents != null && parents.Contains(you.ManId);
	}

	public bool TestFamily(HumanData you)
	{
		if (you == null) {
			return false;
		}
		// A FamilyId of 0 never matches, so only a shared non-zero family counts here.
		if (FamilyId != 0 && FamilyId == you.FamilyId) {
			return true;
		}
		return IsParent(you) || you.IsParent(this) || IsHusband(you) || you.IsHusband(this);
	}

	/// <summary>prince の孫か</summary>
	public bool isGrandsonRoyal5590(HumanData prince)
	{
		List<uint> parents = Profile.Parents;
		if (prince == null || parents == null) {
			return false;
		}
		foreach (uint id in parents) {
			ProfileData parent = WorldData.FindProfile(id);
			// True when any parent's own parents include prince.
			if (parent != null && parent.Parents != null && parent.Parents.Contains(prince.ManId)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>装備中のスキル（スロット付き）。戦闘の参加者を作るときに使う</summary>
	public List<SkillData> GetEquippedSkills()
	{
		List<SkillData> list = new List<SkillData>();
		if (equipSkills != null) {
			// The array index becomes the SkillSlot; empty 0 entries are skipped.
			for (int i = 0; i < equipSkills.Length; ++i) {
				uint id = equipSkills[i];
				if (id != 0) {
					int exp;
					// A slotted id absent from skills gets exp 0, because TryGetValue leaves the
					// default.
					skills.TryGetValue(id, out exp);
					list.Add(new SkillData(id, (SkillSlot)i, exp));
				}
			}
		}
		return list;
	}

	/// <summary> この人が受け持つキャラスロットの番号（0 は無し） </summary>
	public int WrapSlotNo { get { return wrapSlotNo; } }
}
