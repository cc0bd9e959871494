/*
 * Decides, for a scheduled event label on a given year and day, whether the event can be held and
 * who takes part, and ranks checked events against each other. CheckEnvironment builds a fresh
 * EventCheck and picks a case for the label. Each case grows a roster list through the static
 * helpers: addResult pulls in office holders chosen by chkAct flags, and addParents, addHomeFamily
 * and addIzoku add relatives and neighbours, while addList and addRange filter who may join. The
 * case then sets the area, the enabled flag and whether the player is a protagonist, reading the
 * shared WorldData state throughout. Callers read the result through the read-only properties and
 * SortCode.
 */
using System.Collections.Generic;

/// <summary>
/// Result of one environment check; within this class its fields are written only by the
/// constructor and CheckEnvironment.
/// </summary>
public class EventCheck
{
	/// <summary>
	/// Holds the label being checked, whether it can run, its roster, where it is held and whether
	/// the player is a protagonist; a disabled result keeps listHumans null.
	/// </summary>
	protected ScheduleSystem.EventLabel	what;
	protected bool			enableFlag;
	protected List<HumanData>	listHumans;
	protected AreaName		area;
	protected bool			isProtagonistPC;

	/// <summary>
	/// Starts as a disabled event with unknown label and area and no roster, which is what callers
	/// get back when a check finds no cast.
	/// </summary>
	public EventCheck()
	{ //コンストラクタ
		what = ScheduleSystem.EventLabel.Unknown;
		enableFlag = false;
		listHumans = null;
		area = AreaName.unknown;
		isProtagonistPC = false;
	}

	public ScheduleSystem.EventLabel What
	{
		get { return what; }
	}

	public bool IsEnable
	{
		get { return enableFlag; }
	}

	public List<HumanData> ListHumans
	{
		get { return listHumans; }
	}

	public AreaName Area
	{
		get { return area; }
	}

	/// <summary>
	/// Reports the protagonist flag only for an enabled event, so a disabled check never counts as
	/// the player's.
	/// </summary>
	public bool IsProtagonistPC
	{
		get {	return enableFlag && isProtagonistPC; } //ここでの PC は cPlayer
	}

	//イベントの優先度設定
	//プレイヤー参加は優先度上げる。エリアで絞る場合は優先度下げない。
	public int SortCode(bool testArea)
	{
		// Stacks bonuses into tiers: DailyAngel 40000, player as protagonist 20000, player
		// anywhere in the roster 10000, area filter 5000, then 1000 minus the label's numeric
		// value, so smaller labels win ties. For example, an enabled non-DailyAngel event with the
		// player as protagonist and in the roster, tested by area, with a label value of 12,
		// scores 20000 + 10000 + 5000 + 988 = 35988.
		int ret = 0;
		if( What == ScheduleSystem.EventLabel.DailyAngel ){ ret+=40000;	}
		if( IsProtagonistPC ){	ret+=20000;	}
		if( IsPlayersEvent ){	ret+=10000;	}
		if( testArea ){	ret+=5000; }
		ret += 1000 - (int)What;
		return ret;
	}

	public bool IsPlayersEvent
	{
		get	{
			// True when an enabled event has the player anywhere in its roster; unlike the prefix
			// scan at the end of CheckEnvironment, this searches the whole list.
			if( enableFlag && listHumans != null && listHumans.Count > 0 ){
				if( listHumans.FindIndex(delegate(HumanData h){return h.IsPlayer;}) >= 0 ){
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Returns the master priest unless that person is missing, dead, in critical condition, having
	/// a baby, or has the ManId passed in other. The slave is then returned without those health
	/// checks and is dropped only when it matches other, so callers may get a slave in poor
	/// condition, or null.
	/// </summary>
	static HumanData getPriest(uint other = 0)
	{
		HumanData ret = WorldData.Companys.Temples.GetPriestMaster;

		if( ret == null || !ret.IsLiving || ret.IsCriticalCondition || ret.IsHaveBaby || other == ret.ManId ){
			ret = WorldData.Companys.Temples.GetPriestSlave;
			if( ret != null && other == ret.ManId ){ ret = null; }
		}
		return ret;
	}

	/// <summary>
	/// Uses the same fallback as getPriest, over the miko master and slave.
	/// </summary>
	static HumanData getMiko(uint other = 0)
	{
		HumanData ret = WorldData.Companys.Temples.GetMikoMaster;
		if( ret == null || !ret.IsLiving || ret.IsCriticalCondition || ret.IsHaveBaby || other == ret.ManId ){
			ret = WorldData.Companys.Temples.GetMikoSlave;
			if( ret != null && other == ret.ManId ){ ret = null; }
		}
		return ret;
	}

	/// <summary>
	/// Appends add when it is living, passes the critical and baby filters unless the allow flags
	/// relax them, and its ManId is not already in result; otherwise proxy is tried under the same
	/// filters. An eligible primary that is already listed also falls through to proxy: if the king
	/// is already in result, the king's husband is added instead. result must be non-null whenever
	/// a candidate passes the filters.
	/// </summary>
	static void addList(List<HumanData> result, HumanData add, HumanData proxy = null, bool allowCritical = false, bool allowHaveBaby = false)
	{
		if( add != null && add.IsLiving ){
			if( allowCritical || !add.IsCriticalCondition ){
				if( allowHaveBaby || !add.IsHaveBaby ){
					if( result.FindIndex(delegate(HumanData h){return h.ManId == add.ManId;}) < 0 ){
						result.Add(add);
						return;
					}
				}
			}
		}
		if( proxy != null && proxy.IsLiving ){
			if (allowCritical || !proxy.IsCriticalCondition) {
				if (allowHaveBaby || !proxy.IsHaveBaby) {
					if (result.FindIndex(delegate(HumanData h) { return h.ManId == proxy.ManId; }) < 0) {
						result.Add(proxy);
					}
				}
			}
		}
	}

	/// <summary>
	/// Lists the labels for which addResult admits the king, or the husband as proxy, even in
	/// critical condition or while having a baby.
	/// </summary>
	public static bool IsKingEvent(ScheduleSystem.EventLabel eLabel)
	{
		switch( eLabel ){
		case ScheduleSystem.EventLabel.OpenDDCup:
		case ScheduleSystem.EventLabel.CloseDDCup:
		case ScheduleSystem.EventLabel.DragonDropCup1:
		case ScheduleSystem.EventLabel.DragonDropCup2:
		case ScheduleSystem.EventLabel.DragonSlayer:
		case ScheduleSystem.EventLabel.DragonBattle1:
		case ScheduleSystem.EventLabel.DragonBattle2:
		case ScheduleSystem.EventLabel.KnightNewYear:
		case ScheduleSystem.EventLabel.OpenKnight:
		case ScheduleSystem.EventLabel.CloseKnight:
		case ScheduleSystem.EventLabel.Graduation:
		case ScheduleSystem.EventLabel.Coronation:
		case ScheduleSystem.EventLabel.NewYear:
		case ScheduleSystem.EventLabel.StarDay:
		case ScheduleSystem.EventLabel.FarmerFestival:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Bit flags naming which office holders addResult should gather; callers OR several together,
	/// for example king|priest.
	/// </summary>
	[System.Flags]
	enum chkAct
	{
		none		= 0x00,
		king		= 0x01, //王様
		priest		= 0x02, //司祭
		miko		= 0x04, //巫女
		leaders		= 0x08, //ギルドカンパニー長
		judgeA		= 0x10, //ジャッジ A
		judgeB		= 0x20, //ジャッジ B
		judgeC		= 0x40,	//ジャッジ C
		prince		= 0x80,	//王子様
		knight		= 0x100,
		gunner		= 0x200,
		striker	= 0x400,
		farmer	= 0x800,
	};
	/// <summary>
	/// Creates the list when given null, then adds each selected office holder through addList in a
	/// fixed order: king or husband, prince or husband, priest, miko, leader members then the
	/// leader, judges A to C, and the knight, gunner, striker and farmer leaders. Missing or
	/// ineligible holders are skipped, so the counts callers compare, such as at least 2 for
	/// king|priest, tell how many were found.
	/// </summary>
	static List<HumanData> addResult(List<HumanData> result, chkAct flags, ScheduleSystem.EventLabel eLabel)
	{
		if( result == null ){ result = new List<HumanData>(); }
		if( ( flags & chkAct.king ) != 0 ){
			HumanData king = WorldData.SaveData.KingData.Data;
			if( king != null ){
				if( IsKingEvent(eLabel) ){
					// King events relax the health filters for the royal pair; elsewhere a king in
					// critical condition or having a baby is replaced by the husband when the
					// husband passes.
					addList(result, king, king.GetHusband, true, true);
				}else{
					addList(result, king, king.GetHusband);
				}
			}
		}
		if( ( flags & chkAct.prince ) != 0 ){
			HumanData prince = WorldData.SaveData.KingData.PrinceData;
			if( prince != null ){ addList(result, prince, prince.GetHusband); }
		}
		if( ( flags & chkAct.priest ) != 0 ){
			HumanData man = getPriest();
			addList(result, man);
		}
		if( ( flags & chkAct.miko ) != 0 ){
			HumanData man = getMiko();
			addList(result, man);
		}
		if( ( flags & chkAct.leaders ) != 0 ){
			// Leaders are admitted while having a baby but not in critical condition; the leader
			// comes after the members and is skipped if already among them.
			foreach( HumanData man in WorldData.Companys.Leaders.Members ){ addList(result, man, null, false, true); }
			addList(result, WorldData.Companys.Leaders.Leader, null, false, true);
		}
		if( ( flags & chkAct.judgeA ) != 0 ){ //min.626
			addList(result, WorldData.GetJudgeA);
		}
		if( ( flags & chkAct.judgeB ) != 0 ){ //min.626
			addList(result, WorldData.GetJudgeB);
		}
		if( ( flags & chkAct.judgeC ) != 0 ){ //min.626
			addList(result, WorldData.GetJudgeC);
		}
		if( ( flags & chkAct.knight ) != 0 ){
			addList(result, WorldData.Companys.Knights.Leader);
		}
		if( ( flags & chkAct.gunner ) != 0 ){
			addList(result, WorldData.Companys.Gunners.Leader);
		}
		if( ( flags & chkAct.striker ) != 0 ){
			addList(result, WorldData.Companys.Strikers.Leader);
		}
		if( ( flags & chkAct.farmer ) != 0 ){
			addList(result, WorldData.Companys.Farmers.Leader);
		}
		return result;
	}

	/// <summary>
	/// True when the dying person is the player, or the player is dead or IsDeadViewPC; with kitoku
	/// set, a player in critical condition also counts. With no player record, only the first test
	/// can succeed.
	/// </summary>
	static bool testDeadPC(HumanData dead, bool kitoku)
	{
		if( dead != null && dead.IsPlayer ){ return true; }
		HumanData player = WorldData.PlayerData;
		if( player != null ){
			if( !player.IsLiving || player.IsDeadViewPC ){ return true; }
			if( kitoku && player.IsCriticalCondition ){ return true; }
		}
		return false;
	}

	/// <summary>
	/// Adds each listed parent of man that FindHuman returns; addList ignores parents that are not
	/// found or that fail its filters. Returns result unchanged when man is null or has no parents.
	/// </summary>
	static List<HumanData> addParents(List<HumanData> result, HumanData man, bool allowHaveBaby = false)
	{
		List<uint> pars = ( man != null ) ? man.Profile.Parents : null;
		if( pars != null && pars.Count > 0 ){
			foreach( uint manId in pars ){ addList(result, WorldData.FindHuman(manId), null, false, allowHaveBaby); }
		}
		return result;
	}

	/// <summary>
	/// Adds parents for every person already in result. The loop walks a snapshot copy because
	/// adding to result while a foreach enumerates it would throw; this also means parents added
	/// here are not expanded in turn, so only one generation is added.
	/// </summary>
	static List<HumanData> addParents(List<HumanData> result, bool allowHaveBaby = false)
	{
		if( result != null && result.Count > 0 ){
			List<HumanData> temp = new List<HumanData>(result);
			foreach( HumanData family in temp ){
				result = addParents(result, family, allowHaveBaby);
			}
		}
		return result;
	}

	/// <summary>
	/// Adds every living person in the company list who is not a fetus, a baby or a PvP enemy and
	/// shares man's HomeArea, which can include man. A null man leaves result as it is.
	/// </summary>
	static List<HumanData> addHomeFamily(List<HumanData> result, HumanData man)
	{
		if( man != null && WorldData.Companys.ListHumans != null ){
			List<HumanData> temp = WorldData.Companys.ListHumans.FindAll(delegate(HumanData f){
				return f.IsLiving && !f.IsFetus && !f.IsBaby && !f.IsEnemyPvP && f.HomeArea == man.HomeArea;
			});
			if( temp != null && temp.Count > 0 ){
				foreach( HumanData node in temp ){ addList(result, node); }
			}
		}
		return result;
	}

	//子供
	//片方の親
	//ルームメイトまたはご近所さん
	static List<HumanData> addIzoku(List<HumanData> result, HumanData dead)
	{
		// Gathers mourners of dead in this order: parents, the household by home area, children
		// found by FindLifeHuman who are past fetus and baby, then one friend. The friend loop
		// stops at the first living non-baby friend even if addList rejects that person, so at
		// most one friend is added.
		if( dead != null ){
			result = addParents(result, dead);
			result = addHomeFamily(result, dead);

			List<uint> child = dead.Profile.Children;
			if( child != null && child.Count > 0 ){
				foreach( uint manId in child ){
					HumanData man = WorldData.FindLifeHuman(manId);
					if( man != null && !man.IsFetus && !man.IsBaby ){ addList(result, man); }
				}
			}
			if( dead.ListFriends != null ){
				for( int ii=0; ii<dead.ListFriends.Length; ii++ ){
					if( dead.ListFriends[ii].Data != null ){
						HumanData man = dead.ListFriends[ii].Data.GetHuman;
						if( man != null && man.IsLiving && !man.IsFetus && !man.IsBaby ){
							addList(result, man);
							break;
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Appends each living, non-critical member of add without the duplicate check that addList
	/// makes. The list is created only when add has members, so a null result with an empty add
	/// comes back null, and callers test for that.
	/// </summary>
	static List<HumanData> addRange(List<HumanData> result, List<HumanData> add)
	{
		if( add != null && add.Count > 0 ){
			if( result == null ){ result = new List<HumanData>(); }
			foreach( HumanData man in add ){
				if( man.IsLiving && !man.IsCriticalCondition ){ result.Add(man); }
			}
		}
		return result;
	}

	//プロローグを発生させる場合 true を返す
	//イベント委譲用の新しいイベントを自分に上書きされた場合など
	public static bool updateProtagonist(ScheduleSystem.EventLabel eLabel, HumanData man)
	{
		// Returns false for every label and person.
		return false;
	}

	//巫女・司祭・お妃の検索
	//詳細判定は CheckEnvironment にて
	public static HumanData FindTemple5143(bool isMale, uint mosyuId)
	{
		// Prefers the king, then the king's husband, when that person is not mosyuId, is living,
		// adult, not critical, not having a baby, not temple staff, and of the sex asked for;
		// isMale != false is the same as isMale. Otherwise every such person in the company list
		// is collected, and the one with the smallest BirthDay.Value is returned, or null when
		// none qualifies.
		HumanData king = WorldData.SaveData.KingData.Data;
		if( king != null ){
			if( king.ManId != mosyuId && king.IsLiving && king.IsAdult && !king.IsCriticalCondition && !king.IsHaveBaby && !king.IsTemple ){
				if( ( king.IsMale && isMale != false ) || ( king.IsFemale && !isMale ) ){ return king; }
			}
			king = king.GetHusband;
			if( king != null && king.ManId != mosyuId && king.IsLiving && king.IsAdult && !king.IsCriticalCondition && !king.IsHaveBaby && !king.IsTemple ){
				if( ( king.IsMale && isMale != false ) || ( king.IsFemale && !isMale ) ){ return king; }
			}
		}

		List<HumanData> result = new List<HumanData>();
		foreach( HumanData man in WorldData.Companys.ListHumans ){
			if( man.ManId != mosyuId && man.IsLiving && man.IsAdult && !man.IsCriticalCondition && !man.IsHaveBaby && !man.IsTemple ){
				if( ( man.IsMale && isMale != false ) || ( man.IsFemale && !isMale ) ){ result.Add(man); }
			}
		}
		if( result.Count > 0 ){
			// Ascending order by BirthDay.Value puts the smallest value first; for values 300, 120
			// and 210 the comparer orders them 120, 210, 300, and index 0 yields 120.
			result.Sort( delegate(HumanData x, HumanData y){ return x.BirthDay.Value - y.BirthDay.Value; } );
			return result[0];
		}
		return null;
	}

	//対象カンパニーの対象人物を検索
	//プレイヤー有り無しの場合の差を作る
	public static EventCheck CheckEnvironment(ScheduleSystem.EventLabel eLabel, int year, int day)
	{
		// Builds the result for one label: each case fills roster, the area and eventPibot, and
		// may set isProtagonistPC directly, then the shared tail stores the roster or disables the
		// event. Most cases run only when the saved current year equals year, and several only
		// when day is today or tomorrow.
		EventCheck result = new EventCheck();
		result.what = eLabel;
		result.enableFlag = false;
		List<HumanData>	roster = null; //名簿
		List<HumanData>	knights = null; //ナイト

		int today = WorldData.SaveData.Today.ValueDay;

		HumanData man;

		// Number of leading roster entries checked for the player at the end; 0 skips that check,
		// and cases that set it to roster.Count check everyone.
		int eventPibot = 0; //プレイヤーイベント判定に用いる関係者の類別

		switch( eLabel ){
		case ScheduleSystem.EventLabel.Funeral:
			if( WorldData.SaveData.Today.ValueYear == year ){
				ManID dead = null;
				// Only a death recorded for today produces a funeral; on any other day dead stays
				// null and the event remains disabled.
				if( today == day ){ dead = WorldData.SaveData.TodayDead; }
				if( dead != null && dead.Data != null ){
					result.area = AreaName.area_catacombe;
					roster = new List<HumanData>();
					roster.Add(dead.Data);
					HumanData mosyu = WorldData.ScanMosyu(eLabel);
					// mosyu is added directly, then cleared unless it is temple staff, so the
					// branch below finds replacements around a temple mosyu, while the else branch
					// takes the usual priest and miko.
					if( mosyu != null ){ roster.Add(mosyu); if( !mosyu.IsTemple ){ mosyu=null; } }
					if( mosyu != null ){
						HumanData priest = getPriest(mosyu.ManId);
						// getPriest can return the slave without health checks, so its result is
						// tested again here, and FindTemple5143 fills in when the test fails.
						if( priest == null || !priest.IsLiving || priest.IsCriticalCondition || priest.IsHaveBaby || mosyu.ManId == priest.ManId ){
							priest = FindTemple5143(true, mosyu.ManId);
						}
						if( priest != null ){ addList(roster, priest); }
						priest = getMiko(mosyu.ManId);
						if( priest == null || !priest.IsLiving || priest.IsCriticalCondition || priest.IsHaveBaby || mosyu.ManId == priest.ManId ){
							priest = FindTemple5143(false, mosyu.ManId);
						}
						if( priest != null ){ addList(roster, priest); }
					}else{
						roster = addResult(roster, chkAct.priest|chkAct.miko, eLabel);
					}
					roster = addIzoku(roster, dead.Data);
					// kitoku is false here, so a player who is merely in critical condition does
					// not become the funeral's protagonist, unlike in the Critical case.
					if( testDeadPC(dead.Data, false) ){
						if( roster.FindIndex(delegate(HumanData d){return d.IsPlayer;}) < 0 ){
							// The player is added only when absent, so the roster holds the player
							// at most once.
							roster.Add(WorldData.PlayerData);
						}
						result.isProtagonistPC = true; //プロローグ発生
					}
					result.enableFlag = true;
					// When a non-temple mosyu is found and both offices are filled, the four
					// entries scanned are the dead, mosyu, priest and miko.
					eventPibot = 4;
				}
			}
			break;
		case ScheduleSystem.EventLabel.Critical:
			if( WorldData.SaveData.Today.ValueYear == year ){
				ManID dead = null;
				// The Critical event for today is driven by TomorrowDead and is held at that
				// person's BedArea.
				if( today == day ){ dead = WorldData.SaveData.TomorrowDead; }
				if( dead != null && dead.Data != null ){
					result.area = dead.Data.BedArea;
					roster = new List<HumanData>();
					roster.Add(dead.Data);
					roster = addResult(roster, chkAct.priest, eLabel);
					roster = addResult(roster, chkAct.miko, eLabel);
					roster = addIzoku(roster, dead.Data);
					// kitoku is true here, so a player in critical condition also becomes the
					// protagonist.
					if( testDeadPC(dead.Data, true) ){
						if( roster.FindIndex(delegate(HumanData d){return d.IsPlayer;}) < 0 ){
							roster.Add(WorldData.PlayerData);
						}
						result.isProtagonistPC = true; //プロローグ発生
					}
					result.enableFlag = true;
					// Scans the dying person and the next entry, which is the priest when one was
					// found.
					eventPibot = 2;
				}
			}
			break;
		case ScheduleSystem.EventLabel.Born:
			if( WorldData.SaveData.Today.ValueYear == year ){
				ManID newMan = null;
				if( today == day ){ newMan = WorldData.SaveData.TodayBorn; }
				if( newMan != null && newMan.Data != null ){
					result.area = newMan.Data.BedArea;
					roster = new List<HumanData>();
					roster.Add(newMan.Data);
					// The newborn is listed first and the miko second, so eventPibot 2 covers
					// those two when the miko is found.
					roster = addResult(roster, chkAct.miko, eLabel);
					//中にはまだ赤ちゃんの子供がいるかもしれないので、親の方を探す
					if( newMan.Data.GetHusband != null ){
						// Adds GetHusband of the newborn record and that person's parents before
						// the newborn's own parents.
						addList(roster, newMan.Data.GetHusband);
						roster = addParents(roster, newMan.Data.GetHusband);
					}
					roster = addParents(roster, newMan.Data);
					result.enableFlag = true;
					eventPibot = 2;
				}
			}
			break;
		case ScheduleSystem.EventLabel.Admission:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = WorldData.Companys.School.Kindergarten();
				if( roster != null && roster.Count > 0 ){
					// Kindergarten entrants come first, then their parents (allowed while having a
					// baby), then the priest; the player scan spans the whole roster.
					roster = addParents(roster, true);
					roster = addResult(roster, chkAct.priest, eLabel);
					result.area = AreaName.area_school;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.School:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = WorldData.Companys.School.AllStudents;
				if( roster != null && roster.Count > 0 ){
					man = WorldData.Companys.School.GetTodayTeacher;
					// The event needs both students and today's teacher; the teacher is appended
					// last and makes the player protagonist when the teacher is the player.
					if( man != null ){
						roster.Add(man);
						result.area = AreaName.area_classroom;
						result.enableFlag = true;
						if( man.IsPlayer ){ result.isProtagonistPC = true; }
						// Only the first roster entry is scanned, and that entry is a student, not
						// the teacher.
						eventPibot = 1;
					}
				}
			}
			break;
		case ScheduleSystem.EventLabel.Graduation:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = WorldData.Companys.School.Student3rd;
				if( roster != null && roster.Count > 0 ){
					roster = addParents(roster);
					roster = addResult(roster, chkAct.king|chkAct.priest, eLabel);
					result.area = AreaName.area_thrones;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.Coronation:
			// There is no year check here. A holiday day yields no roster and so a disabled event.
			// On the day itself the ceremony is built only before the coronation has happened and
			// when a king exists. When the day is tomorrow and the king is critical, the prince
			// side is gathered instead.
			if( GameDate.IsHolidayValue(day) ){
				//年末パーティ
			}else if( today == day ){
				//戴冠式
				if( !WorldData.SaveData.KingData.IsCoronation && WorldData.SaveData.KingData.Data != null ){
					roster = addResult(null, chkAct.king|chkAct.priest|chkAct.miko|chkAct.knight|chkAct.gunner|chkAct.striker|chkAct.farmer, eLabel);
					roster = addHomeFamily(roster, WorldData.SaveData.KingData.Data);
					roster = addHomeFamily(roster, WorldData.SaveData.KingData.PrinceData);
					roster = addParents(roster, WorldData.SaveData.KingData.Data);
				}
			}else if( today + 1 == day && WorldData.SaveData.KingData.Data != null && WorldData.SaveData.KingData.Data.IsCriticalCondition ){
				//王子様が代理
				roster = addResult(null, chkAct.priest|chkAct.miko|chkAct.prince|chkAct.knight|chkAct.gunner|chkAct.striker|chkAct.farmer, eLabel);
				roster = addHomeFamily(roster, WorldData.SaveData.KingData.Data);
				roster = addHomeFamily(roster, WorldData.SaveData.KingData.PrinceData);
				roster = addParents(roster, WorldData.SaveData.KingData.PrinceData);
			}
			if( roster != null && roster.Count > 0 ){
				result.area = AreaName.area_thrones;
				result.enableFlag = true;
				// The player is protagonist when the king is the player or the current priest or
				// miko is the player; getPriest and getMiko are evaluated again for each test.
				if( WorldData.SaveData.KingData.IsKingPC || ( getPriest() != null && getPriest().IsPlayer ) || ( getMiko() != null && getMiko().IsPlayer ) ){
					result.isProtagonistPC = true;
				}
			}
			break;
		case ScheduleSystem.EventLabel.MarriagePartA:
		case ScheduleSystem.EventLabel.MarriagePartB:
			{
				WeddingData.Info wedding = WorldData.WeddingSchedules.TestMarryDay(year, day);
				// Both partners must be known. They lead the roster, followed by the priest, each
				// partner's parents, each partner's household, and the friends returned by
				// ScanFriendTodaySinro and ScanFriendTodaySinpu; eventPibot 3 covers the female
				// partner, the male partner and the priest when found.
				if( wedding != null && wedding.Female != null && wedding.Male != null ){
					roster = new List<HumanData>();
					roster.Add(wedding.Female);
					roster.Add(wedding.Male);

					roster = addResult(roster, chkAct.priest, eLabel);
					//神官かお妃の様子を見るなら親や知人を含める必要がある
					roster = addParents(roster, wedding.Female);
					roster = addParents(roster, wedding.Male);

					//※知人まで検索したら人数が多すぎるので、巫女検索は廃止。
					roster = addHomeFamily(roster, wedding.Female);
					roster = addHomeFamily(roster, wedding.Male);

					if( ( man = WorldData.ScanFriendTodaySinro() ) != null ){ addList(roster, man); }
					if( ( man = WorldData.ScanFriendTodaySinpu() ) != null ){ addList(roster, man); }

					result.area = AreaName.area_altar;
					result.enableFlag = true;
					eventPibot = 3;
				}
				break;
			}
		case ScheduleSystem.EventLabel.OpenKnight:
			// There is no year check here. The king (or husband) and the priest must both be
			// found, and the knight list must be non-empty; RemoveAll drops judge B from the list
			// obtained from AllMembers before it is merged.
			roster = addResult(null, chkAct.king|chkAct.priest, eLabel);
			if( roster != null && roster.Count >= 2 ){
				knights = WorldData.Companys.Knights.AllMembers;
				if( knights != null && knights.Count > 0 ){
					HumanData judge = WorldData.GetJudgeB;
					if( judge != null ){
						knights.RemoveAll(delegate(HumanData b){return (b.ManId==judge.ManId);});
					}
					roster = addRange(roster, knights);
					result.area = AreaName.area_arena1;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.KnightCup1:
		case ScheduleSystem.EventLabel.KnightCup2:
			if( WorldData.SaveData.Today.ValueYear == year ){
				if( today == day ){
					// When the event day is today, the pairing is fetched for day; when it is
					// tomorrow, GetPairFighter is called with day + 1. Any other day leaves
					// knights null, so addRange returns null and the event stays disabled.
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, day);
				}else if( today + 1 == day ){
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, day + 1);
				}
				roster = addRange(null, knights);
				// On day 22 the king is added; addResult creates the list when no fighter was
				// found, so the king alone can enable the event.
				if( day == 22 ){ roster = addResult(roster, chkAct.king, eLabel); } //min.623
				if( roster != null && roster.Count > 0 ){
					roster = addResult(roster, chkAct.priest, eLabel);
					result.area = AreaName.area_arena1;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.CloseKnight:
			if( WorldData.SaveData.Today.ValueYear == year ){
				if( today == day ){
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, day);
				}else if( today + 1 == day ){
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, day + 1);
				}
				roster = addRange(null, knights);
				if( roster != null && roster.Count > 0 ){
					roster = addResult(roster, chkAct.king|chkAct.priest, eLabel);
					result.area = AreaName.area_arena1;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.OpenChoose:
		case ScheduleSystem.EventLabel.CloseChoose:
			if( WorldData.SaveData.Today.ValueYear == year ){
				if( today == day ){
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Choose, day);
				}else if( today + 1 == day ){
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Choose, day + 1);
				}
				roster = addRange(null, knights);
				if( roster != null && roster.Count > 0 ){
					roster = addResult(roster, chkAct.judgeA, eLabel);
					// Judge A always joins; judge B joins only for OpenChoose.
					if( eLabel == ScheduleSystem.EventLabel.OpenChoose ){ roster = addResult(roster, chkAct.judgeB, eLabel); } //min.608 min.622
					result.area = AreaName.area_arena3;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.ChooseCup1:
		case ScheduleSystem.EventLabel.ChooseCup2:
			if( WorldData.SaveData.Today.ValueYear == year ){
				if( today == day ){
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Choose, day);
				}else if( today + 1 == day ){
					knights = WorldData.Companys.Knights.GetPairFighter(CompanyKnight.Category.Choose, day + 1);
				}
				roster = addRange(null, knights);
				if( roster != null && roster.Count > 0 ){
					roster = addResult(roster, chkAct.judgeB, eLabel);
					// Judge B joins every bout; judge A also joins on day 22.
					if( day == 22 ){ roster = addResult(roster, chkAct.judgeA, eLabel); }
					result.area = AreaName.area_arena3;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.OpenStrikersLeague:
			// Enabled with no year or day test; addResult creates the list when there are no
			// strikers, so roster is never null here and the event stays enabled.
			result.area = AreaName.area_arena2;
			result.enableFlag = true;
			roster = addRange(null, WorldData.Companys.Strikers.AllMembers);
			roster = addResult(roster, chkAct.judgeC, eLabel);
			eventPibot = roster.Count;
			break;
		case ScheduleSystem.EventLabel.StrikersLeague1:
		case ScheduleSystem.EventLabel.StrikersLeague2:
			if( WorldData.SaveData.Today.ValueYear == year ){
				List<HumanData> strikers;
				if( today == day ){
					strikers = WorldData.Companys.Strikers.GetPairFighter(day);
				}else if( today + 1 == day ){
					strikers = WorldData.Companys.Strikers.GetPairFighter(day + 1);
				}else{
					strikers = null;
				}
				roster = addRange(null, strikers);
				if( roster != null && roster.Count > 0 ){
					roster = addResult(roster, chkAct.judgeC, eLabel);
					result.area = AreaName.area_arena2;
					result.enableFlag = true;
					eventPibot = roster.Count;
					// The full striker membership is appended after eventPibot is fixed, so the
					// player scan covers only the pair and judge C.
					if( day == 22 ){
						roster = addRange(roster, WorldData.Companys.Strikers.AllMembers);
					}
				}else if( day == 22 ){
					// With no pair on day 22 the event still runs with judge C and all members;
					// eventPibot 1 scans only the first entry.
					roster = addResult(null, chkAct.judgeC, eLabel);
					roster = addRange(roster, WorldData.Companys.Strikers.AllMembers);
					result.area = AreaName.area_arena2;
					result.enableFlag = true;
					eventPibot = 1;
				}
			}
			break;
		case ScheduleSystem.EventLabel.CloseStrikersLeague:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.judgeC, eLabel);
				// A league winner is required; judge C, when found, comes before the winner.
				if( ( man = WorldData.Companys.Strikers.LeagueWinner ) != null ){
					addList(roster, man);
					result.area = AreaName.area_arena2;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.DragonSlayer:
			if( WorldData.SaveData.Today.ValueYear == year ){
				if( (man = WorldData.Companys.DDCup.TournamentWinner) != null && man.IsLiving ){
					roster = new List<HumanData>();
					// The living tournament winner is admitted even while having a baby, followed
					// by the king and then the priest.
					addList(roster, WorldData.Companys.DDCup.TournamentWinner, null, false, true);
					if( roster != null && roster.Count > 0 ){
						roster = addResult(roster, chkAct.king, eLabel);
						roster = addResult(roster, chkAct.priest, eLabel);
						result.area = AreaName.area_arena1;
						result.enableFlag = true;
						eventPibot = roster.Count;
					}
				}
			}
			break;
		case ScheduleSystem.EventLabel.DragonBattle1:
		case ScheduleSystem.EventLabel.DragonBattle2:
			if( WorldData.SaveData.Today.ValueYear == year ){
				// Enabled for the current year even with an empty roster; the winner joins only
				// when living and not critical.
				roster = new List<HumanData>();
				HumanData winner = WorldData.Companys.DDCup.TournamentWinner;
				if( winner != null && winner.IsLiving && !winner.IsCriticalCondition ){
					roster.Add(winner);
				}
				roster = addResult(roster, chkAct.king|chkAct.priest, eLabel);
				result.area = AreaName.area_arena1;
				result.enableFlag = true;
				eventPibot = roster.Count;
			}
			break;
		case ScheduleSystem.EventLabel.OpenDDCup:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.king|chkAct.priest, eLabel);
				// The king and the priest must both be found before the DDCup fighters are added
				// through addList.
				if( roster != null && roster.Count >= 2 ){
					foreach(HumanData node in WorldData.Companys.DDCup.Fighters ){ addList(roster, node); }
					result.area = AreaName.area_arena1;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.DragonDropCup1:
		case ScheduleSystem.EventLabel.DragonDropCup2:
			if( WorldData.SaveData.Today.ValueYear == year ){
				if( today == day ){
					knights = WorldData.Companys.DDCup.GetPairFighter(day);
				}else if( today + 1 == day ){
					knights = WorldData.Companys.DDCup.GetPairFighter(day + 1);
				}
				roster = addRange(null, knights);
				if( roster != null && roster.Count > 0 ){
					//審判はバグだし司祭は関係ないためチェックしない。が、ドラゴン降臨長はイベントに関わっているので検索。
					roster = addResult(roster, chkAct.priest, eLabel); //min.624
					// On day 17 the king is added as well.
					if( day == 17 ){ roster = addResult(roster, chkAct.king, eLabel); } //min.626
					result.area = AreaName.area_arena1;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.CloseDDCup:
			if( WorldData.SaveData.Today.ValueYear == year ){
				if( today == day ){
					knights = WorldData.Companys.DDCup.GetPairFighter(day);
				}else if( today + 1 == day ){
					knights = WorldData.Companys.DDCup.GetPairFighter(day + 1);
				}
				roster = addRange(null, knights);
				if( roster != null && roster.Count > 0 ){
					roster = addResult(roster, chkAct.king|chkAct.priest, eLabel);
					result.area = AreaName.area_arena1;
					result.enableFlag = true;
					eventPibot = roster.Count;
				}
			}
			break;
		case ScheduleSystem.EventLabel.Assembly:
		case ScheduleSystem.EventLabel.AssemblyPartB:
		case ScheduleSystem.EventLabel.AssemblyPartC:
		case ScheduleSystem.EventLabel.AssemblyPartD:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.king, eLabel);
				if( roster != null && roster.Count > 0 ){ //王様がいない場合は演者検索を行わない。リーダーのみ。
					// Leaders are gathered into a separate list and appended with AddRange, which
					// does not check against the king already present; at least one leader is
					// required.
					List<HumanData> leaders = addResult(null, chkAct.leaders, eLabel);
					if( leaders != null && leaders.Count > 0 ){
						roster.AddRange(leaders);
						result.area = AreaName.area_parliament;
						result.enableFlag = true;
						eventPibot = roster.Count;
					}
				}
			}
			break;
		case ScheduleSystem.EventLabel.President:
		case ScheduleSystem.EventLabel.PresidentPartB:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.king, eLabel);
				if( roster != null && roster.Count > 0 ){ //王様がいない場合は演者検索を行わない。リーダーのみ。
					List<HumanData> leaders = addResult(null, chkAct.leaders, eLabel);
					if( leaders != null && leaders.Count > 0 ){
						roster.AddRange(leaders);
						// Works as Assembly does, with the priest added after the leaders.
						roster = addResult(roster, chkAct.priest, eLabel);
						result.area = AreaName.area_parliament;
						result.enableFlag = true;
						eventPibot = roster.Count;
					}
				}
			}
			break;
		case ScheduleSystem.EventLabel.StarDay:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.king|chkAct.priest, eLabel);
				if( roster != null && roster.Count >= 2 ){
					roster = addResult(roster, chkAct.knight|chkAct.gunner|chkAct.striker|chkAct.farmer, eLabel);
					result.area = AreaName.area_altar;
					result.enableFlag = true;
					// eventPibot stays 0 here, so only the king or priest being the player marks
					// the protagonist.
					if( WorldData.SaveData.KingData.IsKingPC || ( getPriest() != null && getPriest().IsPlayer ) ){ result.isProtagonistPC = true; }
				}
			}
			break;
		case ScheduleSystem.EventLabel.NewYear:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.king|chkAct.priest|chkAct.miko, eLabel);
				// All three offices must be found; addResult adds one person per office, so the
				// first three entries are exactly those holders, and eventPibot 3 scans them.
				if( roster != null && roster.Count >= 3 ){
					roster = addResult(roster, chkAct.knight|chkAct.gunner|chkAct.striker|chkAct.farmer, eLabel);
					roster = addHomeFamily(roster, WorldData.SaveData.KingData.Data);
					roster = addHomeFamily(roster, WorldData.SaveData.KingData.PrinceData);
					result.area = AreaName.area_thrones;
					result.enableFlag = true;
					eventPibot = 3;
				}
			}
			break;
		case ScheduleSystem.EventLabel.Contest:
		case ScheduleSystem.EventLabel.ContestPartB:
		case ScheduleSystem.EventLabel.ContestPartC:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.miko, eLabel);
				if( roster != null && roster.Count > 0 ){
					List<HumanData> maleMembers = WorldData.SaveData.ListEnaMembersMale;
					List<HumanData> femaleMembers = WorldData.SaveData.ListEnaMembersFemale;
					// The miko must be found, and both the male and female member lists must be
					// non-empty, before any members are added.
					if( maleMembers != null && maleMembers.Count > 0 && femaleMembers != null && femaleMembers.Count > 0 ){
						foreach( HumanData node in maleMembers ){ addList(roster, node); }
						foreach( HumanData node in femaleMembers ){ addList(roster, node); }
						result.area = AreaName.area_arena1;
						result.enableFlag = true;
						eventPibot = roster.Count;
					}
				}
			}
			break;
		case ScheduleSystem.EventLabel.KnightNewYear:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = WorldData.Companys.Knights.AllMembers;
				if( roster != null && roster.Count > 0 ){
					result.area = AreaName.area_castlegarden;
					result.enableFlag = true;
					// The return value is ignored: with a non-null roster, addResult adds the king
					// into that same list and returns it.
					addResult(roster, chkAct.king, eLabel);
					// eventPibot is 0, so only a player king or a player knight leader marks the
					// protagonist.
					if( WorldData.SaveData.KingData.IsKingPC || WorldData.Companys.Knights.IsLeaderPC ){ result.isProtagonistPC = true; }
				}
			}
			break;
		case ScheduleSystem.EventLabel.KnightYearEnd:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = WorldData.Companys.Knights.AllMembers;
				if( roster != null && roster.Count > 0 ){
					result.area = AreaName.area_castlegarden;
					result.enableFlag = true;
					if( WorldData.Companys.Knights.IsLeaderPC ){ result.isProtagonistPC = true; }
				}
			}
			break;
		case ScheduleSystem.EventLabel.StrikersNewYear:
		case ScheduleSystem.EventLabel.StrikersYearEnd:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = WorldData.Companys.Strikers.AllMembers;
				if( roster != null && roster.Count > 0 ){
					result.area = AreaName.area_workshop_s;
					result.enableFlag = true;
					if( WorldData.Companys.Strikers.IsLeaderPC ){ result.isProtagonistPC = true; }
				}
			}
			break;
		case ScheduleSystem.EventLabel.GunnerNewYear:
		case ScheduleSystem.EventLabel.GunnerYearEnd:
			//バグっているので規則に従わない
			if( WorldData.SaveData.Today.ValueYear == year ){
				// Uses CurrentMembers rather than AllMembers, and only a player leader marks the
				// protagonist.
				roster = WorldData.Companys.Gunners.CurrentMembers;
				if( roster != null && roster.Count > 0 ){
					result.area = AreaName.area_hall;
					result.enableFlag = true;
					if( WorldData.Companys.Gunners.IsLeaderPC ){ result.isProtagonistPC = true; }
				}
			}
			break;
		case ScheduleSystem.EventLabel.GunnerElection:
		case ScheduleSystem.EventLabel.GunnerElectionPartB:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = WorldData.Companys.Gunners.CurrentMembers;
				if( roster != null && roster.Count > 0 ){
					roster = addResult(roster, chkAct.priest, eLabel);
					result.area = AreaName.area_hall;
					result.enableFlag = true;
					// A player priest takes precedence; otherwise any player among VoteMember
					// makes the player protagonist.
					if( getPriest() != null && getPriest().IsPlayer ){ result.isProtagonistPC = true; }
					else{
						List<HumanData> vote = WorldData.Companys.Gunners.VoteMember();
						if( vote != null && vote.Count > 0 ){
							if( vote.FindIndex(delegate(HumanData v){return v.IsPlayer;}) >= 0 ){ result.isProtagonistPC = true; }
						}
					}
				}
			}
			break;
		case ScheduleSystem.EventLabel.FarmerNewYear:
		case ScheduleSystem.EventLabel.FarmerWheatCropBeg:
		case ScheduleSystem.EventLabel.FarmerWheatCropEnd:
		case ScheduleSystem.EventLabel.FarmerFruitCropBeg:
		case ScheduleSystem.EventLabel.FarmerFruitCropEnd:
		case ScheduleSystem.EventLabel.FarmerWheatPlantBeg:
		case ScheduleSystem.EventLabel.FarmerWheatPlantEnd:
		case ScheduleSystem.EventLabel.FarmerYearEnd:
			if( WorldData.SaveData.Today.ValueYear == year ){
				// Held at the farm street for any non-empty farmer roster; only a player leader
				// marks the protagonist.
				roster = WorldData.Companys.Farmers.AllMembers;
				if( roster != null && roster.Count > 0 ){
					result.area = AreaName.area_farmstreet;
					result.enableFlag = true;
					if( WorldData.Companys.Farmers.IsLeaderPC ){ result.isProtagonistPC = true; }
				}
			}
			break;
		case ScheduleSystem.EventLabel.FarmerFestival:
			if( WorldData.SaveData.Today.ValueYear == year ){
				roster = addResult(null, chkAct.king|chkAct.priest, eLabel);
				if( roster != null && roster.Count >= 2 ){
					// The gossip king and queen join after the king and priest, so eventPibot 2
					// scans only those first two.
					if( ( man = WorldData.GetGossipEnaKing ) != null ){ addList(roster, man); }
					if( ( man = WorldData.GetGossipEnaQueen ) != null ){ addList(roster, man); }
					roster = addResult(roster, chkAct.knight|chkAct.gunner|chkAct.striker|chkAct.farmer, eLabel);
					result.area = AreaName.area_altar;
					result.enableFlag = true;
					eventPibot = 2;
				}
			}
			break;
		case ScheduleSystem.EventLabel.Festival1:
			if( WorldData.SaveData.Today.ValueYear == year ){
				// The priest comes first if found, then the human of every ranked fish entry,
				// admitted while having a baby; the event needs a non-empty ranking but not a
				// priest.
				roster = addResult(null, chkAct.priest, eLabel); //司祭 or 勝者 or 将来担う相手
				if( roster != null && roster.Count >= 0 ){
					List<FishingCompetition.FishInfo>	fish = WorldData.Companys.FishCompe.FishRanking;
					if( fish != null && fish.Count > 0 ){
						foreach( FishingCompetition.FishInfo info in fish ){
							if( info.Human != null ){ addList(roster, info.Human, null, false, true); } //釣り大会参加者全員
						}
						result.area = AreaName.area_altar;
						result.enableFlag = true;
						eventPibot = roster.Count;
					}
				}
			}
			break;
		case ScheduleSystem.EventLabel.NewMikoMaster:
		case ScheduleSystem.EventLabel.NewMikoSlave:
		case ScheduleSystem.EventLabel.NewPriestMaster:
		case ScheduleSystem.EventLabel.NewPriestSlave:
		case ScheduleSystem.EventLabel.NextStriker:
			// Held only when an office is handed on: the successor, then the one who leaves.
			ScheduleSystem.EventFromTalk talk = GameSystem.Instance.ScheduleManager.FindTalkEventArg(eLabel.ToString());
			if( talk != null ){
				roster = new List<HumanData>();
				if( talk.Animal2 != null ){ addList(roster, talk.Animal2.GetHuman); }
				addList(roster, talk.Animal1.GetHuman);
				// NextStriker is held in the striker workshop, and the other successions at the
				// altar.
				result.area = eLabel == ScheduleSystem.EventLabel.NextStriker ? AreaName.area_workshop_s : AreaName.area_altar;
				result.enableFlag = true;
				eventPibot = roster.Count;
			}
			break;
		case ScheduleSystem.EventLabel.DailyAngel:
			// Always enabled with the player alone as protagonist, which gives it SortCode's
			// largest bonus.
			roster = new List<HumanData>();
			roster.Add(WorldData.PlayerData);
			result.isProtagonistPC = true;
			result.enableFlag = true;
			eventPibot = 1;
			break;
		default:
			// Any other label is enabled with an empty roster and no player scan.
			roster = new List<HumanData>();
			result.enableFlag = true;
			break;
		}
		// In the shared tail, an enabled case that left roster null is switched off; otherwise the
		// roster is stored. The prefix scan runs only when no case set the protagonist and
		// eventPibot fits the roster: with eventPibot 2 and roster [dying person, priest, parent],
		// only the first two are checked, so a player who is the parent does not count.
		if( result.enableFlag ){
			if( roster != null ){
				result.listHumans = roster;
				if( !result.isProtagonistPC && eventPibot > 0 && eventPibot <= roster.Count ){
					for( int ii=0; ii<eventPibot; ii++ ){
						if( roster[ii].IsPlayer ){ result.isProtagonistPC = true; break; }
					}
				}
			}else{
				result.enableFlag = false;
			}
		}
		return result;
	}
}
