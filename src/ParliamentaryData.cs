/*
 * Models yearly parliamentary sessions that are held on fixed days. Each day owns a Discussion
 * holding the policy in force and its alternatives, loaded from a per-language JSON resource keyed
 * by day. InitDiscussion picks tomorrow's discussion. SelectPolicy, SetApprovalOrDisapproval,
 * TestApprovalOrDisapproval and KingSelectPolicy then record votes into targetCount, and
 * FinalizeDiscussion applies the outcome given by TestResolution. On day 29 the vote is instead a
 * choice among group chiefs, tallied by TestNewPredident. Board messages describe each day's
 * standing policy, and Save5792/Load5792 write and read the whole state through SaveManager in a
 * fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Discussion objects are shared by reference between discussionData and targetDiscussion, so
/// changes made through the active session show up in the per-day table.
/// </summary>
[Serializable]
public class ParliamentaryData
{
	//============================================================================

	#region member variable
	[NonSerialized]
	private	bool						changedFlag;

	/// <summary>
	/// Accumulates across sessions, because FinalizeDiscussion adds to it each time the day-19
	/// discussion ends on PromoteDragon.
	/// </summary>
	private int							dragonDropPrize;

	/// <summary>
	/// Keyed by session day; each value keeps the policy in force for that day from one year to the
	/// next.
	/// </summary>
	private	Dictionary<int, Discussion>	discussionData;

	/// <summary>
	/// The proposal being voted on in the current session, or Unknown when no session is active.
	/// </summary>
	private	Policy						targetPolicy;

	/// <summary>
	/// The same instance as discussionData for tomorrow's day, or null when tomorrow has no
	/// session.
	/// </summary>
	private	Discussion					targetDiscussion;

	/// <summary>
	/// Maps a voter's ManId to their vote: their own ManId for yes, 0 for no, or on day 29 the
	/// ManId of the chief they back.
	/// </summary>
	private	Dictionary<uint, uint>		targetCount;
	#endregion

	//============================================================================


	public enum Policy
	{
		/// <summary>
		/// Stands for no valid proposal and is returned whenever no session is active.
		/// </summary>
		Unknown,
		EmphasisMartial,		// 武術重視
		EmphasisFarm,			// 農園重視
		EmphasisLife,			// 生活重視

		EducationQuick,			// 俊敏さ優先
		EducationPower,			// パワー優先
		EducationMind,			// 精神優先

		PromoteMartial,			// 武術振興
		PromoteProcessed,		// 加工食品
		PromoteDragon,			// ドラゴン

		WorkFarm,				// 農作に従事
		WorkHarvest,			// 採集に従事
		WorkBudget,				// 予算決定に従事

		Gunner1,				// 火砲開発
		Gunner2,				// 火砲設計
		Gunner3,				// 新兵器試作
		Gunner4,				// 特殊装甲開発
		
		KnightMember,			// 騎士団長を責任者に選ぶ
		StrikerMember,			// 強襲団長を責任者に選ぶ
		GunnerMember,			// 砲撃団長を責任者に選ぶ
		FarmerMember,			// 農水団長を責任者に選ぶ
	}

	//============================================================================

	public ParliamentaryData()
	{
		// Starts dirty so that the freshly built state is picked up as a change.
		IsChanged = true;
		dragonDropPrize = 0;
		discussionData = new Dictionary<int, Discussion>();
		// Each day's policy list comes from the JSON keys for that day, and Discussion draws a
		// random starting policy from it.
		foreach(int day in allParliamentaryDays)
		{
			List<Policy>	policys = getPolicys(day);
			discussionData[day] = new Discussion( day, policys );
		}
	}

	public bool		IsChanged
	{
		get { return this.changedFlag; }
		set { this.changedFlag = value; }
	}

	public int	DragonDropPrize
	{
		get { return this.dragonDropPrize; }
	}

	//============================================================================

	private static readonly int[]	allParliamentaryDays = new int[]{ 3, 11, 19, 27, 30 };

	/// <summary>
	/// Lazily loaded JSON cache shared by all instances: top-level keys are day numbers as strings,
	/// each holding a "Title" entry plus one entry per policy name.
	/// </summary>
	[NonSerialized]
	static private Dictionary<string, object> parliamentaryData = null;

	/// <summary>
	/// Maps each policy to the session day whose JSON block defines it; Unknown gives 0, which has
	/// no JSON block, so the text lookups return null for it.
	/// </summary>
	static public int GetPolicyDay( Policy policy )
	{
		switch( policy )
		{
		case Policy.EmphasisMartial:
		case Policy.EmphasisFarm:
		case Policy.EmphasisLife:
			return 3;

		case Policy.EducationQuick:
		case Policy.EducationPower:
		case Policy.EducationMind:
			return 11;

		case Policy.PromoteMartial:
		case Policy.PromoteProcessed:
		case Policy.PromoteDragon:
			return 19;

		case Policy.WorkFarm:
		case Policy.WorkHarvest:
		case Policy.WorkBudget:
			return 27;

		case Policy.Gunner1:
		case Policy.Gunner2:
		case Policy.Gunner3:
		case Policy.Gunner4:
			return 29;

		case Policy.KnightMember:
		case Policy.StrikerMember:
		case Policy.GunnerMember:
		case Policy.FarmerMember:
			return 30;
		}

		return 0;
	}

	static private Dictionary<string, object> getParliamentaryData( int day )
	{
		// Loaded once on first use with the language suffix in effect at that moment; later
		// language changes do not reload it.
		if( parliamentaryData == null )
		{
			parliamentaryData = ResourceLoad.Json( "ParliamentaryData" + LanguageSettings.ResourceFooter );
		}
		if( ( parliamentaryData != null ) )
		{
			// JSON keys are day numbers as text, so day 19 is looked up as "19".
			string	dayKey = day.ToString();
			if( ( parliamentaryData != null ) && parliamentaryData.ContainsKey( dayKey ) )
			{
				return (Dictionary<string,object>)parliamentaryData[dayKey];
			}
		}

		return null;  
	}

	private string getTitle( int day )
	{
		Dictionary<string, object>	jsonData = getParliamentaryData( day );
		if( jsonData != null )
		{
			if( jsonData.ContainsKey("Title") )
			{
				return (string)jsonData["Title"];
			}
		}
		return null;
	}

	// 日付ごとのPolicyリストを取得
	private List<Policy> getPolicys( int day )
	{
		Dictionary<string, object>	jsonData = getParliamentaryData( day );
		if( jsonData != null )
		{
			List<Policy>	policys = new List<Policy>();

			// Every key other than "Title" must be a Policy name; for example, a day-3 block with
			// Title, EmphasisMartial, EmphasisFarm and EmphasisLife yields those three policies in
			// the dictionary's enumeration order.
			foreach( KeyValuePair<string, object> pair in jsonData )
			{
				if( pair.Key != "Title" )
				{
					Policy	pol = EnumUtility.Parse<Policy>(pair.Key);
					policys.Add( pol );
				}
			}
			return policys;
		}
		return null;
	}


	public	string	GetPolicyText( Policy pol )
	{
		// The policy's day picks the JSON block, and inside it the entry whose key equals the enum
		// name holds the "Policy", "Option1" and "Option2" strings.
		int	day = GetPolicyDay(pol);
		Dictionary<string, object>	jsonData = getParliamentaryData( day );
		if( jsonData != null )
		{
			foreach( KeyValuePair<string, object> pair in jsonData )
			{
				if( pair.Key.Equals( pol.ToString() ) )
				{
					Dictionary<string, object>	dic = (Dictionary<string,object>)pair.Value;
					if( dic != null )
					{
						if( dic.ContainsKey("Policy") )
						{
							return (string)dic["Policy"];
						}
					}
					// Keys are unique, so the scan stops at the first match whether or not that
					// entry carried the wanted text.
					break;
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Uses the same lookup as GetPolicyText but reads "Option1"; returns null when the day block,
	/// the policy entry or the key is absent.
	/// </summary>
	public	string	GetPolicyOption1Text( Policy pol )
	{
		int	day = GetPolicyDay(pol);
		Dictionary<string, object>	jsonData = getParliamentaryData( day );
		if( jsonData != null )
		{
			foreach( KeyValuePair<string, object> pair in jsonData )
			{
				if( pair.Key.Equals( pol.ToString() ) )
				{
					Dictionary<string, object>	dic = (Dictionary<string,object>)pair.Value;
					if( dic != null )
					{
						if( dic.ContainsKey("Option1") )
						{
							return (string)dic["Option1"];
						}
					}
					break;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Uses the same lookup again, reading "Option2".
	/// </summary>
	public	string	GetPolicyOption2Text( Policy pol )
	{
		int	day = GetPolicyDay(pol);
		Dictionary<string, object>	jsonData = getParliamentaryData( day );
		if( jsonData != null )
		{
			foreach( KeyValuePair<string, object> pair in jsonData )
			{
				if( pair.Key.Equals( pol.ToString() ) )
				{
					Dictionary<string, object>	dic = (Dictionary<string,object>)pair.Value;
					if( dic != null )
					{
						if( dic.ContainsKey("Option2") )
						{
							return (string)dic["Option2"];
						}
					}
					break;
				}
			}
		}
		return null;
	}

	public void		Init30thMorning()
	{
		// Dropping the cached chief list makes day 30's candidates get rebuilt from the current
		// chiefs on the next access.
		if( (discussionData != null) && discussionData.ContainsKey(30) )
		{
			discussionData[30].CleanList();
		}
	}

	public string Policy2String( Policy pol )
	{
		// Text is only given while a session is active; otherwise the result is null even for a
		// valid policy.
		if( targetDiscussion != null )
		{
			return GetPolicyText( pol );
		}
		return null;
	}


	//============================================================================

	private BoardMessage	boardBlock( int day )
	{
		string	title = null;
		string	body  = null;

		if( discussionData.ContainsKey(day) )
		{
			// 年の表示はもっとスマートな方法を思いつくまでは愚直でいく。
			// もっとスマートっていうか、システムがビッグ・オーなところがイヤ。
			int	year = WorldData.SaveData.Today.ValueYear;  
			// Sessions earlier than the day being prepared have already run this year, so they
			// show the current year; later ones show last year. Example with year 5, today day 10
			// and nextDay 11: day 3 shows year 5 and day 19 shows year 4. Day 11 shows year 4 in
			// the morning and year 5 after that.
			int	nextDay = WorldData.SaveData.Today.ValueDay + 1;
			if( day < nextDay )
			{
				// その年の処理が終わってるのでなにもしない。
			}
			else if( day == nextDay )
			{
				// 当日なので朝かどうか確認する
				if( WorldData.SaveData.Today.IsMorning )
				{
					// 朝なのでその年の処理がまだなので一年前
					year--;
				}
			}
			else
			{
				// その年の処理はまだなので一年前
				year--;
			}

			Discussion	discussion = discussionData[day];

			// The title combines the day's JSON title and the computed year through a localized
			// format string.
			title = string.Format(SystemTextExt.GetText(SystemText.ResolutionContentFormat), getTitle(day), year );

			string	currentPolicy = GetPolicyText( discussion.CurrentPolicy );
			body  = string.Empty;
			string	option = GetPolicyOption1Text( discussion.CurrentPolicy );
			if( option != null )
			{
				if( LanguageSettings.IsEnglish )
				{
					// English option text is rewrapped with SetBreakLine(35, 3) first; each option
					// then goes on its own line after a full-width space.
					option = UnityUtility.SetBreakLine( option, 35, 3 ); 
				}
				body += "\n" + '　' + option;
			}
			string	option2 = GetPolicyOption2Text( discussion.CurrentPolicy );
			if( option2 != null )
			{
				if( LanguageSettings.IsEnglish )
				{
					option2 = UnityUtility.SetBreakLine( option2, 35, 3 ); 
				}
				body += "\n" + '　' + option2;
			}

			string	dateStr = string.Format( SystemTextExt.GetText( SystemText.YearFormat ), year )
							+ " "
							+ string.Format( SystemTextExt.GetText( SystemText.DayFormat ), day );

			// The last three fields keep the raw title, policy and option texts apart from the
			// assembled body; a null option becomes empty text in the joined string.
			return new BoardMessage( title, currentPolicy + body, dateStr, getTitle(day), currentPolicy, option + "\n" + option2 );
		}

		return null;
	}

	public List<BoardMessage>	GetBoardMessage
	{
		get
		{
			List<BoardMessage>	list = new List<BoardMessage>();

			// Stops one short of the last entry, so only days 3, 11, 19 and 27 produce board
			// messages and day 30 is left out.
			for( int i = 0, n = allParliamentaryDays.Length - 1; i < n; i++ )
			{
				BoardMessage	bm = boardBlock(allParliamentaryDays[i]);
				if( bm != null )
				{
					list.Add(bm);
				}
			}

			return list;
		}
	}

	//============================================================================

	public void	InitDiscussion()
	{
		IsChanged = true;
		targetPolicy = Policy.Unknown;
		// Tomorrow's day selects the session, so on day 10 the day-11 discussion becomes active.
		int	day = WorldData.SaveData.Today.ValueDay + 1;
		if( discussionData.ContainsKey(day) )
		{
			targetDiscussion = discussionData[day];
		}
		else
		{
			targetDiscussion = null;
		}
		// Starts a fresh tally for each session, so votes from the previous session are dropped.
		targetCount = new Dictionary<uint, uint>();
	}

	/// <summary>
	/// Records a voter's own proposal; on day 29 a member policy becomes a vote for the chief of
	/// the matching group, found in the candidate list by Company.
	/// </summary>
	public Policy	SelectPolicy( HumanData man, Policy selPol )
	{
		IsChanged = true;
		if( this.targetDiscussion != null )
		{
			this.targetPolicy = selPol;
			// The default entry is the voter's own id, which counts as a yes; it is replaced below
			// when a chief is found.
			this.targetCount[man.ManId] = man.ManId;
			if( WorldData.SaveData.Today.ValueDay == 29 )
			{
				List<HumanData>		chiefs = targetDiscussion.ListMembers;
				if( chiefs != null )
				{
					HumanData	chief;
	
					switch( selPol )
					{
					case Policy.KnightMember:	chief = chiefs.Find( k => k.Company == HumanData.Group.Knight ); break;
					case Policy.StrikerMember:	chief = chiefs.Find( k => k.Company == HumanData.Group.Striker ); break;
					case Policy.GunnerMember:	chief = chiefs.Find( k => k.Company == HumanData.Group.Gunner  ); break;
					case Policy.FarmerMember:	chief = chiefs.Find( k => k.Company == HumanData.Group.Farmer ); break;
					default:					chief = null; break;
					}
	
					if( chief != null )
					{
						this.targetCount[man.ManId] = chief.ManId;
					}
				}
			}
		}
		else
		{
			this.targetPolicy = Policy.Unknown;
		}

		return this.targetPolicy;
	}

	public Policy	SelectPolicy( HumanData man )
	{
		// Starts a new session when none is active or the active one is not tomorrow's, so callers
		// need not call InitDiscussion first.
		if( targetDiscussion == null || targetDiscussion.Day != WorldData.SaveData.Today.ValueDay + 1 ) { InitDiscussion(); }
		IsChanged = true;
		if( man != null )
		{
			if( this.targetDiscussion != null )
			{
				if( WorldData.SaveData.Today.ValueDay == 29 )
				{
					List<HumanData>	chiefs = targetDiscussion.ListMembers;
					// Works on a copy so the removals below leave the cached candidate list
					// unchanged.
					if( chiefs != null ) { chiefs = new List<HumanData>(chiefs); }
					if( ( chiefs != null ) && ( chiefs.Count > 0 ) )
					{
						// Removals only happen while two or more candidates remain, so the list
						// keeps at least one. For an outsider with candidates {player, man,
						// other}, removing the player leaves two, and removing man then leaves
						// {other}.
						if( chiefs.Count >= 2)
						{
							if( man.HomeArea != WorldData.PlayerData.HomeArea )
							{
								chiefs.RemoveAll( p => p.IsPlayer );
								if( chiefs.Count >= 2)
								{
									chiefs.RemoveAll( m => m.ManId == man.ManId );
								}
							}
						}
		
						// RangeRandom(0, Count) supplies the index of the chosen chief, and that
						// chief's group sets which member policy is proposed.
						HumanData		chief = chiefs[ UnityUtility.RangeRandom( 0, chiefs.Count ) ];
						switch( chief.Company )
						{
						case HumanData.Group.Knight:	targetPolicy = Policy.KnightMember;		break;
						case HumanData.Group.Striker:	targetPolicy = Policy.StrikerMember;	break;
						case HumanData.Group.Gunner:	targetPolicy = Policy.GunnerMember;		break;
						case HumanData.Group.Farmer:	targetPolicy = Policy.FarmerMember;		break;
						}
		
						this.targetCount[man.ManId] = chief.ManId;
					}
					else
					{
						this.targetPolicy = Policy.Unknown;
					}
				}
				else
				{
					// Outside day 29, the voter either proposes one of the other policies at
					// random or backs the one in force.
					if( man.TestChangeDiscussion )
					{
						List<Policy>	policys = targetDiscussion.OtherPolicys;
						targetPolicy = policys[ UnityUtility.RangeRandom( 0, policys.Count ) ];
					}
					else
					{
						targetPolicy = targetDiscussion.CurrentPolicy;
					}
					this.targetCount[man.ManId] = man.ManId;
				}
			}
			else
			{
				this.targetPolicy = Policy.Unknown;
			}
		}
		else
		{
			this.targetPolicy = Policy.Unknown;
		}

		return this.targetPolicy;
	}

	public void		SetApprovalOrDisapproval( HumanData pc, bool approval )
	{
		if( targetDiscussion != null )
		{
			IsChanged = true;
			// A yes stores the voter's own id and a no stores 0, which matches how TestResolution
			// counts.
			targetCount[pc.ManId] = approval ? pc.ManId : 0;
		}
	}

	public bool		TestApprovalOrDisapproval( HumanData man )
	{
		if( targetDiscussion != null )
		{
			IsChanged = true;
			bool	approval = man.TestApprovalOrDisapproval;
			// A proposal that differs from the policy in force is a change request, so the raw
			// opinion is flipped; for example, someone in favour of the current policy votes no on
			// a change.
			if( targetPolicy != targetDiscussion.CurrentPolicy )
			{
				// 変更要求なので賛成なら否定
				approval = ! approval;
			}
			targetCount[man.ManId] = approval ? man.ManId : 0;

			return false;
		}
		return false;
	}

	/// <summary>
	/// Counts every non-zero entry as agree and zero as disagree. A tie, including an empty tally,
	/// goes to KingResolution, and a null tally gives Disapproval. For example, votes {7, 0, 9}
	/// make 2 to 1, giving Approval.
	/// </summary>
	public Resolution	TestResolution
	{
		get
		{
			if( targetCount != null )
			{
				int	nAgree = 0;
				int	nDisagree = 0;
				foreach(uint vote in targetCount.Values )
				{
					if( vote != 0 )
					{
						nAgree ++;
					}
					else
					{
						nDisagree ++;
					}
				}
				if( nAgree == nDisagree )
				{
					return Resolution.KingResolution;
				}
				else if( nAgree > nDisagree )
				{
					return Resolution.Approval;
				}
			}
			return Resolution.Disapproval;
		}
	}

	/// <summary>
	/// Counts how many entries name the given id as their target.
	/// </summary>
	private int	countVote( uint who )
	{
		int count = 0;
		foreach( KeyValuePair<uint, uint> pair in targetCount )
		{
			if( pair.Value == who )
			{
				count ++;
			}
		}
		return count;
	}

	/// <summary>
	/// For each voter id, counts the entries naming it and keeps the id with the highest count; on
	/// equal counts the one met first stays, and only voters can win. Example: tally {1→4, 2→4,
	/// 4→4, 5→1} gives id 1 one vote, ids 2 and 5 none, and id 4 three votes, so id 4 wins.
	/// </summary>
	public HumanData	TestNewPredident
	{
		get
		{
			if( targetCount != null )
			{
				uint		targetId = 0;
				int			maxVote = 0;
				foreach( KeyValuePair<uint, uint> pair in targetCount )
				{
					int		vote = countVote( pair.Key );
					if( ( maxVote == 0 ) || ( vote > maxVote ) )
					{
						maxVote = vote;
						targetId = pair.Key;
					}
				}
				// The winning id is resolved through WorldData.FindLifeHuman; with an empty tally
				// the id passed is 0.
				return WorldData.FindLifeHuman( targetId );
			}
			return null;
		}
	}

	/// <summary>
	/// Toggles the proposal: if a change is on the table the king restores the policy in force, and
	/// otherwise picks one of the others at random. The king's entry counts as a yes.
	/// </summary>
	public Policy	KingSelectPolicy( HumanData man )
	{
		IsChanged = true;
		if( targetDiscussion != null )
		{
			if( targetPolicy != targetDiscussion.CurrentPolicy )
			{
				targetPolicy = targetDiscussion.CurrentPolicy;
			}
			else
			{
				List<Policy>	policys = targetDiscussion.OtherPolicys;
				targetPolicy = policys[ UnityUtility.RangeRandom( 0, policys.Count ) ];
			}
			this.targetCount[man.ManId] = man.ManId;
		}
		else
		{
			this.targetPolicy = Policy.Unknown;
		}

		return this.targetPolicy;
	}

	public	void	FinalizeDiscussion()
	{
		// Only approval changes the policy; a tie or a disapproval keeps the one in force.
		if( this.TestResolution == Resolution.Approval )
		{
			IsChanged = true;
			targetDiscussion.ChangeCurrentPolicy( targetPolicy );

		}

		// Runs on every finalize, not only after a change, so each session while PromoteDragon
		// stands adds to the prize; martial emphasis on day 3 doubles the amount.
		if( ( targetDiscussion != null ) && ( targetDiscussion.CurrentPolicy == Policy.PromoteDragon ) )
		{
			if( IsEmphasisMartial )
			{
				dragonDropPrize += 200000;
			}
			else
			{
				dragonDropPrize += 100000;
			}
		}
	}

	//============================================================================

	private bool testDiscusstion( int day, Policy pol )
	{
		// True only when that day exists and its policy in force equals pol; the Is* properties
		// below use it for each day group.
		if( ( discussionData != null ) && discussionData.ContainsKey(day) && ( discussionData[day].CurrentPolicy == pol ) )
		{
			return true;
		}
		return false;
	}

	public bool		IsEmphasisMartial	{ get { return testDiscusstion( 3, Policy.EmphasisMartial) ; } }
	public bool		IsEmphasisFarm		{ get { return testDiscusstion( 3, Policy.EmphasisFarm   ) ; } }
	public bool		IsEmphasisLife		{ get { return testDiscusstion( 3, Policy.EmphasisLife   ) ; } }

	public bool		IsEducationQuick	{ get { return testDiscusstion(11, Policy.EducationQuick ) ; } }
	public bool		IsEducationPower	{ get { return testDiscusstion(11, Policy.EducationPower ) ; } }
	public bool		IsEducationMind		{ get { return testDiscusstion(11, Policy.EducationMind  ) ; } }

	public bool		IsPromoteMartial	{ get { return testDiscusstion(19, Policy.PromoteMartial ) ; } }
	public bool		IsPromoteProcessed	{ get { return testDiscusstion(19, Policy.PromoteProcessed) ; } }
	public bool		IsPromoteDragon		{ get { return testDiscusstion(19, Policy.PromoteDragon  ) ; } }

	public bool		IsWorkFarm			{ get { return testDiscusstion(27, Policy.WorkFarm ) ; } }
	public bool		IsWorkHarvest		{ get { return testDiscusstion(27, Policy.WorkHarvest) ; } }
	public bool		IsWorkBudget		{ get { return testDiscusstion(27, Policy.WorkBudget ) ; } }

	//============================================================================

	public string	Title
	{
		get
		{
			// Needs an active session; returns the JSON title for the active day.
			return( getTitle(targetDiscussion.Day) );
		}
	}

	public	Policy			CurrentPolicy
	{
		get
		{
			return targetDiscussion == null ? Policy.Unknown : targetDiscussion.CurrentPolicy;
		}
	}

	public	Policy			TargetPolicy
	{
		get { return this.targetPolicy; }
	}

	public	List<Policy>	OtherPolicys
	{
		get { return targetDiscussion == null ? null : targetDiscussion.OtherPolicys; }
	}

	public	List<HumanData>	ListMembers
	{
		get { return targetDiscussion == null ? null : targetDiscussion.ListMembers; }
	}

	public bool		IsSelected( HumanData man )
	{
		// True once the man has any entry in the current tally, whether yes or no.
		if( ( man != null ) && ( targetCount != null ) )
		{
			if( targetCount.ContainsKey( man.ManId ) )
			{
				return true;
			}
		}
		return false;
	}

	//============================================================================

	public class BoardMessage
	{
		public	string		Title;
		public	string		Body;
		public	string		DateStr;
		
		public	string		TitleStr;
		public	string		PolicyStr;
		public	string		OptionStr;

		public BoardMessage( string title, string body, string dateStr, string titleStr, string policyStr, string optionStr )
		{
			Title = title;
			Body  = body;
			DateStr = dateStr;

			TitleStr  = titleStr;
			PolicyStr = policyStr;
			OptionStr = optionStr;
		}
	}

	public enum Resolution
	{
		Approval,
		Disapproval,
		KingResolution,
	}
	#region Save/Load
	/// <summary>
	/// Holds one session day's state. The save format is an int day, a byte for the current policy,
	/// and a byte count followed by one byte per policy. The cached chief list comes last.
	/// </summary>
	[Serializable]
	public class Discussion
	{
		private	int					day;

		private	Policy				curPolicy;

		private	List<Policy>		listPolicys;

		private	List<HumanData>		cacheListMembers;

		public Discussion( int day, List<Policy> listPolicys )
		{
			this.day = day;
			this.listPolicys = listPolicys;
			this.cacheListMembers = null;
			// The starting policy is drawn at random from the day's list, so the list must be
			// non-empty.
			this.curPolicy = listPolicys[ UnityUtility.RangeRandom( 0, listPolicys.Count ) ];

		}

		//==========================================================================

		protected Discussion()
		{
			// Reads the fields in the same order Save5792 writes them; a count of 0 leaves
			// listPolicys null.
			day		 = SaveManager.ReadInt();
			curPolicy = (Policy)SaveManager.ReadByte();

			int		n = SaveManager.ReadByte();
			if( n > 0 )
			{
				this.listPolicys = new List<Policy>();
				for( int i = 0; i < n; i++ )
				{
					listPolicys.Add( (Policy)SaveManager.ReadByte() );
				}
			}

			this.cacheListMembers = SaveManager.ReadListHumanData();
		}

		//==========================================================================

		public int		Day
		{
			get { return day; }
		}

		public Policy	CurrentPolicy
		{
			get { return curPolicy; }
		}

		public List<HumanData>	ListMembers
		{
			get
			{
				if( cacheListMembers != null )
				{
					if( cacheListMembers.Count > 0 )
					{
						// The cached list is discarded as soon as any member has died, is in
						// critical condition or has a baby, and it is then rebuilt.
						if( cacheListMembers.FindIndex( d => ( ! d.IsLiving ) || d.IsCriticalCondition || d.IsHaveBaby ) >= 0 )
						{
							cacheListMembers = null;
						}
						else
						{
							return cacheListMembers;
						}
					}
				}

				List<HumanData>	newListMembers = new List<HumanData>();

				HumanData		next;

				// Adds one candidate for each group whose NextChief exists, in the order Knight,
				// Striker, Gunner, Farmer.
				if( ( next = WorldData.Companys.NextChief( HumanData.Group.Knight  ) ) != null ) { newListMembers.Add( next ); }
				if( ( next = WorldData.Companys.NextChief( HumanData.Group.Striker ) ) != null ) { newListMembers.Add( next ); }
				if( ( next = WorldData.Companys.NextChief( HumanData.Group.Gunner  ) ) != null ) { newListMembers.Add( next ); }
				if( ( next = WorldData.Companys.NextChief( HumanData.Group.Farmer  ) ) != null ) { newListMembers.Add( next ); }

				if( newListMembers.Count > 0 )
				{
					cacheListMembers = newListMembers;
					return newListMembers;
				}

				// With no candidates the result is null and nothing is cached, so the next access
				// tries again.
				return null;
			}
		}

		public List<Policy>	OtherPolicys
		{
			// Builds a new list on each call, and the list is empty when the day has only one
			// policy.
			get { return listPolicys.FindAll( p => p != curPolicy ); }
		}

		public void	ChangeCurrentPolicy( Policy pol )
		{
			curPolicy = pol;
		}

		public void CleanList()
		{
			cacheListMembers = null;
		}
		#region Save/Load
		public void Save5792()
		{
			SaveManager.Write(day);
			SaveManager.Write((byte)curPolicy);

			if( listPolicys != null && listPolicys.Count > 0 )
			{
				// The count and each policy are stored as single bytes, so the format holds up to
				// 255 policies.
				SaveManager.Write((byte)listPolicys.Count);
				for( int i = 0; i < listPolicys.Count; i++ )
				{
					SaveManager.Write((byte)listPolicys[i]);
				}
			}
			else
			{
				SaveManager.Write((byte)0);
			}

			SaveManager.Write(cacheListMembers);
		}

		public static Discussion Load5792()
		{
			return new Discussion();
		}
		#endregion
	}
	#endregion

	#region Save/Load
	public void Save5792()
	{
		// Writes an int prize, then a byte count of days with an int key and a Discussion each,
		// then a byte target policy. A bool flag with the active Discussion follows, then a byte
		// count of uint voter and target pairs. Load5792 reads in the same order.
		SaveManager.Write(dragonDropPrize);

		if( discussionData != null && discussionData.Count > 0 )
		{
			SaveManager.Write((byte)discussionData.Count);
			foreach( KeyValuePair<int, Discussion> d in discussionData )
			{
				SaveManager.Write(d.Key);
				d.Value.Save5792();
			}
		}
		else
		{
			SaveManager.Write((byte)0);
		}

		SaveManager.Write((byte)targetPolicy);

		if( targetDiscussion != null )
		{
			SaveManager.Write(true);

			// The active discussion is written in full here, even though it is also one of the day
			// entries above.
			targetDiscussion.Save5792();
		}
		else
		{
			SaveManager.Write(false);
		}

		if( targetCount != null && targetCount.Count > 0 )
		{
			SaveManager.Write((byte)targetCount.Count);
			foreach( var s in targetCount )
			{
				SaveManager.Write(s.Key);
				SaveManager.Write(s.Value);
			}
		}
		else
		{
			SaveManager.Write((byte)0);
		}
	}

	public static ParliamentaryData Load5792()
	{
		// The constructor first builds default discussions from JSON, and the loaded table below
		// replaces them.
		ParliamentaryData pd = new ParliamentaryData();

		pd.dragonDropPrize = SaveManager.ReadInt();

		pd.discussionData = new Dictionary<int, Discussion>();
		int n = SaveManager.ReadByte();
		if( n > 0)
		{
			for( int i = 0; i < n; i++ )
			{
				int day = SaveManager.ReadInt();
				pd.discussionData[day] = Discussion.Load5792();
			}
		}

		pd.targetPolicy = (Policy)SaveManager.ReadByte();

		if( SaveManager.ReadBool() )
		{
			pd.targetDiscussion = Discussion.Load5792();
			// Swaps the separately loaded copy for the table's instance with the same day, so the
			// active session and the per-day table stay one object.
			if( pd.discussionData.ContainsKey(pd.targetDiscussion.Day) ) { pd.targetDiscussion = pd.discussionData[pd.targetDiscussion.Day]; }
		}

		pd.targetCount = new Dictionary<uint, uint>();
		n = SaveManager.ReadByte();
		if( n > 0)
		{
			for( int i = 0; i < n; i++ )
			{
				uint voter = SaveManager.ReadUInt();
				uint vote = SaveManager.ReadUInt();
				pd.targetCount[voter] = vote;
			}
		}

		// Loaded state starts clean, unlike a freshly constructed one.
		pd.IsChanged = false;
		return pd;
	}
	#endregion
}
