/*
 * Holds every in-world organisation and event record for a save, and acts as the single entry
 * point that routes deaths, retirements, successor searches, join bonuses and payroll to the right
 * organisation. It keeps a derived list of living humans built from the world animal list, and a
 * lazily rebuilt head-count cache per group that any membership change clears to null so the next
 * count query rebuilds it. The year-start pass in OnChangeKoku pays wages, gives farm household
 * support, retires old members and then re-ranks the farmers. Saving and loading walk the
 * sub-records in one fixed order, and CompanyFarmer shows how a rank-based organisation stores its
 * ranks and its shop worker.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class CompanyData
{
	[NonSerialized]
	private bool			changed;

	public CompanyLeaders	Leaders;			// 領主一派
	public CompanyKnight	Knights;			// 騎士団

	public CompanyGunner	Gunners;			// 砲兵団
	public CompanyStriker	Strikers;			// 傭兵団

	public CompanyTemple	Temples;			// 神殿

	public CompanyFarmer	Farmers;			// 農民/商工業者

	public CompanyTraveler	Traveler;			// 旅芸人
	public CompanySchool	School;				// 学校

	public DragonDropCup	DDCup;				// ドラゴン警備
	public FishingCompetition FishCompe;		// 釣り大会
	public MatchData		Matches;			// 交易試合

	public RivalData		Rivals;				// ライバル

	[NonSerialized]
	private	List<HumanData>	listHumansData;		// リスト参照用

	[NonSerialized]
	private List<uint>		cacheInitSkills;	// 初心者用スキル一覧キャッシュ

	[NonSerialized]
	private	Dictionary<HumanData.Group, int> countCompany;

	public CompanyData()
	{
		// A new world starts dirty so that it is saved at least once.
		changed = true;

		Leaders		= new CompanyLeaders();
		Knights		= new CompanyKnight();
		Gunners		= new CompanyGunner();
		Strikers	= new CompanyStriker();
		Temples		= new CompanyTemple();
		Farmers		= new CompanyFarmer();
		Traveler	= new CompanyTraveler();
		School		= new CompanySchool();
		DDCup		= new DragonDropCup();
		FishCompe	= new FishingCompetition();
		Rivals		= new RivalData();
		Matches		= new MatchData();

        // Needs WorldData.ListAnimals to be ready, because the living-human list is copied from
        // it.
        CleanupListHuman();
	}

	/// <summary>
	/// The flag argument only separates this constructor from the public one. Each sub-record is
	/// read in exactly the order Save5792 writes them, and that matching order is what keeps the
	/// reads aligned.
	/// </summary>
	protected CompanyData(bool load)
	{
		Leaders		= CompanyLeaders.Load5792();
		Knights		= CompanyKnight.Load5792();
		Gunners		= CompanyGunner.Load5792();
		Strikers	= CompanyStriker.Load5792();
		Temples		= CompanyTemple.Load5792();
		Farmers		= CompanyFarmer.Load5792();
		Traveler	= CompanyTraveler.Load5792();
		School		= CompanySchool.Load5792();
		DDCup		= DragonDropCup.Load5792();
		FishCompe	= FishingCompetition.Load5792();
		Matches		= MatchData.Load5792();
		Rivals		= RivalData.Load5792();

		changed		= false;
	}

	public bool IsChanged
	{
		get
		{
					// True if this object's own flag or any of the listed sub-record flags is set,
					// so one change anywhere marks the whole save as dirty.
					return changed
						|| Leaders.IsChanged
						|| Knights.IsChanged
						|| Gunners.IsChanged
						|| Strikers.IsChanged
						|| Temples.IsChanged
						|| Farmers.IsChanged
						|| Traveler.IsChanged
						|| School.IsChanged
						|| DDCup.IsChanged
						|| FishCompe.IsChanged
						|| MatchData.IsChanged;
		}
	}

	public List<HumanData> ListHumans
	{
		get { return listHumansData; }
	}

	public int AllCount
	{
		get 
		{
			// Counts entries whose IsHide is false; a null list counts as 0.
			return listHumansData == null ? 0 : listHumansData.FindAll(f => false == f.IsHide).Count;
		}
	}

	public int FetusCount
	{
		get 
		{
			// Scans the world animal list rather than listHumansData, counting animals that are
			// human and whose human data is a fetus.
			return WorldData.ListAnimals.FindAll(f => f.IsHuman && f.GetHuman.IsFetus).Count;
		}
	}

	public int BabyCount
	{
		get 
		{
			// Babies are counted only when they are also not flagged as children, so nobody is
			// counted both here and in ChildCount.
			return listHumansData == null ? 0 : listHumansData.FindAll(f => false == f.IsHide && false == f.IsChild && f.IsBaby).Count;
		}
	}

	public int ChildCount
	{
		get 
		{
			return listHumansData == null ? 0 : listHumansData.FindAll(f => false == f.IsHide && f.IsChild).Count;
		}
	}

	/// <summary>
	/// 完全な死亡処理（王位・世襲債権者の死）
	/// </summary>
	public void KillData(HumanData man)
	{
		// Unlike AdultNormalResignation, this also clears royal status and removes the person from
		// the temple, striker and school records and from the living list.
		changed = true;

		WorldData.SaveData.KingData.KillKing(man);
		Knights.Kill(man);
		Gunners.Kill(man);
		Strikers.Kill(man);
		Temples.Kill(man);
		Farmers.Kill(man);
		School.Kill(man);
		Leaders.Kill(man);

		listHumansData.Remove(man);

		// Membership changed, so the head-count cache is dropped.
		countCompany = null;
	}

	/// <summary>
	/// 中老年の一般死亡処理（逃亡や年齢制限判定負けによる引退）
	/// 王位、世襲債権者、組織幹部は対象にならない
	/// </summary>
	public void AdultNormalResignation(HumanData man)
	{
		// Only the knight, gunner, farmer and leader records are touched; the person stays in
		// listHumansData.
		changed = true;

		Knights.Kill(man);
		Gunners.Kill(man);
		Farmers.Kill(man);
		Leaders.Kill(man);

		countCompany = null;
	}

	public void ChangeCancel()
	{
		// Clears the own flag and the flags of the same sub-records that IsChanged reads.
		changed						= false;
		Leaders.IsChanged			= false;
		Knights.IsChanged			= false;
		Gunners.IsChanged			= false;
		Strikers.IsChanged			= false;
		Temples.IsChanged			= false;
		Farmers.IsChanged			= false;
		Traveler.IsChanged			= false;
		School.IsChanged			= false;
		DDCup.IsChanged				= false;
		FishCompe.IsChanged			= false;
        MatchData.IsChanged			= false;
	}

	public void CleanupListHuman()
	{
		// Rebuilt from scratch: only animals that have human data and are living are kept.
		listHumansData = new List<HumanData>();

		foreach (AnimalData ad in WorldData.ListAnimals)
		{
			HumanData hd = ad.GetHuman;
			if (null != hd && hd.IsLiving)
			{
				listHumansData.Add(hd);
			}
		}

		changed = true;

		countCompany = null;
	}

	public void AddListHuman(HumanData man)
	{
		if (null != man && null != listHumansData)
		{
			// Duplicates are refused by ManId, and the count cache is cleared only when someone is
			// actually added.
			if (listHumansData.FindIndex(h => h.ManId == man.ManId) < 0)
			{
				listHumansData.Add(man);
				countCompany = null;
			}
		}
	}

	/// <summary>
	/// 後任者を探す
	/// </summary>
	/// <returns>The deputy.</returns>
	public HumanData ScanDeputy(CompanyLeaders.Groups group, List<HumanData> disables)
	{
		// Only the knight, striker, farmer and gunner groups can supply a deputy; any other group
		// gets null.
		switch (group)
		{
		case CompanyLeaders.Groups.Knight:		return Knights.ScanDeputy(disables);
		case CompanyLeaders.Groups.Striker:		return Strikers.ScanDeputy(disables);
		case CompanyLeaders.Groups.Farmer:		return Farmers.ScanDeputy(disables);
		case CompanyLeaders.Groups.Gunner:		return Gunners.ScanDeputy(disables);

		default:
			return null;
		}
	}

	/// <summary>
	/// 次の領主を設定する
	/// </summary>
	public void SetNewPresident(HumanData man)
	{
		Leaders.Leader = man;
		changed = true;
	}

	/// <summary>
	/// 全組織の初期スキル一覧を作る
	/// </summary>
	public List<uint> PickupAllInitSkillList()
	{
		// Collects the ArticleId of every distribution record of skill type across all categories.
		// Duplicate ids are kept as they come.
		if (null == cacheInitSkills || 0 >= cacheInitSkills.Count)
		{
			List<uint> list = new List<uint>();
			List<MasterDistribution> ls = Master.Distribution.FindAll(f => f.ArticleType == ArticleType.Skill);
			if (null != ls)
			{
				foreach (MasterDistribution md in ls)
				{
					list.Add(md.ArticleId);
				}
			}
			cacheInitSkills = list;
		}
		return cacheInitSkills;
	}

	// 入社ボーナスを支給
	public bool Distribution(HumanData man, MasterDistribution.CategoryIDs cid)
	{
		// A null person gets nothing. Every path ends at the final return, so the result is false
		// whatever was handed out.
		if (null != man)
		{
			List<MasterDistribution> ls = Master.GetDistributionRecords((uint)cid);
			if (null != ls)
			{
				// 装備解決
				List<uint> equips = new List<uint>();

				// スキル解決
				List<uint> skills = new List<uint>();

				// Records with a zero ArticleId are skipped. Items also need a positive Num, and
				// money only needs a positive Num. Weapons and skills are gathered first so each
				// is granted in a single call.
				foreach (MasterDistribution md in ls)
				{
					if (null != md)
					{
						switch (md.ArticleType)
						{
						case ArticleType.Weapon:
							if (0 != md.ArticleId)
							{
								equips.Add(md.ArticleId);
							}
							break;

						case ArticleType.Skill:
							if (0 != md.ArticleId)
							{
								skills.Add(md.ArticleId);
							}
							break;

						case ArticleType.Item:
							if (0 != md.ArticleId && 0 < md.Num)
							{
								man.AddItem(md.ArticleId, md.Num, false);
							}
							break;

						case ArticleType.Money:
							if (0 < md.Num)
							{
								man.AddMoney(md.Num);
							}
							break;
						}
					}
				}

				// Both calls run even when the lists are empty, for example when the category
				// holds only items or money.
				man.AddWeapons(equips);
				man.AddSkills(skills);
			}
		}
		return false;
	}

	/// <summary>
	/// 新しい役職を受けた
	/// </summary>
	public bool DistributionByNewJob(HumanData man)
	{
		if (null != man)
		{
			// The general Adult or Student bonus is handed out first. After that a matching
			// company bonus is handed out too, and its result is what gets returned.
			bool bSalary = false;
			if (man.IsAdult)
			{
				bSalary = Distribution(man, MasterDistribution.CategoryIDs.Adult);
			}
			else if (man.IsStudent)
			{
				bSalary = Distribution(man, MasterDistribution.CategoryIDs.Student);
			}

			// A Royal who is not king, and any group not listed here, receive only the general
			// bonus and get bSalary back.
			switch (man.Company)
			{
			case HumanData.Group.Knight:
				if (man.IsHandTitle(JobTitle.Index.KnightCaptain))
				{
					return Distribution(man, MasterDistribution.CategoryIDs.KnightLeader);
				}
				return Distribution(man, MasterDistribution.CategoryIDs.Knight);

			case HumanData.Group.Striker:
				// Either the captain title or the striker record's own captain check qualifies for
				// the leader bonus.
				if(man.IsHandTitle(JobTitle.Index.StrikerCaptain) || WorldData.Companys.Strikers.IsCaptain(man))
				{
					return Distribution(man, MasterDistribution.CategoryIDs.StrikerLeader);
				}
				return Distribution(man, MasterDistribution.CategoryIDs.Striker);

			case HumanData.Group.Gunner:
				if (man.IsHandTitle(JobTitle.Index.GunnerMaster))
				{
					return Distribution(man, MasterDistribution.CategoryIDs.GunnerLeader);
				}
				return Distribution(man, MasterDistribution.CategoryIDs.Gunner);

			case HumanData.Group.Royal:
				if (man.IsKing)
				{
					return Distribution(man, MasterDistribution.CategoryIDs.King);
				}
				break;

			case HumanData.Group.Traveler:
				return Distribution(man, MasterDistribution.CategoryIDs.Traveler);
			}

			return bSalary;
		}
		return false;
	}

	/// <summary>
	/// ドラ子育成に成功
	/// </summary>
	public bool DistributionByHero(HumanData man)
	{
		// 信頼度加算
		WorldData.SaveData.DragonData.InitialyzeDragon(man);

		switch (man.Company)
		{
		case HumanData.Group.Knight:	return Distribution(man, MasterDistribution.CategoryIDs.DDWinKnight);
		case HumanData.Group.Striker:	return Distribution(man, MasterDistribution.CategoryIDs.DDWinStriker);
		case HumanData.Group.Gunner:	return Distribution(man, MasterDistribution.CategoryIDs.DDWinGunner);
		default:
			break;
		}
		return false;
	}

	/// <summary>
	/// ドラ子育成で準優勝
	/// </summary>
	public bool DistributionByDDCupSecond(HumanData man)
	{
		return Distribution(man, MasterDistribution.CategoryIDs.DDCupSecond);
	}

	/// <summary>
	/// ドラゴンスレイヤー
	/// </summary>
	public bool DistributionByDragonSlayer(HumanData man)
	{
		// Only knights, strikers and gunners have a slayer reward; anyone else gets false and
		// nothing.
		switch (man.Company)
		{
		case HumanData.Group.Knight:	return Distribution(man, MasterDistribution.CategoryIDs.HeroKnight);
		case HumanData.Group.Striker:	return Distribution(man, MasterDistribution.CategoryIDs.HeroStriker);
		case HumanData.Group.Gunner:	return Distribution(man, MasterDistribution.CategoryIDs.HeroGunner);
		default:
			break;
		}
		return false;
	}

	/// <summary>
	/// 給与計算
	/// </summary>
	public int CalcPayroll()
	{
		int mySalary = 0;
		// Every living adult who is not a PvP enemy goes through their group's payroll, but only
		// the player's own amount is returned. If the player is not in the list, the result is 0.
		foreach (HumanData man in ListHumans)
		{
			if (man.IsLiving && man.IsAdult)
			{
				if (!man.IsEnemyPvP)
				{
					int salary;
					switch (man.Company)
					{
					case HumanData.Group.Farmer:	salary = Farmers.	CalcPayroll(man);	break;
					case HumanData.Group.People:	salary = calcPayrollPeople	(man);	break;
					case HumanData.Group.Gunner:	salary = Gunners.	CalcPayroll(man);	break;
					case HumanData.Group.Striker:	salary = Strikers.	CalcPayroll(man);	break;
					case HumanData.Group.Knight:	salary = Knights.	CalcPayroll(man);	break;
					case HumanData.Group.Royal:	salary = calcPayrollRoyal	(man);	break;
					case HumanData.Group.Temple:	salary = Temples.	CalcPayroll(man);	break;

					default:
						salary = 0;
						break;
					}

					// If several entries were players, the last one visited would win; here only
					// the value for the player is kept.
					if (man.IsPlayer)
					{
						mySalary = salary;
					}
				}
			}
		}

		return mySalary;
	}

	private int calcPayrollPeople(HumanData man)
	{
		float anRate = 1.2f;

		// Truncated toward zero: Local 1001 gives 1201.2, which becomes 1201. Money is only added
		// when the result is positive.
		int local = (int)(man.JobPoint.Local * anRate);
		if (0 < local)
		{
			man.AddMoney(local);
		}
		return local;
	}

	/// <summary>
	/// 王族の給料
	/// </summary>
	private int calcPayrollRoyal(HumanData man)
	{
		float anRate;
		int bonus;

		// King: Local × 1.0 + 100000, so Local 2000 pays 102000.
		if (man.IsKing)
		{
			anRate	= 1.0f;
			bonus	= 100000;
		}
		else
		{
			HumanData king = WorldData.SaveData.KingData.Data;
			anRate	= 0f;
			bonus	= 0;

			// A royal who does not share the king's home area, or any royal when there is no king,
			// keeps bonus 0 and falls through to the commoner rate.
			if (null != king && king.HomeArea == man.HomeArea)
			{
				// Spouse titles pay Local × 1.0 + 40000. Other royals in the king's area get Local
				// × 1.2 + 20000, so Local 2000 pays 22400.
				if (man.IsHandTitle(JobTitle.Index.KingHusband) || man.IsHandTitle(JobTitle.Index.KingHusbandOld))
				{
					anRate	= 1f;
					bonus = 40000;
				}
				else
				{
					anRate	= 1.2f;
					bonus = 20000;
				}
			}
		}

		int local;
		if (0 != bonus)
		{
			local = (int)(man.JobPoint.Local * anRate + bonus);
			if (0 < local)
			{
				man.AddMoney(local);
			}
		}
		else
		{
			local = calcPayrollPeople(man);
		}

		return local;
	}

	/// <summary>
	/// 主席候補を求める
	/// </summary>
	public HumanData NextChief(HumanData.Group group)
	{
		switch (group)
		{
		// Resolves through WorldData.Companys rather than this instance's own fields; groups
		// without a case get null.
		case HumanData.Group.Knight:	return WorldData.Companys.Knights.	NextChief();
		case HumanData.Group.Gunner:	return WorldData.Companys.Gunners.	NextChief();
		case HumanData.Group.Striker:	return WorldData.Companys.Strikers.	NextChief();
		case HumanData.Group.Farmer:	return WorldData.Companys.Farmers.	NextChief();

		default:break;
		}
		return null;
	}

	/// <summary>
	/// ライバルの組織選抜
	/// </summary>
	public void InitialyzeRivals()
	{
		changed = true;
		Rivals.InitialyzeRivals();

		countCompany = null;
	}

	/// <summary>
	/// 刻が変更された：新年の始まりは給料日（昨年の仕事ぶりで給料、商団の家庭への給付）で、組織の年替わり
	/// （年をとった団員の引退、商団の順位替えと新年の支度）
	/// </summary>
	public void OnChangeKoku()
	{
		GameDate today = WorldData.SaveData.Today;
		// Only acts at the first koku of the night hour when ValueDay is 0; every other tick
		// returns at once.
		if (0 != today.ValueDay || GameDate.Hour.Night != today.ValueHour || GameDate.Koku.First != today.ValueKoku)
		{
			return;
		}

		// The telop shows the player's wage plus the farm support gain, which is non-zero only
		// when the player is a farm member.
		int pay = CalcPayroll() + Farmers.FarmerSupportGold();
		WorldData.TelopMessages.Append(string.Format(SystemTextExt.GetText(SystemText.TelopPayrollFormat), pay));

		// 王と組織幹部（階級 A・B）は引退しない
		foreach (HumanData man in ListHumans.FindAll(h => h.IsLiving && h.IsOld && !h.IsKing && FusionRank.A != h.RankGroup && FusionRank.B != h.RankGroup))
		{
			// The list is a FindAll copy, and AdultNormalResignation does not remove anyone from
			// ListHumans.
			AdultNormalResignation(man);
		}
		// Re-ranking and new-year setup come after payroll, so the wages above are worked out
		// before SortFarm runs.
		Farmers.SortFarm(null);
		Farmers.SetupNewYear();
	}

	/// <summary>
	/// 日次データ生成
	/// </summary>
	public void InitCountPeopleDaily()
	{
		// Only knight, striker, gunner, farmer and people keys exist, so other groups read as 0 in
		// CountPeople.
		countCompany = new Dictionary<HumanData.Group, int>();
		countCompany[HumanData.Group.Knight]	= WorldData.Companys.Knights.	CountLifeMember();
		countCompany[HumanData.Group.Striker]	= WorldData.Companys.Strikers.	CountLifeMember();
		countCompany[HumanData.Group.Gunner]	= WorldData.Companys.Gunners.	CountLifeMember();
		countCompany[HumanData.Group.Farmer]	= WorldData.Companys.Farmers.	CountLifeMember();
		countCompany[HumanData.Group.People]	= countPeople();
	}

	private int countPeople()
	{
		// Counts living adults of the People group only.
		List<HumanData> list = WorldData.Companys.ListHumans.FindAll(h => h.IsLiving && h.IsAdult && h.Company == HumanData.Group.People);
		if (null != list)
		{
			return list.Count;
		}
		return 0;
	}

	public int CountPeople(HumanData.Group team)
	{
		if (null == countCompany)
		{
			 InitCountPeopleDaily();
		}

		if (null != countCompany && countCompany.ContainsKey(team))
		{
			return countCompany[team];
		}
		return 0;
	}

	/// <summary>
	/// その組織に厳しいか
	/// </summary>
	/// <returns><c>true</c>, if count people was tested, <c>false</c> otherwise.</returns>
	public bool TestCountPeople(HumanData.Group team)
	{
		if (null == countCompany)
		{
			InitCountPeopleDaily();
		}

		if (null != countCompany && countCompany.ContainsKey(team))
		{
			int count;
			// A group counts as short-handed when its living count is at or below its limit. For
			// example, farmers with 16 members give true and with 17 give false. Groups outside
			// these four always give false.
			switch (team)
			{
			case HumanData.Group.Knight:	count = 10;	break;
			case HumanData.Group.Striker:	count = 4;	break;
			case HumanData.Group.Gunner:	count = 10;	break;
			case HumanData.Group.Farmer:	count = 16;	break;
			default:
				return false;
			}

			if(countCompany[team] <= count)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 旅芸人では厳しいか
	/// </summary>
	public bool TestTravelPeople()
	{
		if (null == countCompany)
		{
			InitCountPeopleDaily();
		}

		if (null != countCompany && countCompany.ContainsKey(HumanData.Group.People))
		{
			int count = countCompany[HumanData.Group.People];
			// Fewer than 75 commoners always counts as tight. From 75 to 79 it counts only if any
			// of the four organisations is short-handed. At 80 or more it returns false.
			if (count < 75)
			{
				return true;
			}
			else if (count < 80)
			{
				List<HumanData.Group> list = new List<HumanData.Group>();
				list.Add(HumanData.Group.Knight);
				list.Add(HumanData.Group.Striker);
				list.Add(HumanData.Group.Gunner);
				list.Add(HumanData.Group.Farmer);

				// いずれかの組織が厳しい
				if (list.FindIndex(g => TestCountPeople(g)) >= 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 領主館を出て行く住人を退去させる
	/// </summary>
	/// <param name="exit">Exit.</param>
	public void ExpelLeaderHouse(List<HumanData> exit, AreaName from)
	{
		if (null != exit && 0 < exit.Count)
		{
			// First the distinct households of the people leaving are gathered; households already
			// listed are skipped by FamilyId.
			List<FamilyData> fdlist = new List<FamilyData>();;

			// 世帯を求める
			foreach (HumanData hb in exit)
			{
				FamilyData fd = hb.Familys;
				if (null != fd)
				{
					// すでにリストにある世帯は飛ばす
					if (0 < fdlist.Count && fdlist.FindIndex(lf => lf.FamilyId == fd.FamilyId) >= 0)
					{
						continue;
					}
					fdlist.Add(fd);
				}
			}

			// 世帯ごと、出て行く人を排除して仮住まいに移住させる
			if (0 < fdlist.Count)
			{
				foreach (FamilyData fd in fdlist)
				{
					// Iterates over a copy of the member ids so the family's own list can change
					// under ChangeNewHouse without disturbing this loop.
					List<uint> ls = (null != fd.ListFamilys) ? new List<uint>(fd.ListFamilys) : null;
					if (null != ls && 0 < ls.Count)
					{
						foreach (uint fdId in ls)
						{
							HumanData mh = WorldData.FindLifeHuman(fdId);
							if (null != mh)
							{
								if (AreaNameExt.IsEqual(mh.HomeArea, from))
								{
									// Members are matched by FamilyId against the exit list, not
									// by being in it themselves. The first living member in the
									// old house who matches is moved, then the rest of that family
									// is skipped.
									if (exit.FindIndex(e => e.FamilyId == mh.FamilyId) >= 0)
									{
										AreaName freeHouse = WorldData.FreeHouse;
										if (AreaNameExt.IsUnknown(freeHouse))
										{
											// With no free house left, the whole expulsion stops
											// here and the exit list is not cleared.
											return;
										}

										// 移住
										mh.ChangeNewHouse(freeHouse, false, false);
										break;
									}
								}
							}
						}

						// This empties a copy, not the family's own member list.
						ls.Clear();
						ls = null;
					}
				}
			}
			fdlist.Clear();
			fdlist = null;

			// Empties the caller's own list, since the same list object was passed in.
			exit.Clear();
			exit = null;
		}
	}

	/// <summary>
	/// 領主館から出て行くか
	/// </summary>
	public bool TestLeaderHouseExitFamily(HumanData man, HumanData top, AreaName lHouse)
	{
		// True only for a living, non-PvP adult in the leader's house who is outside the leader's
		// household and is neither a child nor a grandchild of the leader. A null top gives false.
		if (null != man && man.IsLiving && !man.IsEnemyPvP)
		{
			if (AreaNameExt.IsEqual(man.HomeArea, lHouse))
			{
				if (null != top)
				{
					// 領主と一つ屋根の下なら対象外
					if (top.FamilyId == man.FamilyId)
					{
						return false;
					}

					// 大人でなければ対象外
					if (!man.IsAdult)
					{
						 return false;
					}

					List<uint> parents = man.Profile.Parents;
					if (null != parents && 0 < parents.Count)
					{
						foreach (uint parentId in parents)
						{
							// Zero parent ids are ignored. A grandparent match is looked up
							// through the parent's profile.
							if (parentId > 0)
							{
								// 本人は領主の子
								if (parentId == top.ManId)
								{
									return false;
								}

								ProfileData parent = WorldData.FindProfile(parentId);
								if (null != parent)
								{
									List<uint> grandParents = parent.Parents;
									if (null != grandParents && 0 < grandParents.Count)
									{
										// 親の親に領主がいる
										if (grandParents.FindIndex(g => g == top.ManId) >= 0)
										{
											return false;
										}
									}
								}
							}
						}
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 対象の隣に移したら、クビにされそうか
	/// </summary>
	/// <returns><c>true</c>, if duda striker was tested, <c>false</c> otherwise.</returns>
	/// <param name="man">Man.</param>
	/// <param name="needF">Need F.</param>
	public bool TestDudaStriker(HumanData man, int needF)
	{
		// Dead or non-adult people give false. So do the king, priests, shrine maidens, and the
		// striker leader and the two successors.
		if (man.IsLiving && man.IsAdult)
		{
			if (	man.IsKing					// 王
				|| 	WorldData.Companys.Temples.IsPriest(man.ManId)
				||	WorldData.Companys.Temples.IsMiko(man.ManId)
				||	WorldData.Companys.Strikers.IsLeader(man)	// 団長
				||	WorldData.Companys.Strikers.IsSuccessor(man)	// 団長次期
				||	WorldData.Companys.Strikers.IsNextSuccessor(man)	// 団長次々期
				)
			{
				return false;
			}

			// 妻の場合は夫を見ないとダメ
			if (man.IsStriker)
			{
				HumanData hansam = man.GetHusband;
				if (null != hansam)
				{
					if (	WorldData.Companys.Strikers.IsLeader(hansam)	// 団長
						||	WorldData.Companys.Strikers.IsSuccessor(hansam)	// 団長次期
						||	WorldData.Companys.Strikers.IsNextSuccessor(hansam)	// 団長次々期
						)
					{
						return false;
					}

					// 妻を隣に住まわせるのに空き家が無い
					if (0 < needF && WorldData.CountFreeHouseNormal < needF)
					{
						return false;
					}
				}
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Write order must stay identical to the loading constructor's read order.
	/// </summary>
	public void Save5792()
	{
		Leaders.	Save5792();
		Knights.	Save5792();
		Gunners.	Save5792();
		Strikers.	Save5792();
		Temples.	Save5792();
		Farmers.	Save5792();
		Traveler.	Save5792();
		School.		Save5792();
		DDCup.		Save5792();
		FishCompe.	Save5792();
		Matches.	Save5792();
		Rivals.		Save5792();
	}

	public static CompanyData Load5792()
	{
		return new CompanyData(true);
	}
}

[System.Serializable]
public class CompanyFarmer
{
	[NonSerialized]
	private bool changed;
	/// <summary>
	/// Holds the farm members and their ranks; the persistent part, together with shopMan, is
	/// written by Save5792.
	/// </summary>
	private RankManager rankData;

	// 商店従事者
	private ManID shopMan;

	public CompanyFarmer()
	{
		changed = true;
		rankData = new RankManager();
	}

	protected CompanyFarmer(bool load)
	{
		changed = false;
		rankData = RankManager.Load5792();

		// Read after rankData because Save5792 writes it after rankData.
		shopMan		= SaveManager.ReadManID();
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	public List<HumanData> AllMembers
	{
		get { return rankData.AllMembers; }
	}

	public List<HumanData> NextMembers
	{
		get { return rankData.NextMembers; }
	}

	public HumanData GetMember(int index)
	{
		List<HumanData> ls = AllMembers;
		if (null != ls && index < ls.Count && index >= 0)
		{
			return ls[index];
		}
		return null;
	}

	/// <summary>
	/// Rank sizes: A holds 3, B holds 10, C holds 20, giving 33 members in all through totalCount.
	/// </summary>
	public static int CountArank
	{
		get { return 3; }
	}

	public static int CountBrank
	{
		get { return 10; }
	}

	public static int CountCrank
	{
		get { return 20; }
	}

	/// <summary>
	/// How many members SortFarm passes down for swapping out of the combined A+B band (3) and out
	/// of the C band (5).
	/// </summary>
	private int dropABcount
	{
		get { return 3; }
	}

	private int dropCcount
	{
		get { return 5; }
	}

	private int totalCount
	{
		get { return CountArank + CountBrank + CountCrank; }
	}

	/// <summary>
	/// 団長
	/// </summary>
	public HumanData Leader
	{
		get { return rankData.Leader; }
	}

	/// <summary>
	/// プレイヤーが商団主か
	/// </summary>
	public bool IsLeaderPC
	{
		get
		{
			HumanData man = Leader;
			return null != man && man.IsPlayer;
		}
	}

	/// <summary>
	/// 祀り上げ団長
	/// </summary>
	public HumanData EventLifeLeader(ScheduleSystem.EventLabel curEvt)
	{
		// The traditional-event flag is true for both the new-year event and the year-end event.
		bool trad = curEvt.IsNewYearEvent() || curEvt.IsYearEndEvent();

		return rankData.EventLifeLeader(curEvt, trad);
	}

	/// <summary>
	/// 食事の世話役
	/// </summary>
	public HumanData DietMember
	{
		get { return rankData.DietMember(totalCount); }
	}

	public HumanData ShopMan
	{
		// The shop worker is stored as a ManID and resolved to live data on each read; no worker
		// gives null.
		get { return (null == shopMan) ? null : shopMan.Data; }
	}

	/// <summary>
	/// 商店従事者か
	/// </summary>
	public bool IsShopMan(uint who)
	{
		return null != shopMan && shopMan.Who == who;
	}

	/// <summary>
	/// 離脱させる
	/// </summary>
	public void Kill(HumanData man)
	{
		changed = true;
		rankData.Kill(man);

		// 商店従事者なら外す
		if (null != shopMan && shopMan.Who == man.ManId)
		{
			shopMan = null;
		}
	}

	/// <summary>
	/// 入団する
	/// </summary>
	public int Add(HumanData man)
	{
		changed = true;
		// Passes the 33-member total alongside the new member to the rank manager.
		return rankData.Add(man, totalCount);
	}

	/// <summary>
	/// 新年が明け部員へのご祝儀
	/// </summary>
	public void SetupNewYear()
	{
		changed = true;

		rankData.SetupNewYear(HumanData.Group.Farmer);
	}

	/// <summary>
	/// 商会商団の主婦たちに現金給付
	/// </summary>
	public int FarmerSupportGold()
	{
		if (WorldData.SaveData.IsWorkFarm)
		{
			int gain;
			bool isPC = false;
			// Every member gets 5000 when the farm is emphasised and 2500 otherwise. The gain is
			// returned only if the player is a member, so non-member players see 0.
			if (WorldData.SaveData.IsEmphasisFarm)
			{
				gain = 5000;// 家庭への支給金増加
			}
			else
			{
				gain = 2500;
			}

			List<HumanData> ls = AllMembers;
			if (null != ls)
			{
				foreach (HumanData man in ls)
				{
					man.AddMoney(gain);
					if (man.IsPlayer)
					{
						isPC = true;
					}
				}
			}

			if (isPC)
			{
				return gain;
			}
		}
		return 0;
	}

	/// <summary>
	/// 次期団長を求める
	/// </summary>
	public HumanData NextChief()
	{
		return rankData.NextChief(true);
	}

	/// <summary>
	/// 新年のタイムアップのため、ランク分けを行う。
	/// </summary>
	/// <param name="nextKnights">Next knights.</param>
	public void SortFarm(List<ManID> nextKnights)
	{
		changed = true;

		// Ranks by yearly job points in descending order over a 13-seat A+B band (dropping 3) and
		// a 20-seat C band (dropping 5). The person it returns becomes the shop worker and earns
		// the FarmerMVP achievement; null leaves the post empty.
		HumanData nextMan = rankData.SwapRanker(WorldData.SortType.JobPointYearDescendingOrder, CountArank + CountBrank, dropABcount, CountCrank, dropCcount, null, nextKnights);
		if (null != nextMan)
		{
			shopMan = new ManID(nextMan);
			nextMan.CompleteAchievement(AchievementData.Kind.FarmerMVP);
		}
		else
		{
			shopMan = null;
		}
	}

	/// <summary>
	/// 補欠を求める
	/// </summary>
	/// <returns>The deputy.</returns>
	public HumanData ScanDeputy(List<HumanData> disables)
	{
		return rankData.ScanDeputy(disables);
	}

	/// <summary>
	/// 給与計算
	/// </summary>
	public int CalcPayroll(HumanData man)
	{
		float anRate;
		int bonus;

		// A and B pay Local × 3.0 + 10000, C pays × 2.75 + 5000, and anyone else pays × 2.5 +
		// 2500. For example, rank C with Local 1000 gives 7750.
		switch (man.RankGroup)
		{
		case FusionRank.A:
		case FusionRank.B:
			anRate	= 3.0f;
			bonus	= 10000;
			break;

		case FusionRank.C:
			anRate	= 2.75f;
			bonus	= 5000;
			break;
		default:
			anRate	= 2.5f;
			bonus	= 2500;
			break;
		}

		int local = (int)(man.JobPoint.Local * anRate + bonus);
		if (0 < local)
		{
			man.AddMoney(local);
		}
		return local;
	}

	/// <summary>
	/// 人数を数える
	/// </summary>
	public int CountLifeMember()
	{
		return rankData.CountLifeMember();
	}

	public void Save5792()
	{
		rankData.Save5792();
		SaveManager.Write(shopMan);
	}

	public static CompanyFarmer Load5792()
	{
		return new CompanyFarmer(true);
	}
}
