/*
 * Holds one quest record from master data. The constructor reads a string-keyed dictionary into
 * enums, ids, texts and up to three QuestPacket entries for each of four lists: pre, ready, need
 * and reward. After construction the object is only read through its getters. QuestPacket carries
 * one condition or reward as a type, a target id, a count and, for achievement packets only, an
 * achievement kind. IsHumanOwner checks a person against the two acceptance-checker kinds through
 * isHumanOwner, which reads world and player state from WorldData. The IsNeed* queries and the
 * *Achievement getters scan the packet lists and return false or null when a list is null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスタークエストクラス
/// </summary>
[Serializable]
public class MasterQuest
{
	/// <summary>
	/// 更新モード
	/// </summary>
	public enum Mode : int
	{
		Unknown,				//	不明
		Tutorial,				//	Tutorial
		Daily,					//	1日ごとに
		DayOfWeek,				//	曜日ごとに
		Weekly,					//	1週間ごとに
		Achievement,			//	実績
		Event,					//	イベント
		Library,				//	(旧版データベース用更新モード)
		Tavern,					//	(旧版データベース用更新モード)
	};

	/// <summary>
	/// 受注者
	/// </summary>
	public enum OwnerType : int
	{
		Unknown,		//	不明
		Tavern,			//	(旧版データベース用の受注者)
		Library,		//	(旧版データベース用の受注者)
		Human,			//	NPC
		Shop2,			//	ルーンキャット
		Shop3,			//	あみだの塔
		Shop4,			//	週刊ルーン通信社
		Shop5,			//	ConokenModel
		Shop6,			//	アパレルショップ
		Tailor1,		//	仕立屋ティンカー
		Tailor2,		//	仕立屋サイズ
	};

	/// <summary>
	/// 毎日/週の何れか
	/// </summary>
	public enum Daily : int
	{
		/// <summary>
		/// preWeek is parsed from a number with a plain cast, so these values match the integers in
		/// the pre_week field, and -1 marks no weekday restriction.
		/// </summary>
		None	= -1,	//	毎日or毎週ではない
		Sun		= 0,	//	日曜日
		Mon		= 1,	//	月曜日
		Tue		= 2,	//	火曜日
		Wed		= 3,	//	水曜日
		Thu		= 4,	//	木曜日
		Fri		= 5,	//	金曜日
		Sat		= 6,	//	土曜日
		Day		= 7,	//	毎日
		Week	= 8,	//	毎週
	}

	/// <summary>
	/// 報酬/条件 タイプ
	/// </summary>
	public enum RewardType : int
	{
		/// <summary>
		/// Parsed by name from the numbered *_type fields in makeInitialList. The same kinds serve
		/// as conditions in listNeeds, which IsNeedPointQuest matches by value.
		/// </summary>
		None,			//	設定無し
		Gold,			//	お金
		Item,			//	アイテム
		Job,			//	職業
		Explore,		//	探索
		School,			//	教養
		Speed,			//	速力
		Stamina,		//	体力
		Spirit,			//	行動力
		Achievement,	//	実績
		CountryLevel,	//	国レベル
		CountryExp,		//	国経験値
	};

	//	ビュー分類
	public enum ViewGroup : int
	{
		Unknown,		//	不明
		Daily,			//	日課
		Weekly,			//	週課
		DayOfWeek,		//	曜日課題
		Mission,		//	ミッション課題
		Event,			//	イベント
		NPC,			//	NPC
		Tutorial,		//	チュートリアル
	};

	/// <summary>
	/// 前提条件 確認者。
	/// </summary>
	public enum PreOwnType : int
	{
		/// <summary>
		/// Each value is matched in isHumanOwner. Names ending in PC test the player's own data.
		/// Apart from None, the others test the person passed in, who must be a living NPC.
		/// </summary>
		None,			//	未設定。
		King,			//	国王。
		PriestMaster,	//	神官長。
		MikoMaster,		//	巫女長。
		PriestSlave,	//	小神官。
		MikoSlave,		//	小巫女。
		Knight,			//	騎士団長。
		Gunner,			//	砲術団長。
		Striker,		//	衝術団長。
		Farmer,			//	農業団長。
		Friend,			//	友人。
		BestFriend,		//	親友。
		Lover,			//	恋人。
		Fiance,			//	婚約者。
		Husband,		//	結婚者。
		Parent,			//	親。
		Child,			//	子供。
		AllFarmer,		//	農民(農業団員以外も含む)。
		AllKnight,		//	剣士(騎士団員以外も含む)。
		AllGunner,		//	魔道士(砲術団員以外も含む)。
		AllStriker,		//	闘士(衝術団員以外も含む)。
		AllPriest,		//	巫女、神官(神官以外も含む)。
		Others,			//	他人(親しい人以外)。
		Unrelated,		//	別世帯。
		TravelerPC,		//	旅行者。
		AdultPC,		//	成人。
		ChildPC,		//	子供。
		StudentPC,		//	学生。
		PeoplePC,		//	市民。
		KnightPC,		//	剣士(9Lⅴ以上、団員非所属以外も含む)。
		GunnerPC,		//	魔道士(9Lⅴ以上、団員非所属以外も含む)。
		StrikerPC,		//	闘士(9Lⅴ以上、団員非所属以外も含む)。
		FarmerPC,		//	農民(9Lⅴ以上、団員非所属以外も含む)。
		Adult,			//	成人。
		Minority,		//	未成年。
		RoyalFamily,	//	王族。
		DragonKnight,	//	竜騎士。
		Chairman,		//	役員長。
		AllAssembly,	//	委員会(委員会非所属以外も含む)。
		AssemblyPC,		//	委員会(委員会非所属)。
		PriestPC,		//	神官/巫女(神官/巫女以外も含む)。
		Traveler,		//	旅行者(North旅行者以外も含む)。
		Male,			//	男性。
		Female,			//	女性。
		Family,			//	家族関係(NPC)。
		Sibling,		//	姉妹兄弟(NPC)。
		People,			//	市民(NPC)。
		MalePC,			//	男性(9Lⅴ以上)。
		FemalePC,		//	女性(9Lⅴ以上)。
		KingPC,			//	王族(9Lⅴ以上)。
		RoyalPC,		//	王族(9Lⅴ以上)(KingPCの旧版)。
		DragonPC,		//	竜騎士(9Lⅴ以上)。
		NotKnightPC,	//	剣士以外(9Lⅴ以上)
		NotGunnerPC,	//	魔道士以外(9Lⅴ以上)
		NotStrikerPC,	//	闘士以外(9Lⅴ以上)
		NotFarmerPC,	//	農民以外(9Lⅴ以上)
		NotPriestPC		//	神官以外(9Lⅴ以上)
	}

	/// <summary>
	/// クエスト一つ分の報酬or条件
	/// </summary>
	[Serializable]
	public class QuestPacket
	{
		/// <summary>
		/// 報酬のタイプ
		/// </summary>
		private RewardType rewardType;

		/// <summary>
		/// 報酬のタイプ
		/// </summary>
		public RewardType RewardType { get { return rewardType; } }

		/// <summary>
		/// 指定報酬
		/// </summary>
		private uint what;

		/// <summary>
		/// 指定報酬
		/// </summary>
		public uint What { get { return what; } }

		/// <summary>
		/// 報酬個数
		/// </summary>
		private int count;

		/// <summary>
		/// 報酬個数
		/// </summary>
		public int Count { get { return count; } }

		/// <summary>
		/// 報酬実績
		/// </summary>
		private AchievementData.Kind achievement;

		/// <summary>
		/// 報酬実績
		/// </summary>
		public AchievementData.Kind Achievement { get { return achievement; } }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public QuestPacket( RewardType rt, uint w, int c, AchievementData.Kind achi )
		{
			rewardType = rt;
			what = w;
			count = c;

			// The achievement kind is kept only for Achievement packets, so every other type holds
			// None even when the data supplied a kind, which lets scanAchievement filter on type
			// and kind alone.
			if( rt == MasterQuest.RewardType.Achievement ) {
				achievement = achi;
			} else {
				achievement = AchievementData.Kind.None;
			}

		}
	}	//	class QuestPacket

	/// <summary>
	/// 一つのクエストの更新モード
	/// </summary>
	private Mode mode;

	/// <summary>
	/// クエストのID
	/// </summary>
	private uint questId;

	/// <summary>
	/// クエスト依頼NPCのID
	/// </summary>
	private OwnerType owner;

	/// <summary>
	/// クエストのタイトル
	/// </summary>
	private string title;

	/// <summary>
	/// ビュー分類
	/// </summary>
	private ViewGroup group;

	/// <summary>
	/// クエストの内容
	/// </summary>
	private string message;

	/// <summary>
	/// クエスト開始前にヘルプに載せるガイドのID
	/// </summary>
	private uint preGuideId;

	/// <summary>
	/// クエスト終了後にヘルプに載せるガイドのID
	/// </summary>
	private uint doneGuideId;

	/// <summary>
	/// 依頼NPCがいるロケーション
	/// </summary>
	private string area;	//	小文字でやりとり

	/// <summary>
	/// 依頼者トーク
	/// </summary>
	private string talk;

	/// <summary>
	/// 依頼NPC以外から受ける場合のトーク
	/// </summary>
	private string reqTalk;

	/// <summary>
	/// クエストの制限日数
	/// </summary>
	private int limitDays;

	/// <summary>
	/// 事前に完了のクエスト
	/// </summary>
	private uint preFinished;

	/// <summary>
	/// 受付期間(日付)
	/// </summary>
	private string preBeg;

	/// <summary>
	/// 受付期間(終了)
	/// </summary>
	private string preEnd;

	/// <summary>
	/// 受注可能な曜日
	/// </summary>
	private Daily preWeek;	//	MasterQuest.Daily

	/// <summary>
	/// 事前に完了のクエストID、他
	/// </summary>
	private List<QuestPacket> listPre;

	/// <summary>
	/// Season from pre_season; it stays GameDate.Season.None when the key is missing or its value
	/// is empty.
	/// </summary>
	private GameDate.Season preSeason;

	/// <summary>
	/// 受注条件
	/// </summary>
	private List<QuestPacket> listReadys;

    /// <summary>
    /// 提出条件
    /// </summary>
	private List<QuestPacket> listNeeds;

	/// <summary>
	/// 報酬1
	/// </summary>
	private List<QuestPacket> listRewards;

	/// <summary>
	/// 受付確認者
	/// </summary>
	private PreOwnType preOwner1;

	/// <summary>
	/// もう一人の受付確認者
	/// </summary>
	private PreOwnType preOwner2;

	/// <summary>
	/// 他プロパティー
	/// </summary>
	public Mode QuestMode { get { return mode; } }
	public uint QuestId { get { return questId; } }
	public OwnerType Owner { get { return owner; } }
	public string Title { get { return title; } }
	/// <summary>
	/// Returns null for Unknown and for any value without a case, so a caller gets no label text
	/// for those groups.
	/// </summary>
	public static string GetViewGroupText( ViewGroup group )
	{
		switch( group )
		{
		case ViewGroup.Daily:		return SystemTextExt.GetText( SystemText.MisisonGroupDaily );
		case ViewGroup.Weekly:		return SystemTextExt.GetText( SystemText.MisisonGroupWeekly );
		case ViewGroup.DayOfWeek:	return SystemTextExt.GetText( SystemText.MisisonGroupDayOfWeek );
		case ViewGroup.Mission:		return SystemTextExt.GetText( SystemText.MisisonGroupMission );
		case ViewGroup.Event:		return SystemTextExt.GetText( SystemText.MisisonGroupEvent );
		case ViewGroup.NPC:			return SystemTextExt.GetText( SystemText.MisisonGroupNPC );
		case ViewGroup.Tutorial:	return SystemTextExt.GetText( SystemText.MisisonGroupTutorial );
		};
		return null;
	}
	public ViewGroup Group { get { return group; } }
	public string Message { get { return message; } }
	public uint PreGuideId { get { return preGuideId; } }
	public uint DoneGuideId { get { return doneGuideId; } }
	public string Area { get { return area; } }
	public string Talk { get { return talk; } }
	public string ReqTalk { get { return reqTalk; } }
	public int LimitDays { get { return limitDays; } }
	public uint PreFinished { get { return preFinished; } }
	public string PreBegDate { get { return preBeg; } }
	public string PreEndDate { get { return preEnd; } }
	public Daily PreWeekDaily { get { return preWeek; } }
	public List<QuestPacket> ListPre { get { return listPre; } }
	/// <summary>
	/// Each *Achievement getter rescans its list on every call and builds a new list. It returns
	/// null, not an empty list, when the list is null or holds no achievement packet.
	/// </summary>
	public List<AchievementData.Kind> PreAchievement { get { return scanAchievement(listPre); } }
	public GameDate.Season PreSeason { get { return preSeason; } }
	public List<QuestPacket> ListReadys { get { return listReadys; } }
	public List<QuestPacket> ListNeeds { get { return listNeeds; } }
	public List<AchievementData.Kind> NeedAchievement { get { return scanAchievement(listNeeds); } }
	public List<QuestPacket> ListRewards { get { return listRewards; } }
	public List<AchievementData.Kind> RewardAchievement { get { return scanAchievement(listRewards); } }

	/// <summary>
	/// 実績情報を探す。
	/// </summary>
	private List<AchievementData.Kind> scanAchievement( List<QuestPacket> list )
	{
		if( list != null && list.Count > 0 ) {
			// Keeps only Achievement packets whose kind is set. Because the constructor forces
			// None on other types, the type test and the None test together leave exactly the
			// usable kinds.
			list = list.FindAll( f => f.RewardType == RewardType.Achievement && f.Achievement != AchievementData.Kind.None );
			if( list != null && list.Count > 0 ) {
				List<AchievementData.Kind> keys = new List<AchievementData.Kind>();
				foreach( var qp in list ) {
					keys.Add( qp.Achievement );
				}
				return keys;
			}
		}
		return null;
	}

	/// <summary>
	/// コンストラクタ。
	/// </summary>
	public MasterQuest( Dictionary<string, object> json )
	{
		// Fields are assigned only when all four required keys exist. Otherwise the object keeps
		// default values: null strings and lists, zero ids, mode and owner Unknown, pre-owners
		// None, and preWeek 0, which is Daily.Sun rather than None.
		if( json.ContainsKey( "quest_id" ) && json.ContainsKey( "owner" ) && json.ContainsKey( "title" ) && json.ContainsKey( "message" ) )
		{
			//	更新モード記録
			if( json.ContainsKey( "mode" ) ) {
				// Mode, owner, group, season and pre-owner kinds are parsed by name through
				// EnumUtility.Parse. Unlike group and season, mode is parsed whenever its key
				// exists, without an empty-string check.
				mode = EnumUtility.Parse<Mode>( (string)json[ "mode" ] );
			} else {
				mode = Mode.Unknown;
			}
			
			//	NPCのいる街を記録
			if( json.ContainsKey( "area" ) ) {
				area = (string)json[ "area" ];
				// An empty area string is stored as null, so no location is always represented by
				// null.
				if( string.IsNullOrEmpty(area) ) {
					area = null;
				}
			} else {
				area = null;
			}

			//	NPCの発言
			if( json.ContainsKey( "talk" ) ) {
				talk = (string)json[ "talk" ];
			} else {
				talk = null;
			}

			if( json.ContainsKey( "req" ) ) {
				reqTalk = (string)json[ "req" ];
			} else {
				reqTalk = null;
			}

			//	クエストの記録
			questId = UInt32.Parse( (string)json[ "quest_id" ] );
			owner = EnumUtility.Parse<OwnerType>( (string)json[ "owner" ] );
			title = (string)json[ "title" ];

			//	ビュー分類
			group = ViewGroup.Unknown;
			if( json.ContainsKey( "group" ) ) {
				string temp = (string)json[ "group" ];
				if( !string.IsNullOrEmpty( temp ) ) {
					group = EnumUtility.Parse<ViewGroup>( temp );
				}
			}

			message = (string)json[ "message" ];
			if( json.ContainsKey( "pre_guide_id" ) ) {
				preGuideId = UInt32.Parse( (string)json[ "pre_guide_id" ] );
			} else {
				preGuideId = 0;	//	依頼するときに、guide_id = 0 として渡す
			}

			if( json.ContainsKey( "done_guide_id" ) ) {
				doneGuideId = UInt32.Parse( (string)json[ "done_guide_id" ] );
			} else {
				doneGuideId = 0;	//	依頼するときに、guide_id = 0 として渡す
			}

			if( json.ContainsKey( "limit_days" ) ) {
				limitDays = Int32.Parse( (string)json[ "limit_days" ] );
			} else {
				limitDays = 0;
			}

			if( json.ContainsKey( "pre_finished" ) ) {
				preFinished = UInt32.Parse( (string)json[ "pre_finished" ] );
			} else {
				preFinished = 0;
			}

			//	受付期間(開始月日)
			if( json.ContainsKey( "pre_beg" ) ) {
				preBeg = (string)json[ "pre_beg" ];
				if( string.IsNullOrEmpty( preBeg ) ) {
					preBeg = null;
				}
			} else {
				preBeg = null;
			}

			//	受付期間(終了月日)
			if( json.ContainsKey( "pre_end" ) ) {
				preEnd = (string)json[ "pre_end" ];
				if( string.IsNullOrEmpty( preEnd ) ) {
					preEnd = null;
				}
			} else {
				preEnd = null;
			}

			//	受注可能な曜日
			if( json.ContainsKey( "pre_week" ) ) {
				// pre_week holds a number, not a name, and the cast does no range check. For
				// example, "7" gives Daily.Day, "-1" gives None, and "9" is kept as a value with
				// no name.
				preWeek = (Daily)Int32.Parse( (string)json[ "pre_week" ] );
			} else {
				preWeek = Daily.None;
			}

			// Each list reads up to three numbered slots. For example, the need list looks at
			// need_type1 to need_type3, with matching need_what, need_count and need_achievement
			// keys, and is null when no slot has a type.
			listPre = makeInitialList(
				json,
				"pre_" );
			listReadys = makeInitialList(
				json,
				"ready_" );
			listNeeds = makeInitialList(
				json,
				"need_" );
			listRewards = makeInitialList(
				json,
				"reward_" );

			//	受付確認者。
			switch( owner ) {
			case OwnerType.Human:	//	人間
			case OwnerType.Unknown:	//	不明
				preOwner1 = loadPreOwner( json, "pre_owner" );
				preOwner2 = loadPreOwner( json, "pre_owner2" );
				break;
			default:	//	NPC
				//	pre_ownerは、旧版データベースの名残。
				//	プレイヤー判定するか判断する材料が
				//	この情報には薄い。なので所有者不明として扱う。
				preOwner1 = PreOwnType.None;
				preOwner2 = PreOwnType.None;
				break;
			}

			//	開催季節
			preSeason = GameDate.Season.None;
			if( json.ContainsKey( "pre_season" ) ) {
				string season = (string)json[ "pre_season" ];
				if( !string.IsNullOrEmpty( season ) ) {
					preSeason = EnumUtility.Parse<GameDate.Season>( season );
				}
			}

		}
	}

	/// <summary>
	/// 受付確認者を照合する。
	/// </summary>
	private bool isHumanOwner( HumanData man, PreOwnType po )
	{
		//	指定者がnullの場合はtrue。
		bool isPc = false;
		//	受託確認相手が生存しているNPCならtrue。
		bool isNpc = false;
		// isNpc means a living non-player person was passed, and isPc means null was passed and
		// stands for the player. Passing the player's own HumanData leaves both false, so every
		// kind except None then fails.
		if( man != null ) {
			isNpc = ( man.IsLiving && !man.IsPlayer );
		} else {
			isPc = true;
		}

		HumanData playerData = WorldData.PlayerData;
		switch( po ) {
		// None accepts anyone, including null.
		case PreOwnType.None:
			return true;

		case PreOwnType.King:
			//	状態により登録可能な人物に抜かりなし。
			return ( isNpc && man.IsKing );

		// Temple posts compare the stored holder id with man.ManId. On a mismatch the case breaks
		// out to the final return false.
		case PreOwnType.PriestMaster:
			if( isNpc && WorldData.Companys.Temples.WhoPriestMaster == man.ManId ) {
				return true;
			}
			break;

		case PreOwnType.MikoMaster:
			if( isNpc && WorldData.Companys.Temples.WhoMikoMaster == man.ManId ) {
				return true;
			}
			break;

		case PreOwnType.PriestSlave:
			if( isNpc && WorldData.Companys.Temples.WhoPriestSlave == man.ManId ) {
				return true;
			}
			break;
		case PreOwnType.MikoSlave:
			if( isNpc && WorldData.Companys.Temples.WhoMikoSlave == man.ManId ) {
				return true;
			}
			break;
		// Each guild case matches only that guild's current leader. A guild whose Leader is null
		// matches nobody.
		case PreOwnType.Knight:
			if( isNpc ) {
				var leader = WorldData.Companys.Knights.Leader;
				if( leader != null && leader.ManId == man.ManId ) {
					return true;
				}
			}
			break;
		case PreOwnType.Gunner:
			if( isNpc ) {
				var leader = WorldData.Companys.Gunners.Leader;
				if( leader != null && leader.ManId == man.ManId ) {
					return true;
				}
			}
			break;
		case PreOwnType.Striker:
			if( isNpc ) {
				var leader = WorldData.Companys.Strikers.Leader;
				if( leader != null && leader.ManId == man.ManId ) {
					return true;
				}
			}
			break;
		case PreOwnType.Farmer:
			if( isNpc ) {
				var leader = WorldData.Companys.Farmers.Leader;
				if( leader != null && leader.ManId == man.ManId ) {
					return true;
				}
			}
			break;
		// Friend also accepts anyone the player counts as a good friend. BestFriend is a separate,
		// narrower case.
		case PreOwnType.Friend:
			if( isNpc ) {
				if( playerData.IsFriend( man ) ) {
					return true;
				}
				if( playerData.IsGoodFriend( man ) ) {
					return true;
				}
			}
			break;
		case PreOwnType.BestFriend:
			if( isNpc && playerData.IsBestFriend( man ) ) {
				return true;
			}
			break;
		case PreOwnType.Lover:
			if( isNpc && playerData.IsLover( man ) ) {
				return true;
			}
			break;
		case PreOwnType.Fiance:
			if( isNpc && playerData.IsFiance( man ) ) {
				return true;
			}
			break;
		case PreOwnType.Husband:
			if( isNpc && playerData.IsHusband( man ) ) {
				return true;
			}
			break;
		case PreOwnType.Parent:
			if( isNpc && playerData.IsParent( man ) ) {
				return true;
			}
			break;
		// Child calls IsParent on the person with the player as argument, which is the reverse of
		// the Parent case.
		case PreOwnType.Child:
			if( isNpc && man.IsParent( playerData ) ) {
				return true;
			}
			break;

		case PreOwnType.AllFarmer:
			return ( isNpc && man.IsFarmer );

		case PreOwnType.AllKnight:
			return ( isNpc && man.IsKnight );

		case PreOwnType.AllGunner:
			return ( isNpc && man.IsGunner );

		case PreOwnType.AllStriker:
			return ( isNpc && man.IsStriker );

		case PreOwnType.AllPriest:
			return ( isNpc && man.IsTemple );

		case PreOwnType.Others:
			// Others holds when TestOverFriend with FriendRank.DontLike is false for this person.
			return ( isNpc && !playerData.TestOverFriend( man, FriendRank.DontLike ) );

		case PreOwnType.Unrelated:
			// Unrelated holds when the person's home area differs from the player's.
			return ( isNpc && !playerData.HomeArea.IsEqual( man.HomeArea ) );

		// From here the PC kinds use the person only for the isNpc or isPc gate, then test the
		// player's own data. For example, TravelerPC with man null passes exactly when
		// playerData.IsTraveler is true.
		case PreOwnType.TravelerPC:
			return ( ( isNpc || isPc ) && playerData.IsTraveler );

		case PreOwnType.AdultPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult );

		case PreOwnType.ChildPC:
			return ( ( isNpc || isPc ) && playerData.IsChild );

		case PreOwnType.StudentPC:
			return ( ( isNpc || isPc ) && playerData.IsStudent );

		case PreOwnType.PeoplePC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && !playerData.IsTraveler );

		case PreOwnType.KnightPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && playerData.IsKnight );

		case PreOwnType.GunnerPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && playerData.IsGunner );

		case PreOwnType.StrikerPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && playerData.IsStriker );

		case PreOwnType.FarmerPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && playerData.IsFarmer );

		// Adult excludes travellers; Minority relies on IsChild alone.
		case PreOwnType.Adult:
			return ( isNpc && man.IsAdult && !man.IsTraveler );

		case PreOwnType.Minority:
			return ( isNpc && man.IsChild );

		case PreOwnType.RoyalFamily:
			return ( isNpc && man.IsRoyal );

		case PreOwnType.DragonKnight:
			return ( isNpc && man.IsDragonSlayer );

		case PreOwnType.Chairman:
			return ( isNpc && WorldData.Companys.Leaders.TestPresident( man ) );

		case PreOwnType.AllAssembly:
			return ( isNpc && WorldData.Companys.Leaders.IsMember( man ) );

		case PreOwnType.AssemblyPC:
			return ( ( isNpc || isPc ) && WorldData.Companys.Leaders.IsMember( playerData ) );

		case PreOwnType.PriestPC:
			return ( ( isNpc || isPc ) && playerData.IsTemple );

		case PreOwnType.Traveler:
			return ( isNpc && man.IsTraveler );

		case PreOwnType.Male:
			// Male, Female and Family all exclude babies. Family matches people who share the
			// player's home area.
			return ( isNpc && man.IsMale && !man.IsBaby );

		case PreOwnType.Female:
			return ( isNpc && man.IsFemale && !man.IsBaby );

		case PreOwnType.Family:
			return ( isNpc && man.HomeArea.IsEqual( playerData.HomeArea ) && !man.IsBaby );

		case PreOwnType.Sibling:
			return ( isNpc && isSibling( playerData, man ) );

		case PreOwnType.People:
			// People requires an adult whose company is HumanData.Group.People.
			return ( isNpc && !man.IsPlayer && man.IsAdult && man.Company == HumanData.Group.People );

		case PreOwnType.MalePC:
			return ( ( isNpc || isPc ) && playerData.IsMale );

		case PreOwnType.FemalePC:
			return ( ( isNpc || isPc ) && playerData.IsFemale );

		case PreOwnType.KingPC:
			return ( ( isNpc || isPc ) && playerData.IsKing );

		case PreOwnType.RoyalPC:
			return ( ( isNpc || isPc ) && playerData.IsRoyal );

		case PreOwnType.DragonPC:
			return ( ( isNpc || isPc ) && playerData.IsDragonSlayer );

		case PreOwnType.NotKnightPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && !playerData.IsKnight );

		case PreOwnType.NotGunnerPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && !playerData.IsGunner );

		case PreOwnType.NotStrikerPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && !playerData.IsStriker );

		case PreOwnType.NotFarmerPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && !playerData.IsFarmer );

		case PreOwnType.NotPriestPC:
			return ( ( isNpc || isPc ) && playerData.IsAdult && !playerData.IsTemple );

		};

		// Reached by the break cases that found no match and by any kind without a case.
		return false;

	}

	/// <summary>
	/// 姉妹兄弟関係を判断する。
	/// </summary>
	private bool isSibling( HumanData pc, HumanData man )
	{
		// Both people must be non-null, not babies, and have non-empty parent lists of equal
		// length. Any shared non-zero parent id then makes them siblings. For example, {5, 0} and
		// {5, 0} match on 5, while {0, 0} never matches.
		if( pc != null && man != null && !pc.IsBaby && !man.IsBaby ) {
			List<uint> parents1 = pc.Profile.Parents;
			List<uint> parents2 = man.Profile.Parents;
			if( parents1 != null && parents2 != null && parents1.Count > 0 && parents2.Count > 0 &&
				parents1.Count == parents2.Count
			) {
				foreach( var p1 in parents1 ) {
					if( p1 != 0 ) {
						foreach( var p2 in parents2 ) {
							if( p2 != 0 ) {
								//	一つ親が同じ場合には、姉妹兄弟と判断。
								//	(ひとりっ子の場合にparentsは二人分記録されるようなので、
								//	自分以外という条件は使えない。)
								if( p1 == p2 ) {
									return true;
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// クエストを受注したプレイヤー(町人)情報が、受注可能な状態にあるか確認する。
	/// </summary>
	/// <returns>TRUE.指定者が受注可能。</returns>
	public bool IsHumanOwner( HumanData man )
	{
		// Both checkers must accept. An unset checker is None and always passes, so a quest with
		// neither checker set accepts any person, or null.
		if( isHumanOwner( man, preOwner1 ) && isHumanOwner( man, preOwner2 ) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 事前条件の確認項目を読み込む
	/// </summary>
	private PreOwnType loadPreOwner( Dictionary<string, object> json, string key )
	{
		// A null json, an empty key, a missing key or an empty value all give None.
		if( json != null && !string.IsNullOrEmpty( key ) && json.ContainsKey( key ) ) {
			string check = (string)json[ key ];
			if( !string.IsNullOrEmpty( check ) ) {
				return EnumUtility.Parse<PreOwnType>( check );
			}
		}
		return PreOwnType.None;
	}

	/// <summary>
	/// 受注報酬、提出条件、報酬を一覧化する。
	/// </summary>
	private List<QuestPacket> makeInitialList( Dictionary<string, object> json, string prefix )
	{
		List<QuestPacket>	list	= null ;
		// The three slots are read independently, so gaps are allowed. With only type1 and type3
		// set, the list holds two packets in slot order.
		for( int i=1; i<=3; i++ )
		{
            string	istr	= i.ToString();
			string	key_type		 = prefix + "type" + istr;
            // A slot counts only when its type string is present and non-empty. The list is
            // created on the first such slot, so a prefix with no slots returns null rather than
            // an empty list.
            if ( json.ContainsKey( key_type ) && !string.IsNullOrEmpty( (string)json[key_type] ) )
			{
				RewardType			type_work		= EnumUtility.Parse<RewardType>( (string)json[key_type] );
				uint				what_work;
                string	key_what	= prefix + "what" + istr;
                // what and count fall back to 0 when their key is absent or empty; a present value
                // must be a number or the parse throws.
                if( json.ContainsKey( key_what ) && !string.IsNullOrEmpty( (string)json[ key_what ] ) ) {
					what_work		= UInt32.Parse( (string)json[ key_what ] );
				} else {
					what_work		= 0;
				}
				int					count_work;
				string	key_count	 = prefix + "count" + istr;
				if( json.ContainsKey( key_count ) && !string.IsNullOrEmpty( (string)json[ key_count ] ) ) {
					count_work		= Int32.Parse( (string)json[key_count] );
				} else {
					count_work		= 0;
				}
				AchievementData.Kind	achievement;
				string	key_achiev	 = prefix + "achievement" + istr;
				// The achievement value is read with as, so a non-string value is treated like a
				// missing one and gives None. The other fields use direct casts.
				if( json.ContainsKey( key_achiev ) && !string.IsNullOrEmpty( json[key_achiev] as string ) ) {
					achievement		= EnumUtility.Parse<AchievementData.Kind>( json[key_achiev] as string );
				} else {
					achievement		= AchievementData.Kind.None;
				}
				if( list == null ) {
					list			= new List<QuestPacket>();
				}
				list.Add( new QuestPacket( type_work, what_work, count_work, achievement ) );
			}
		}
		return( list );
	}

	/// <summary>
	/// 指定の報酬リストの中に、お金を要求しているクエストがあるかを確認
	/// </summary>
	/// <returns>TRUE.指定の条件があった</returns>
	public bool IsNeedGoldQuest()
	{
		// Only the need list is searched; ready conditions and rewards are not.
		if( listNeeds != null && listNeeds.Count > 0 ) {
			if( listNeeds.FindIndex( g => g.RewardType == RewardType.Gold ) >= 0 ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 指定の報酬リストの中に、指定のアイテムを要求しているクエストがあるかを確認
	/// </summary>
	/// <returns>TRUE.指定の条件があった</returns>
	public bool IsNeedItemQuest( uint what )
	{
		// Matches an Item need whose What equals the given id, whatever its count.
		if( listNeeds != null && listNeeds.Count > 0
		&&	listNeeds.FindIndex( g => g.RewardType == RewardType.Item && g.What == what ) >= 0 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定の報酬リストの中に、指定のステータスを要求しているクエストがあるかを確認
	/// </summary>
	/// <returns>TRUE.指定の条件があった</returns>
	public bool IsNeedPointQuest( RewardType pType )
	{
		// Matches any need of the given type, so passing RewardType.Gold gives the same answer as
		// IsNeedGoldQuest.
		if( listNeeds != null && listNeeds.Count > 0
		&&	listNeeds.FindIndex( g => g.RewardType == pType ) >= 0 ) {
			return true;
		}
		return false;
	}

}
