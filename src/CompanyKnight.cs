/*
 * Knight group that runs two yearly tournaments, one among the knights and a selection contest
 * open to unaffiliated adults. Each tournament starts lazily from pickupEntries on the first
 * PlayRound. When the selection contest finishes, its winner is marked as a future knight. Saving
 * writes the leader id and then each tournament, in the order the load constructor reads them
 * back.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 騎士団：騎士の剣術大会（Chivalric）と入団選抜戦（Choose）
/// </summary>
[System.Serializable]
public partial class CompanyKnight : CompanyBase
{
	private MatchData.Tournament chivalric;
	private MatchData.Tournament choose;

	public CompanyKnight()
	{
		chivalric	= new MatchData.Tournament();
		choose		= new MatchData.Tournament();
	}

	protected CompanyKnight(bool load) : base(load)
	{
		// Must follow Save5792's order: chivalric before choose.
		chivalric	= MatchData.Tournament.Load5792();
		choose		= MatchData.Tournament.Load5792();
	}

	protected override HumanData.Group group			{ get { return HumanData.Group.Knight; } }
	protected override JobTitle.Index leaderTitle	{ get { return JobTitle.Index.KnightCaptain; } }

	/// <summary>
	/// 騎士全員（毎回新しいリスト）
	/// </summary>
	public List<HumanData> AllMembers
	{
		get { return members; }
	}

	/// <summary>
	/// 補欠：団長と除外者以外で前回大会の成績が最も良い騎士
	/// </summary>
	public override HumanData ScanDeputy(List<HumanData> disables)
	{
		List<HumanData> ls = deputyCandidates(disables);
		// Sorted by descending tournament win points so the best record comes first; no candidates
		// gives null.
		ls.Sort((x, y) => y.TournamentWinPoint.CompareTo(x.TournamentWinPoint));
		return ls.Count > 0 ? ls[0] : null;
	}

	public override void Kill(HumanData man)
	{
		base.Kill(man);
		if (null != man)
		{
			// A dead person is also removed from both tournaments.
			chivalric.Kill(man);
			choose.Kill(man);
		}
	}

	private MatchData.Tournament getTournament(Category cat)
	{
		// Any category other than Chivalric maps to the selection tournament.
		return cat == Category.Chivalric ? chivalric : choose;
	}

	/// <summary>
	/// その日に戦う騎士（その年に始まっていなければ出場する人）
	/// </summary>
	public List<HumanData> GetPairFighter(Category cat, int day)
	{
		MatchData.Tournament t = getTournament(cat);
		// Before a tournament starts there are no pairings, so the would-be entry list is returned
		// instead, whatever the day.
		return t.IsStarted ? t.GetFighters(day) : pickupEntries(cat);
	}

	/// <summary>
	/// 優勝者（未決着なら null）
	/// </summary>
	public HumanData GetTournamentWinner(Category cat)
	{
		return getTournament(cat).Winner;
	}

	public bool IsChivalricEntry(HumanData man)
	{
		return chivalric.IsEntry(man);
	}

	public bool IsChoiceEntry(HumanData man)
	{
		return choose.IsEntry(man);
	}

	/// <summary>
	/// 選抜戦の優勝者に次期騎士の印
	/// </summary>
	public void UpdateNextSwordMark()
	{
		HumanData man = choose.Winner;
		// A winner who has since died gets no mark.
		if (null != man && man.IsLiving)
		{
			man.SetTitles(HumanData.Titles.NextSword);
			changed = true;
		}
	}

	/// <summary>
	/// 出場者：騎士大会は騎士、選抜戦はどこにも属さない大人（成績順）
	/// </summary>
	private List<HumanData> pickupEntries(Category cat)
	{
		List<HumanData> ls;
		if (cat == Category.Chivalric)
		{
			ls = AllMembers.FindAll(h => h.IsAdult && RankManager.IsFit(h));
			ls.Sort((x, y) => y.TournamentWinPoint.CompareTo(x.TournamentWinPoint));
		}
		else
		{
			// The selection contest takes fit adults from the People group and ranks them by their
			// separate selection win points.
			ls = RankManager.GroupMembers(HumanData.Group.People).FindAll(h => h.IsAdult && RankManager.IsFit(h));
			ls.Sort((x, y) => y.TournamentWinPointForChoose.CompareTo(x.TournamentWinPointForChoose));
		}
		return ls;
	}

	/// <summary>
	/// 一回戦分を進める。その年に始まっていなければ出場者を決めてから。選抜戦が決まれば優勝者に印
	/// </summary>
	public void PlayRound(Category cat, int day, bool winPC)
	{
		changed = true;
		MatchData.Tournament t = getTournament(cat);
		if (!t.IsStarted)
		{
			// Entries are fixed when the first round is played, so later membership changes do not
			// alter this tournament.
			t.Start(pickupEntries(cat));
		}
		t.Play(day, winPC);
		// The mark is given only after the round that finishes the selection tournament.
		if (cat == Category.Choose && t.IsFinished)
		{
			UpdateNextSwordMark();
		}
	}

	public void Save5792()
	{
		SaveManager.Write(leaderId);
		chivalric.Save5792();
		choose.Save5792();
	}

	public static CompanyKnight Load5792()
	{
		return new CompanyKnight(true);
	}

	public enum Category
	{
		Chivalric,
		Choose,
	}
}
