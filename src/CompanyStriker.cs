/*
 * Striker group whose leadership passes by rank, and which runs a yearly round-robin league of up
 * to MaxLeague members. Bouts are kept in parallel lists of day, fighter A, fighter B and winner,
 * in the order they were played. The k-th bout's pair is worked out from the entry order rather
 * than stored ahead. The league resets lazily the first time PlayLeague runs in a new year, and
 * standings are sorted by each person's league win points.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 傭兵団：団長は継承で交代し、年に一度の総当たりリーグを行う
/// </summary>
[System.Serializable]
public partial class CompanyStriker : CompanyBase
{
	/// <summary>
	/// With 8 entries the round robin has 8 * 7 / 2 = 28 bouts.
	/// </summary>
	public const int MaxLeague = 8;

	// リーグ
	private int			leagueYear;
	private List<uint>	leagueEntries;
	private List<int>	boutDays;
	private List<uint>	boutA;
	private List<uint>	boutB;
	private List<uint>	boutWinners;

	public CompanyStriker()
	{
		// -1 marks that no league has been set up; PlayLeague sets the current year when it builds
		// one.
		leagueYear = -1;
		clearLeague();
	}

	protected CompanyStriker(bool load) : base(load)
	{
		leagueYear		= SaveManager.ReadInt();
		leagueEntries	= RankManager.ReadIds();
		boutDays		= new List<int>();
		boutA			= new List<uint>();
		boutB			= new List<uint>();
		boutWinners		= new List<uint>();
		// Bouts are read as a count, then day, A, B and winner for each, mirroring Save5792.
		int n = SaveManager.ReadInt();
		for (int i = 0; i < n; i++)
		{
			boutDays.Add(SaveManager.ReadInt());
			boutA.Add(SaveManager.ReadUInt());
			boutB.Add(SaveManager.ReadUInt());
			boutWinners.Add(SaveManager.ReadUInt());
		}
	}

	private void clearLeague()
	{
		leagueEntries	= new List<uint>();
		boutDays		= new List<int>();
		boutA			= new List<uint>();
		boutB			= new List<uint>();
		boutWinners		= new List<uint>();
	}

	protected override HumanData.Group group			{ get { return HumanData.Group.Striker; } }
	protected override JobTitle.Index leaderTitle	{ get { return JobTitle.Index.StrikerCaptain; } }

	/// <summary>
	/// 団員全員（毎回新しいリスト）
	/// </summary>
	public List<HumanData> AllMembers
	{
		get { return members; }
	}

	public bool IsLeader(HumanData man)
	{
		return RankManager.IsSame(Leader, man);
	}

	/// <summary>
	/// 名簿上の団長か
	/// </summary>
	public bool IsCaptain(HumanData man)
	{
		return IsLeader(man);
	}

	/// <summary>
	/// 跡継ぎ候補：団長以外の大人の団員を順位順に
	/// </summary>
	private List<HumanData> successors
	{
		get
		{
			HumanData top = Leader;
			// Successors exclude the leader but are not checked for fitness; ScanDeputy adds that
			// check.
			List<HumanData> ls = AllMembers.FindAll(h => h.IsAdult && !RankManager.IsSame(h, top));
			ls.Sort((x, y) => rankKey(x).CompareTo(rankKey(y)));
			return ls;
		}
	}

	private static int rankKey(HumanData man)
	{
		// A negative rank sorts last; among the others, lower ranks come first.
		return man.Rank < 0 ? int.MaxValue : man.Rank;
	}

	/// <summary>団長次期</summary>
	public bool IsSuccessor(HumanData man)
	{
		List<HumanData> ls = successors;
		return ls.Count > 0 && RankManager.IsSame(ls[0], man);
	}

	/// <summary>団長次々期</summary>
	public bool IsNextSuccessor(HumanData man)
	{
		List<HumanData> ls = successors;
		return ls.Count > 1 && RankManager.IsSame(ls[1], man);
	}

	/// <summary>
	/// 団長を継ぐ
	/// </summary>
	public void Inherit(HumanData next, HumanData old)
	{
		if (null == next)
		{
			return;
		}
		changed = true;
		leaderId = next.ManId;
		next.CurrentJob = JobTitle.Index.StrikerCaptain;
		// The old leader is demoted to StrikerLeader only when different from the heir and still
		// holding the captain title.
		if (null != old && old.ManId != next.ManId && old.IsHandTitle(JobTitle.Index.StrikerCaptain))
		{
			old.CurrentJob = JobTitle.Index.StrikerLeader;
		}
	}

	/// <summary>
	/// 補欠：団長と除外者以外で順位の最も高い健在な団員
	/// </summary>
	public override HumanData ScanDeputy(List<HumanData> disables)
	{
		return successors.Find(h => RankManager.IsFit(h) && !RankManager.IsContained(disables, h));
	}

	//========================================================================================
	//	リーグ
	//========================================================================================

	private bool isLeagueYear
	{
		get { return leagueYear == WorldData.SaveData.Today.ValueYear; }
	}

	// 総当たりの k 番目の組み合わせ
	private bool pairOf(int k, out uint a, out uint b)
	{
		// Walks the pairs (i, j) with i < j in entry order while counting k down. With entries [A,
		// B, C], k = 0 gives A-B, k = 1 gives A-C, k = 2 gives B-C, and k = 3 returns false with
		// both ids set to 0.
		int n = leagueEntries.Count;
		for (int i = 0; i < n; i++)
		{
			for (int j = i + 1; j < n; j++)
			{
				if (0 == k--)
				{
					a = leagueEntries[i];
					b = leagueEntries[j];
					return true;
				}
			}
		}
		a = b = 0;
		return false;
	}

	/// <summary>
	/// リーグの一試合を行う。その年に始まっていなければ出場者を決めてから
	/// </summary>
	public void PlayLeague(int day, bool winPC)
	{
		changed = true;
		if (!isLeagueYear)
		{
			leagueYear = WorldData.SaveData.Today.ValueYear;
			clearLeague();
			// Entrants are fit adult members taken in rank order until MaxLeague is reached.
			List<HumanData> ls = AllMembers.FindAll(h => h.IsAdult && RankManager.IsFit(h));
			ls.Sort((x, y) => rankKey(x).CompareTo(rankKey(y)));
			foreach (HumanData man in ls)
			{
				if (leagueEntries.Count >= MaxLeague)
				{
					break;
				}
				leagueEntries.Add(man.ManId);
				man.MatchEntry();
			}
		}
		uint a, b;
		// The next pair index is always the number of bouts recorded, so each call carries on
		// where the last one stopped.
		while (pairOf(boutDays.Count, out a, out b))
		{
			HumanData ha = WorldData.FindLifeHuman(a);
			HumanData hb = WorldData.FindLifeHuman(b);
			uint win = 0;
			// If either fighter is no longer alive, the bout is recorded with winner 0 and the
			// loop moves to the next pair. One call therefore plays at most one real bout, but may
			// record several void bouts on the same day.
			if (null != ha && null != hb)
			{
				win = MatchData.Bout(ha, hb, winPC).ManId;
			}
			boutDays.Add(day);
			boutA.Add(a);
			boutB.Add(b);
			boutWinners.Add(win);
			if (0 != win)
			{
				break;
			}
		}
	}

	/// <summary>
	/// その日に戦う二人（まだの日なら次の組み合わせ）
	/// </summary>
	public List<HumanData> GetPairFighter(int day)
	{
		if (!isLeagueYear)
		{
			return null;
		}
		uint a = 0, b = 0;
		// Shows the last bout recorded on that day. When no bouts are recorded yet, or the day is
		// later than the last recorded one, the next unplayed pair is shown instead.
		int idx = boutDays.LastIndexOf(day);
		if (idx >= 0)
		{
			a = boutA[idx];
			b = boutB[idx];
		}
		else if (0 == boutDays.Count || day > boutDays[boutDays.Count - 1])
		{
			if (!pairOf(boutDays.Count, out a, out b))
			{
				return null;
			}
		}
		else
		{
			// An earlier day with no recorded bout has no pair.
			return null;
		}
		List<uint> ids = new List<uint>();
		ids.Add(a);
		ids.Add(b);
		return RankManager.ToHumans(ids);
	}

	/// <summary>
	/// 今日の試合の勝者
	/// </summary>
	public HumanData TodayWinner
	{
		get
		{
			if (isLeagueYear)
			{
				// Takes today's last recorded bout, which is the one actually fought when
				// PlayLeague also recorded void bouts today.
				int idx = boutDays.LastIndexOf(WorldData.SaveData.Today.ValueDay);
				if (idx >= 0)
				{
					return WorldData.FindLifeHuman(boutWinners[idx]);
				}
			}
			return null;
		}
	}

	private List<HumanData> leagueStanding
	{
		get
		{
			// There are no standings outside the league year or before the first bout.
			if (!isLeagueYear || 0 == boutDays.Count)
			{
				return new List<HumanData>();
			}
			List<HumanData> ls = RankManager.ToHumans(leagueEntries);
			ls.Sort((x, y) => y.LeagueWinPoint.CompareTo(x.LeagueWinPoint));
			return ls;
		}
	}

	/// <summary>
	/// リーグ首位
	/// </summary>
	public HumanData LeagueWinner
	{
		get
		{
			List<HumanData> ls = leagueStanding;
			return ls.Count > 0 ? ls[0] : null;
		}
	}

	/// <summary>
	/// リーグ二位
	/// </summary>
	public HumanData LeagueSecond
	{
		get
		{
			List<HumanData> ls = leagueStanding;
			return ls.Count > 1 ? ls[1] : null;
		}
	}

	public void Save5792()
	{
		SaveManager.Write(leaderId);
		SaveManager.Write(leagueYear);
		RankManager.WriteIds(leagueEntries);
		SaveManager.Write(boutDays.Count);
		for (int i = 0; i < boutDays.Count; i++)
		{
			SaveManager.Write(boutDays[i]);
			SaveManager.Write(boutA[i]);
			SaveManager.Write(boutB[i]);
			SaveManager.Write(boutWinners[i]);
		}
	}

	public static CompanyStriker Load5792()
	{
		return new CompanyStriker(true);
	}
}
