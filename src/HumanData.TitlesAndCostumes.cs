/*
 * Gathers a character's personality checks, company and rank, job title, titles, accessories,
 * time-limited costume licences, a luck roll and a combined bag view. Changes to saved state set
 * changeFlag. SetCostume writes costumeData and endLicenceCostume. getCostumeLicence reads them
 * back through isActiveCostumeLicence, and IsRemoveCostume then uses that result to block
 * SetCostume. TestOutLicence and recoverCostumeLicence expire or restart a licence against
 * WorldData.SaveData.Today. The bag view is built lazily into tmpBagItems and tmpBagItemArray, and
 * both are rebuilt only once those fields are null again.
 */
using System;
using System.Collections.Generic;

public partial class HumanData : AnimalData
{
	//========================================================================================
	//	プロパティ
	//========================================================================================

	// 常識人判定。0割合
	public bool IsGentle0 { get { return personality.GentleValue == 0 ? true : false; } }

	// 常識人判定　+側判定
	public bool IsGentlePos { get { return personality.GentleValue >= 2 ? true : false; } }

	// 常識人判定　-側判定
	public bool IsGentleNeg { get { return personality.GentleValue < 2 ? true : false; } }

	// 前向性判定の値
	public int PositiveValue { get { return personality.PositiveValue; } }

	// 前向性判定
	public bool IsPositive3 { get { return personality.IsPositive3; } }
	public bool IsPositive2 { get { return personality.IsPositive2; } }
	public bool IsPositive1 { get { return personality.IsPositive1; } }
	public bool IsPositive0 { get { return personality.IsPositive0; } }

	// 勤勉性判定の値
	public int DiligenceValue { get { return personality.DiligenceValue; } }

	// 勤勉性判定
	public bool IsDiligent3 { get { return personality.IsDiligent3; } }
	public bool IsDiligent2 { get { return personality.IsDiligent2; } }
	public bool IsDiligent1 { get { return personality.IsDiligent1; } }
	public bool IsDiligent0 { get { return personality.IsDiligent0; } }

	// 勤勉性判定　+側判定
	public bool IsDiligentPos { get { return personality.DiligenceValue >= 2 ? true : false; } }
	// 勤勉性判定　-側判定
	public bool IsDiligentNeg { get { return personality.DiligenceValue < 2 ? true : false; } }

	// ライバルキャラ
	public bool IsRivalCharacter {
		get {
			// Positive and diligence must both be at least 2 while gentle is at most 1. For
			// example, values 3, 2, 1 give true, but 3, 2, 2 give false.
			if (personality.PositiveValue >= 2 && personality.DiligenceValue >= 2 &&
				personality.GentleValue <= 1) {
				return true;
			} else {
				return false;
			}
		}
	}

	//　特定の性格でだけ発生するイベント用（アイテム消費）

	public void UseToyA() { personality.UseToyA(); }
	public void UseToyB() { personality.UseToyB(); }
	public void UseToyC() { personality.UseToyC(); }
	public void UseToyD() { personality.UseToyD(); }

	// ---- 美術班・氷権の話し合い判定に使います
	public bool TestChangeDiscussion { get { return personality.TestChangeDiscussion; } }

	// ---- 演説の承認・棄却判定に使います
	public bool TestApprovalOrDisapproval { get { return personality.TestApprovalOrDisapproval; } }

	//
	// 所属カンパニー名を得る
	//
	public static string GetGroupName(Group group)
	{
		// Only these five groups have a localized name. Any other Group value, such as Royal,
		// falls through and returns null, so callers must handle null.
		switch (group) {
		case Group.Knight:		return SystemText.CompanyKnight.GetText();
		case Group.Striker:		return SystemText.CompanyStriker.GetText();
		case Group.Gunner:		return SystemText.CompanyGunner.GetText();
		case Group.Farmer:		return SystemText.CompanyFarmer.GetText();
		case Group.School:		return SystemText.CompanySchool.GetText();
		default:	break;
		}
		return null;
	}

	// 所属カンパニー
	private Group companyGroup { get { return (Group)hcg; } }
	public Group Company {
		get { return companyGroup; }
		set {
			// Assigning the same group does nothing at all, so the rank reset and model reload
			// below happen only on a real move.
			if (companyGroup != value) {
				changeFlag = true;
				hcg = (byte)value;
				// -1 clears the rank on every company change, so a rank must be assigned again
				// after the move.
				companyRank = -1;
				if (IsView) {
					ViewObject.ReloadModel();
				}
				// The Royal achievement goes only to the player, and never while WorldData is
				// building its initial data.
				if (companyGroup == Group.Royal && IsPlayer && !WorldData.IsMakingInitialData) {
					CompleteAchievement(AchievementData.Kind.Royal);
				}
				// 簡易Saveを無効化
				setDisableSimleSavePC ();
			}
		}
	}

	// カンパニー階級
	public CompanyLeaders.Groups LeadersGroup { get { return CompanyLeaders.ConvertGroup(companyGroup); } }
	public int Rank {
		get { return companyRank; }
		set {
			// changeFlag is set even when the assigned rank equals the current one.
			changeFlag = true;
			// The value is narrowed to sbyte, so anything outside -128..127 wraps. For example,
			// 200 is stored as -56.
			companyRank = (sbyte)value;
		}
	}

	// 牽引者A
	private bool testRankGroup(List<JobTitle.Index> list)
	{
		// True when the current job title matches any index in the list. A null list gives false.
		if (list != null &&
			list.FindIndex(j => jobTitle.IsTitle(j)) >= 0) {
			return true;
		}
		return false;
	}
	private bool isRankerA
	{
		get {
			// The list is built on first use and kept in listLabelA, so later calls reuse the same
			// instance.
			if (listLabelA == null) {
				List<JobTitle.Index> list = new List<JobTitle.Index>();
				list.Add(JobTitle.Index.KnightCaptain);
				list.Add(JobTitle.Index.StrikerCaptain);
				list.Add(JobTitle.Index.GunnerMaster);
				list.Add(JobTitle.Index.FarmerLeader);
				list.Add(JobTitle.Index.PriestMaster);
				list.Add(JobTitle.Index.MikoMaster);
				listLabelA = list;
			}
			return testRankGroup(listLabelA);
		}
	}

	// 牽引者B
	private bool isRankerB
	{
		get {
			if (listLabelB == null) {
				List<JobTitle.Index> list = new List<JobTitle.Index>();
				list.Add(JobTitle.Index.KnightHeavy);
				list.Add(JobTitle.Index.StrikerLeader);
				list.Add(JobTitle.Index.GunnerLeader);
				list.Add(JobTitle.Index.FarmerSubLeader);
				list.Add(JobTitle.Index.Priest);
				list.Add(JobTitle.Index.Miko);
				listLabelB = list;
			}
			return testRankGroup(listLabelB);
		}
	}

	// 牽引者C
	private bool isRankerC
	{
		get {
			if (listLabelC == null) {
				List<JobTitle.Index> list = new List<JobTitle.Index>();
				list.Add(JobTitle.Index.KnightLight);
				list.Add(JobTitle.Index.Gunner);
				list.Add(JobTitle.Index.FarmerCaretakers);
				listLabelC = list;
			}
			// Group C also accepts the Warrior title as an alternative to holding one of the
			// listed jobs.
			if (testRankGroup(listLabelC)) {
				return true;
			}
			if (TestTitles(Titles.Warrior)) {
				return true;
			}
			return false;
		}
	}

	// 牽引者D
	private bool isRankerD
	{
		get {
			// Every adult qualifies for D, so in RankGroup D is the floor for adults.
			return IsAdult;
		}
	}

	// 階級グループの評価値
	public FusionRank RankGroup {
		get {
			// The checks run from A down to D, so a character matching several lists gets the
			// highest group. A non-adult is always None.
			if (IsAdult) {
				if (isRankerA) return FusionRank.A;
				if (isRankerB) return FusionRank.B;
				if (isRankerC) return FusionRank.C;
				if (isRankerD) return FusionRank.D;
			}
			return FusionRank.None;
		}
	}

	//
	// 肩書きのフラグデータ
	//

	// 基本データ
	public JobTitle JobTitle { get { return jobTitle; } }

	// 現在の肩書き
	public string JobTitleLabel { get { return jobTitle.GetIndexLabel(Sex); } }

	// 現在の肩書き（キャラクタ選択画面等で使用するための文字列）
	public string JobTitleOldLabel { get { return jobTitle.GetOldIndexLabel(Sex); } }

	// 現在の肩書きと引数で渡された肩書きが一致
	public bool IsHandTitle(JobTitle.Index title) { return jobTitle.IsTitle(title); }

	// 現在の肩書
	public JobTitle.Index CurrentJob
	{
		get { return jobTitle.Value; }
		set {
			// Once the current title is King, every later assignment is ignored, so King cannot be
			// replaced through this setter.
			if (jobTitle.Value != JobTitle.Index.King) {
				changeFlag = true;
				jobTitle.Value = value;
				if (!WorldData.IsMakingInitialData) {
					// King grants both Royal and Monarch, while KingHusband grants only Royal. No
					// achievement is granted while initial data is being made.
					switch (jobTitle.Value) {
					case JobTitle.Index.King:
					case JobTitle.Index.KingHusband:
						CompleteAchievement(AchievementData.Kind.Royal);
						break;
					default:	break;
					}
					if (jobTitle.Value == JobTitle.Index.King) {
						CompleteAchievement(AchievementData.Kind.Monarch);
					}
				}
			}
		}
	}

	//
	//	ダメ司祭位置
	//
	public void SetupDummyPriest()
	{
		// This only adds the Bishop title bit. No achievement case in SetTitles matches Bishop.
		SetTitles(Titles.Bishop);
	}

	// アクセサリの状態
	public override AccessoryData Accessory { get { return accessoryData; } }

	// アクセサリを設定する
	public bool SetAccessory(AccessoryType aType, uint what, bool isUpdateModel = true)
	{
		// The id that SetEquip returns is put back into the bag below with +1, and 0 there means
		// nothing is returned.
		uint itemId = accessoryData.SetEquip(aType, what);
		if (what != 0) {
			AddItem(what, -1, false);						// もちもちの最後に移動。Listはこのように操作できないと不都合兆候
		}
		if (itemId != 0) {
			AddItem(itemId, 1, false);						// もちもちの最後に移動。Listはこのように操作できないと不都合兆候
			// When an item comes back off a slot, the matching IsGave flag for that slot is
			// cleared.
			switch (aType) {
			case AccessoryType.Glass:		IsGaveGlass = false;	break;
			case AccessoryType.Shoulder:	IsGaveShoulder = false;	break;
			case AccessoryType.Head:		IsGaveHead = false;		break;
			case AccessoryType.Hip:			IsGaveHip = false;		break;
			default:	break;
			}
		}
		if (isUpdateModel && IsView) {
			HumanObject.ReloadAccessoryModel();
		}
		// Success is judged by reading the slot back. Removal with what 0 reports true once the
		// slot reads 0, and changeFlag is set only on success.
		if (GetCurrentAccessory(aType) == what) {
			changeFlag = true;
			return true;
		}
		return false;
	}

	public bool SetAccessory(uint what, bool isUpdateModel = true)
	{
		// The slot comes from master data: the item must be an accessory, its EffectValue is the
		// accessory record id, and that record's Type picks the slot. An unknown item or NoType
		// returns false and changes nothing.
		MasterItem itemRecord = Master.GetItemRecord(what);
		if (itemRecord != null && itemRecord.IsAccessory) {
			MasterAccessory accRecord = Master.GetAccessoryRecord((uint)itemRecord.EffectValue);
			if (accRecord != null && accRecord.Type != AccessoryType.NoType) {
				return SetAccessory(accRecord.Type, what, isUpdateModel);
			}
		}
		return false;
	}

	// アクセサリを削除する
	public override void RemoveAccessory(AccessoryType aType)
	{
		// Passing 0 skips the bag deduction. The removed item still returns to the bag, and the
		// model still reloads when viewed.
		SetAccessory(aType, 0);
	}

	// アクセサリを全削除する
	public void RemoveAccessoryAll()
	{
		// Each type listed in AccessoryTypeExt.Types is cleared in turn through the single-slot
		// removal.
		foreach (AccessoryType aType in AccessoryTypeExt.Types) {
			RemoveAccessory(aType);
		}
	}

	// アクセサリのモデルを拾います。
	public string AccessoryModelName(AccessoryType aType)
	{
		return accessoryData.ModelName(aType);
	}

	// アクセサリモデルが表示可能か？
	public override bool IsShowAccessory(AccessoryType aType)
	{
		return costumeData.IsShowAccessory(this, aType);
	}

	// アクセサリ装着制限
	// これから使おうとしているアクセサリが装着アクセサリか？
	public bool IsCanEquipAccessory(uint itemId)
	{
		return IsUseItem(itemId, true);
	}

	// 有限衣装 / 許可証の有効確認
	public CostumeData CostumeData { get { return costumeData; } }

	// 修理 衣装期限 2017-08-10
	public void RescueCostumeLimit4474()
	{
		// This repairs data where a costume is worn but endLicenceCostume is null. It stores a
		// zero date, which recoverCostumeLicence treats as "no licence running".
		if (endLicenceCostume == null && costumeData != null && costumeData.Current != 0) {
			endLicenceCostume = new GameDate();		// 期間ゼロ
		}
	}

	// 衣装の許可証付きのリカバリー
	private bool recoverCostumeLicence()
	{
		if (costumeData != null) {
			uint id = costumeData.Current;
			if (id != 0) {
				GameDate date0 = new GameDate();
				// Restart happens only for a zero end date. If the worn costume appears in
				// ItemLabel.ListCostumeLicences, the licence starts again from today and true is
				// returned. Any other costume gives false.
				if (endLicenceCostume.Value == date0.Value) {
					foreach (uint cId in ItemLabel.ListCostumeLicences) {
						if (cId == id) {
							endLicenceCostume = new GameDate(WorldData.SaveData.Today.Value);		// 今から許可書が入った衣装
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	// 期日切れの衣装始末
	public bool TestOutLicence()
	{
		// 期限切れ衣装の確認と後始末
		if (costumeData != null) {
			uint id = costumeData.Current;
			// This path runs only when a costume is worn and its end date is strictly before
			// today.
			if (id != 0 && endLicenceCostume != null && endLicenceCostume.Value < WorldData.SaveData.Today.Value) {
				// A costume that can be re-licensed is restarted instead of taken off.
				if (recoverCostumeLicence()) return false;
				GameDate date0 = new GameDate();
				// A costume with a zero end date is never stripped here. Only a dated licence that
				// has lapsed is removed.
				if (endLicenceCostume.Value != date0.Value) {
					MasterCostume costumeRecord = MasterCostume.CvtItem2Costume(costumeData.Current, IsMale);
					// At this point the licence has lapsed, so getCostumeLicence reports Unknown
					// and the IsRemoveCostume gate in SetCostume lets SetCostume(0) through. True
					// is returned only when a licence costume was actually removed.
					if (costumeRecord != null && costumeRecord.Licence != Group.Unknown) {
						if (SetCostume(0)) {
							if (IsView) {
								ViewObject.ReloadModel();
							}
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	// 期限付き衣装の有効判定
	private bool isActiveCostumeLicence
	{
		get {
			if (costumeData != null) {
				if (costumeData.Current != 0 && endLicenceCostume != null) {
					// The licence is active through its end date, so an end date equal to today
					// still counts. An earlier date falls back to recovery, which may restart it.
					if (endLicenceCostume.Value >= WorldData.SaveData.Today.Value) {
						return true;
					}
					return recoverCostumeLicence();
				}
			}
			return false;
		}
	}

	// 衣装許可証チェック - 時間制限
	private Group getCostumeLicence
	{
		get {
			// The licence group is returned only when the licence is active and the profile allows
			// the costume. The MasterCostume lookup is cached in cacheCostume, and any failure
			// clears the cache so the next call resolves it again.
			if (isActiveCostumeLicence) {
				if (cacheCostume == null) {
					cacheCostume = MasterCostume.CvtItem2Costume(costumeData.Current, IsMale);
				}
				if (cacheCostume != null) {
					if (IsCanEquipCostume(cacheCostume)) {
						return cacheCostume.Licence;
					}
				}
			}
			cacheCostume = null;											// 最外が常に再チェック
			return Group.Unknown;
		}
	}

	// ---- 権利情報の問い合わせ

	// 何らかの許可証をもっているか
	public bool IsCostumeLicence()
	{
		// Each overload resolves the licence once and compares it to the given groups. Passing
		// Group.Unknown to the single-group overload returns true for a character with no active
		// licence.
		if (getCostumeLicence != Group.Unknown) {
			return true;
		}
		return false;
	}

	// 衣装許可証チェック - 時間制限あり
	public bool IsCostumeLicence(Group team)
	{
		if (getCostumeLicence == team) {
			return true;
		}
		return false;
	}
	public bool IsCostumeLicence(Group team1, Group team2)
	{
		Group licence = getCostumeLicence;
		if (licence == team1 || licence == team2) {
			return true;
		}
		return false;
	}
	public bool IsCostumeLicence(Group team1, Group team2, Group team3)
	{
		Group licence = getCostumeLicence;
		if (licence == team1 || licence == team2 || licence == team3) {
			return true;
		}
		return false;
	}
	public bool IsCostumeLicence(Group team1, Group team2, Group team3, Group team4)
	{
		Group licence = getCostumeLicence;
		if (licence == team1 || licence == team2 || licence == team3 || licence == team4) {
			return true;
		}
		return false;
	}
	public bool IsCostumeLicence(Group team1, Group team2, Group team3, Group team4, Group team5, Group team6)
	{
		Group licence = getCostumeLicence;
		if (licence == team1 || licence == team2 || licence == team3 || licence == team4 || licence == team5 || licence == team6) {
			return true;
		}
		return false;
	}

	// 衣装を置いてきて鎧表示が出来る？
	public bool IsRemoveCostume
	{
		// Any active licence, whatever its group, blocks taking off or changing the costume.
		get {
			if (getCostumeLicence != Group.Unknown) {			// どんな許可証でもそう。
				return false;
			}
			return true;
		}
	}

	// 衣装をセットする。外す場合は引数に0を渡す
	public override bool SetCostume(uint itemId)
	{
		// 今のコスチューム許可証で装着できるか
		if (!IsRemoveCostume) {
			// While a licence costume is active, every change is refused, including removal with
			// 0.
			return false;
		}

		// 変更しようとしているか？
		if (costumeData == null || costumeData.Current != itemId) {
			// 装着できるか？
			if (IsCanEquipCostume(itemId)) {
				// Putting on a costume needs at least one in the bag. Removal with 0 needs
				// nothing.
				if (itemId == 0 || CountItem(itemId) > 0) {
					// 今の衣装をもちものに戻す
					if (costumeData != null && costumeData.Current != 0) {
						// The old costume normally returns to the bag, but a licence costume is
						// dropped instead.
						int value = 1;
						MasterCostume costumeRecord = MasterCostume.CvtItem2Costume(costumeData.Current, IsMale);
						if (costumeRecord != null && costumeRecord.Licence != Group.Unknown) {
							value = 0;								// 許可証付きの衣装は持ち物に入れない
						}
						if (value > 0) {
							AddItem(costumeData.Current, value, true);
						}
						IsGaveCostume = false;
					}
					// もちもちの最後に移動。Listはこのように操作できないと不都合兆候
					if (itemId != 0) {
						AddItem(itemId, -1, true);
					}
					changeFlag = true;
					// The costume is replaced and the end date is reset to zero before the licence
					// check. A costume without a licence therefore keeps the zero date that
					// recoverCostumeLicence looks for.
					costumeData = new CostumeData(itemId);
					endLicenceCostume = new GameDate();
					if ((cacheCostume = MasterCostume.CvtItem2Costume(itemId, IsMale)) != null) {
						if (cacheCostume.Licence != Group.Unknown) {
							// The licence runs from today for Period days inclusive; for example
							// Period 7 ends 7 days (7 * KokuPerDay koku) after now, and the costume
							// stays active until then.
							endLicenceCostume = new GameDate((int)(WorldData.SaveData.Today.Value + cacheCostume.Period * GameDate.KokuPerDay));
							// For the player, each listed item id grants Disguise plus one
							// matching Test achievement. Any other licence costume grants nothing.
							if (IsPlayer) {
								switch (itemId) {
								case 5005:
									WorldData.Achievement.SetComplete(AchievementData.Kind.Disguise);
									WorldData.Achievement.SetComplete(AchievementData.Kind.TestKing);
									break;
								case 5007:
									WorldData.Achievement.SetComplete(AchievementData.Kind.Disguise);
									WorldData.Achievement.SetComplete(AchievementData.Kind.TestKnight);
									break;
								case 5008:
									WorldData.Achievement.SetComplete(AchievementData.Kind.Disguise);
									WorldData.Achievement.SetComplete(AchievementData.Kind.TestStriker);
									break;
								case 5009:
									WorldData.Achievement.SetComplete(AchievementData.Kind.Disguise);
									WorldData.Achievement.SetComplete(AchievementData.Kind.TestGunner);
									break;
								case 5010:
									WorldData.Achievement.SetComplete(AchievementData.Kind.Disguise);
									WorldData.Achievement.SetComplete(AchievementData.Kind.TestFarmer);
									break;
								case 5011:
									WorldData.Achievement.SetComplete(AchievementData.Kind.Disguise);
									WorldData.Achievement.SetComplete(AchievementData.Kind.TestPriest);
									break;
								default:	break;
								}
							}
						} else {
							// A costume without a licence leaves no cached record, so
							// getCostumeLicence resolves it again when asked.
							cacheCostume = null;
						}
					}
					// The player is saved straight away so the bag change is written out.
					if (IsPlayer) {
						WorldData.SavePC(true, false);			// 衣装アイテムのもちもち反映
					}
					return true;
				}
			}
		}
		// False when the id equals the current costume, when the profile forbids it, or when the
		// item is not in the bag.
		return false;
	}

	// 衣装装着制限
	// 現在指定している許可書で itemIdの衣装類が着れるか
	public bool IsCanEquipCostume(uint itemId)
	{
		// Whether a costume is allowed is decided entirely by profData.
		return profData.IsCanEquipCostume(itemId);
	}
	public bool IsCanEquipCostume(MasterCostume costume)
	{
		return profData.IsCanEquipCostume(costume);
	}

	// 衣装装着可能かの検査。わかりにくいAPIだから外出しに。
	public string CheckCostumeError(uint itemId)
	{
		// Returns a localized error text, or null when the costume may be worn. An active licence
		// is checked first, and only costumes whose Licence is People face the further checks
		// below, in this order.
		if (!IsRemoveCostume) {
			return SystemText.CostumeLicenseError.GetText();
		}
		MasterCostume costumeRecord = MasterCostume.CvtItem2Costume(itemId, IsMale);
		if (costumeRecord != null) {
			if (costumeRecord.Licence == Group.People) {
				if (WorldData.Companys.DDCup.IsDisableCostumePeople(this)) {
					return SystemText.CostumeDDWinnerError.GetText();
				}
				// This blocks People costumes from day value 27 onward.
				if (WorldData.SaveData.Today.ValueDay >= 27) {			// 実行は==27日だがデバッグの都合で
					return SystemText.CostumePeopleError3.GetText();
				}
				if (IsStriker || IsTemple || IsKing || WorldData.Companys.Leaders.IsMember(this)) {
					return SystemText.CostumePeopleError2.GetText();
				}
				// A character entered in a tournament that has no winner yet cannot switch to a
				// People costume.
				if ((WorldData.Companys.Knights.GetTournamentWinner(CompanyKnight.Category.Chivalric) == null && WorldData.Companys.Knights.IsChivalricEntry(this)) ||
					(WorldData.Companys.Knights.GetTournamentWinner(CompanyKnight.Category.Choose) == null && WorldData.Companys.Knights.IsChoiceEntry(this)) ||
					(WorldData.Companys.DDCup.TournamentWinner == null && WorldData.Companys.DDCup.IsEntry(this))) {
					return SystemText.CostumePeopleError1.GetText();
				}
			}
		}
		return null;
	}

	// 現在の衣装アイテムの ID
	public override uint CurrentCostumeItemId { get { return costumeData.Current; } }

	// 現在の衣装情報から、表示の衣装IDを解決する
	public override uint ViewCostumeId { get { return costumeData.GetCostumeID(this, true); } }

	// イベント用衣装ID
	public uint EventViewCostumeId { get { return costumeData.GetCostumeID(this, false); } }

	// 種別ごとにデフォルトで決められている衣装ID
	public uint DefaultCostumeId { get { return costumeData.DefaultCostumeId(this); } }

	// ルーム用衣装
	public uint RoomCostumeId { get { return costumeData.RoomCostumeId(this); } }


	//========================================================================================
	// View系
	//========================================================================================

	// 現在のモデル
	public Human HumanObject { get { return (Human)ViewObject; } }

	// 性別で決定されているモデル名を得る
	public override string BaseName { get { return Profile.ModelBaseName; } }

	// 現在のコスチュームから、決定されているモデル名を得る
	public override string ModelName { get { return costumeData.ModelName(this); } }

	// 現在のコスチュームから、決定されているテクスチャ名を得る
	public override string TextureName { get { return costumeData.TextureName(this); } }

	// 表示モデルサイズ指定
	public override ScaleSize GetScaleSize { get { return ScaleSize.S; } }

	//========================================================================================
	// 階級や称号に関わるステータスの取得
	//========================================================================================

	// 指定したグループの最大階級を得る（ない場合は、null）
	public string TitleStringGroup(TitleGroup g)
	{
		// Enum.GetValues yields the values in ascending order, so the first held title with
		// display text in group g wins. If none is held, the result is null.
		foreach (Titles t in Enum.GetValues(typeof(Titles))) {
			if (t == Titles.NoType)	continue;
			if (g == GetGroupTitle(t)) {
				string text = GetStringTitle(t);
				if (text != null && TestTitles(t)) {
					return text;
				}
			}
		}
		return null;
	}

	// 最初に見つかった称号の文字列を得る
	public string RepresentativeTitleString {
		get {
			// This returns the first title held that has display text, or null when none is held.
			foreach (Titles t in Enum.GetValues(typeof(Titles))) {
				if (t == Titles.NoType) continue;
				string text = GetStringTitle(t);
				if (text != null && TestTitles(t)) {
					return text;
				}
			}
			return null;
		}
	}

	// Titles から TitleGroup を得る
	public TitleGroup GetGroupTitle(Titles flag)
	{
		// Titles not listed here, NoType included, map to Unknown.
		switch (flag) {
		case Titles.DragonSlayer:
		case Titles.Hero:
		case Titles.MasterSword:
		case Titles.MasterAxe:
		case Titles.MasterGun:
		case Titles.SwordMan:
		case Titles.Warrior:
		case Titles.Gunner:
		case Titles.NextSword:
		case Titles.NextGunner:
			 return TitleGroup.Fight;
		case Titles.MasterBishop:
		case Titles.Bishop:
			return TitleGroup.Temple;
		case Titles.MasterFarmer:
		case Titles.BestWorker:
		case Titles.MVP:
		case Titles.Worker:
			return TitleGroup.Job;
		case Titles.EnaChild:
		case Titles.Leaders:
		case Titles.TopStudent:
		case Titles.FishMaster:
			return TitleGroup.Other;
		default:	break;
		}
		return TitleGroup.Unknown;
	}

	// 指定したフラグの称号のリンク形式の文字列を得る（ないときセット無しで、null）
	public string GetStringTitle(Titles flag)
	{
		// Titles without text return null, and the two title searches above skip them.
		switch (flag) {
		case Titles.DragonSlayer:	return SystemText.TitleDragonSlayer.GetText();
		case Titles.Hero:			return SystemText.TitleHero.GetText();
		case Titles.EnaChild:		return SystemText.TitleEnaChild.GetText();
		case Titles.MasterSword:	return SystemText.TitleMasterSword.GetText();
		case Titles.MasterAxe:		return SystemText.TitleMasterAxe.GetText();
		case Titles.MasterGun:		return SystemText.TitleMasterGun.GetText();
		case Titles.Leaders:		return SystemText.TitleLeaders.GetText();
		case Titles.SwordMan:		return SystemText.TitleSwordMan.GetText();
		case Titles.Warrior:		return SystemText.TitleWarrior.GetText();
		case Titles.Gunner:			return SystemText.TitleGunner.GetText();
		case Titles.NextSword:		return SystemText.TitleNextSword.GetText();
		case Titles.NextGunner:		return SystemText.TitleNextGunner.GetText();
		case Titles.MasterFarmer:	return SystemText.TitleMasterFarmer.GetText();
		case Titles.BestWorker:		return SystemText.TitleBestWorker.GetText();
		case Titles.MVP:			return SystemText.TitleMVP.GetText();
		case Titles.Worker:			return SystemText.TitleWorker.GetText();
		case Titles.MasterBishop:	return SystemText.TitleMasterBishop.GetText();
		case Titles.Bishop:			return SystemText.TitleBishop.GetText();
		case Titles.TopStudent:		return SystemText.TitleTopStudent.GetText();
		case Titles.FishMaster:		return SystemText.TitleFishMaster.GetText();
		default:					break;
		}
		return null;
	}

	// 称号データを得る
	private Titles flagTitles { get { return (Titles)flgT; } }

	// 指定したフラグを追加する
	public void SetTitles(Titles flags)
	{
		// One bit is masked off the input, so it can never be stored.
		flags &= (Titles)~0x4000;								// 存在しないビットが入らないように清掃
		if (flags != Titles.NoType) {
			// The new bits are ORed in, so titles already held are kept.
			flgT |= (uint)(flagTitles | flags);
			changeFlag = true;
		}
		// The switch compares the whole value, so a combined call such as SwordMan|Warrior matches
		// no case. Achievements fire on every single-title call, whether or not the bit was
		// already set.
		if (IsPlayer) {
			switch (flags) {
			case Titles.SwordMan:	// 剣術いろは
				WorldData.Achievement.SetComplete(AchievementData.Kind.Knight);
				WorldData.Achievement.SetComplete(AchievementData.Kind.MartialArtsOrg);
				break;
			case Titles.Warrior:	// 剣豪
				WorldData.Achievement.SetComplete(AchievementData.Kind.MartialArtsOrg);
				break;
			case Titles.Gunner:		// ガンナの基礎講座
				WorldData.Achievement.SetComplete(AchievementData.Kind.Gunner);
				WorldData.Achievement.SetComplete(AchievementData.Kind.MartialArtsOrg);
				break;
			case Titles.BestWorker:
				WorldData.Achievement.SetComplete(AchievementData.Kind.Farmer);
				break;
			case Titles.Hero:				// 勇気の証：DDトーナメント優勝時
				WorldData.Achievement.SetComplete(AchievementData.Kind.DDCWinner);
				break;
			case Titles.TopStudent:		// 勉強 ガリ勉
				WorldData.Achievement.SetComplete(AchievementData.Kind.TopSeat);
				break;
			case Titles.FishMaster:		// 釣り名人
				WorldData.Achievement.SetComplete(AchievementData.Kind.FishingExpert);
				break;
			case Titles.Leaders:		// 議員
				WorldData.Achievement.SetComplete(AchievementData.Kind.Assemblyman);
				break;
			default:	break;
			}
		}
	}

	// 指定したフラグを持っているか
	public bool TestTitles(Titles flags)
	{
		// MVP判定。売店主ならフラグに関わらず成立
		if ((flags & Titles.MVP) != 0 && WorldData.Companys.Farmers.IsShopMan(ManId)) {
			// A shop man counts as holding MVP whenever the flags include MVP, even if the other
			// bits in flags are not held.
			return true;
		}
		// Any overlap is enough, so TestTitles(A|B) is true when either title is held.
		return (flagTitles & flags) == 0 ? false : true;
	}

	// MVP・ワーカー称号を消去
	public void ClearWorkerFlag()
	{
		// MVP and Worker are cleared together in one step. Other title bits are kept.
		flgT = (uint)((int)flagTitles & ~((int)Titles.MVP|(int)Titles.Worker));
		changeFlag = true;
	}

	// 指定した称号を外す
	public void ClearTitles(Titles flags)
	{
		flgT = (uint)((int)flagTitles & ~(int)flags);
		changeFlag = true;
	}

	// もう議員じゃなくなりました
	private void clearEnaChild()
	{
		// Only the EnaChild bit is cleared, and the other bits are kept.
		flgT = (uint)((int)flagTitles & ~((int)Titles.EnaChild));
		changeFlag = true;
	}

	// 確率による当たり判定
	public bool HitOrMiss(int correct = 0)
	{
		// The total is 5 + correct, plus 35 on a boosted save, 10 for Farmer, 10 for lucky and 5
		// on the birthday. For example, a Farmer on a boosted save with correct 0 reaches 50, and
		// a roll below 50 succeeds.
		int boost = !WorldData.SaveData.IsBoost ? 0 : 35;			// ブースト
		int company = Company != Group.Farmer ? 0 : 10;
		int lucky = !talentsData.IsLucky ? 0 : 10;
		int birth = !IsBirthday ? 0 : 5;
		int total = 5 + correct + boost + company + lucky + birth;
		if (UnityUtility.RangeRandom(0, 100) < total) {
			return true;
		}
		return false;													// それいがい
	}

	//===============================================================
	// もちもの
	//===============================================================

	private int limitBag		// もちもちの最大数
	{
		// Non-players are capped at 16 kinds of items. The player's cap is the master item count,
		// or 600 when the master table is null.
		get { return !IsPlayer ? 16 : Master.Item == null ? 600 : Master.Item.Count; }
	}

	// もちもちを配列で返します
	private List<ItemData> bagItemList
	{
		get {
			// The list is built once and cached in tmpBagItems. It lists bag entries with positive
			// counts first, then positive User.Item stacks, then each nonzero arena counter as an
			// item under a fixed id. The last two parts are added only for the character-slot
			// player.
			if (tmpBagItems == null) {
				List<ItemData> items = new List<ItemData>();

				// もちものからプレイヤの持ち物作り
				if (bagItems != null) {
					foreach (uint id in bagItems.Keys) {
						int value = bagItems[id];
						if (value > 0) {						// 基本 bagItems.Valueは0はありえないはず
							items.Add(new ItemData(id, value));
						}
					}
				}

				// User.Itemからプレイヤの持ち物追加
				if (IsCharacterSlotPlayer) {						// 交換アイテムは主人公専用
					if (User.Item != null) {
						foreach (UserItem uItem in User.Item) {
							if (uItem.Count > 0) {
								items.Add(new ItemData(uItem.ItemId, uItem.Count));
							}
						}
					}
					// UserArenaData からチケットを追加
					if (UserArenaData.CountTickets > 0) {
						items.Add(new ItemData(4700u, UserArenaData.CountTickets));
					}
					// UserArenaData から鍵束を追加
					if (UserArenaData.CountComplimentary > 0) {
						items.Add(new ItemData(4702u, UserArenaData.CountComplimentary));
					}
					// UserArenaData から鍵を追加
					if (UserArenaData.CountPreferential > 0) {
						items.Add(new ItemData(4701u, UserArenaData.CountPreferential));
					}
					// UserArenaData から電池を追加
					if (UserArenaData.CountAnnihilation > 0) {
						items.Add(new ItemData(4603u, UserArenaData.CountAnnihilation));
					}
					// UserArenaData から経験値バトルクリアアイテムを追加
					if (UserArenaData.CountExperience > 0) {
						items.Add(new ItemData(4703u, UserArenaData.CountExperience));
					}
				}
				
				tmpBagItems = items;
			}
			return tmpBagItems;
		}
	}
	private ItemData[] bagItemArray
	{
		get {
			if (tmpBagItemArray == null) {
				// The array is copied once from the cached list, so it reflects the list as it was
				// when first built.
				tmpBagItemArray = bagItemList.ToArray();
			}
			return tmpBagItemArray;
		}
	}

	// 指定したIDのアイテムが持ちものにあるか
	public ItemData FindBagItem(uint id)
	{
		ItemData[] items = bagItemArray;
		if (items != null) {
			// The scan runs from the front, so the first entry with the id is returned.
			// ItemData.None means the id was not found.
			for (int i = 0; i < items.Length; ++i) {
				ItemData data = items[i];
				if (data.Id == id) {
					return data;
				}
			}
		}
		return ItemData.None;
	}
	public ItemData FindBagItem(uint id_min, uint id_max)
	{
    	ItemData[] items = bagItemArray;
		if (items != null) {
			// The bounds are inclusive and the scan runs from the back, so the last matching entry
			// in bag order wins. For example, min 10 and max 20 match ids 10 and 20.
			for (int i = items.Length-1; i >= 0; --i) {
				ItemData data = items[i];
				if (data.Id >= id_min && data.Id <= id_max) {
					return data;
				}
			}
		}
		return ItemData.None;
	}

	// 指定したカテゴリのアイテムが持ちものにあるか
	public ItemData FindBagItem(ItemType type)
	{
		ItemData[] items = bagItemArray;
		if (items != null) {
			for (int i = items.Length-1; i >= 0; --i) {
				ItemData data = items[i];
				if(data.Type == type) {
					return data;
				}
			}
		}
		return ItemData.None;
	}

	// 条件付きの検索。List.Findのアイテム版
	public ItemData FindBagItem(Predicate<ItemData> match)
	{
		// Array.Find returns default(ItemData) when nothing matches, whereas the overloads above
		// return ItemData.None.
		return Array.Find(bagItemArray, match);
	}

	// 条件付きの検索。List.FindAllのアイテム版
	public ItemData[] FindBagItems(Predicate<ItemData> match)
	{
		return Array.FindAll(bagItemArray, match);
	}

	// 条件付きの検索。List.FindAllのアイテム版 集合もの探すのに使いやすいように型を変更
	public List<ItemData> FindBagItemList(Predicate<ItemData> match)
	{
		// This works on the cached list and returns a new List of the matches.
		return bagItemList.FindAll(match);
	}

	// もちものの種類数
	public int BagItemsCount {
		// The count is every key in bagItems, plus, when IsPlayer, each User.Item stack with a
		// positive count and each nonzero arena counter.
		get {
			int count = 0;
			if (bagItems != null) {
				count = bagItems.Count;
			}
			if (IsPlayer) {
				// User.Item から主人公の持ち物を数え上げ
				if (User.Item != null) {
					foreach (UserItem uItem in User.Item) {
						if (uItem.Count > 0) {
							count++;
						}
					}
				}
				// UserArenaData からチケットの追加分
				if (UserArenaData.CountTickets > 0) {
					count++;
				}
				// UserArenaData から鍵束の追加分
				if (UserArenaData.CountComplimentary > 0) {
					count++;
				}
				// UserArenaData から鍵の追加分
				if (UserArenaData.CountPreferential > 0) {
					count++;
				}
				// UserArenaData から超電池の追加分
				if (UserArenaData.CountAnnihilation > 0) {
					count++;
				}
				// UserArenaData から対象アイテムの追加分
				if (UserArenaData.CountExperience > 0) {
					count++;
				}
			}
			return count;
		}
	}

	// 持ちものアイテムの個数は限界に来た？
	public bool IsLimitBag {
		// The bag is full once the number of kinds reaches the cap. For example, a non-player
		// holding 16 kinds is full.
		get { return BagItemsCount >= limitBag; }
	}

	//========================================================================================
	// 衣装関連
	//========================================================================================

	// 着衣チェック
	private bool isCostumeChargesOrLicence
	{
		// True when a worn costume's item either has charges or is under an active licence.
		get {
			if (costumeData != null && costumeData.Current != 0) {
				if (costumeData.Item != null) {
					if (costumeData.Item.IsCharges || IsCostumeLicence()) {
						return true;
					}
				}
			}
			return false;
		}
	}

	// サブ：衣装を脱いで正規の状態に戻す
	protected uint cancelCostume()
	{
		// Returns the removed costume id, or 0 when nothing was worn. Unlike SetCostume, it does
		// not check IsRemoveCostume, so it also strips a costume under an active licence.
		uint id = 0;
		if (costumeData != null) {
			if ((id = costumeData.Current) != 0) {
				changeFlag = true;
				// This check must come before costumeData is reset below, because it reads the
				// costume still being worn. Charge and licence costumes are not returned to the
				// bag.
				if (!isCostumeChargesOrLicence) {
					AddItem(id, 1, false);					// もちもちの最後に移動
				}
				costumeData = new CostumeData(0);			// 着衣状態を解除
				// The end date goes back to zero, the same state SetCostume leaves for a costume
				// without a licence.
				endLicenceCostume = new GameDate();			// 衣装の許可証消去
			}
		}
		return id;
	}
}
