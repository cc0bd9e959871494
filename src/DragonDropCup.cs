/*
 * Runs a yearly knockout cup for up to eight living, visible, non-PvP-enemy, fit adults who are
 * knights, strikers or gunners. The first PlayRound chooses the entrants by TournamentWinPoint,
 * highest first, and starts the cup. Every call then plays the given day's round. When the cup
 * ends, the winner gets the Hero title and a payout, and a living runner-up gets its own payout.
 * FightDragon, once per year, makes the current year's winner a dragon slayer.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ドラゴン警備（ドラ子育成）杯：三つの武門の大人による勝ち抜き戦、優勝者は竜と戦う
/// </summary>
[System.Serializable]
public partial class DragonDropCup
{
	[NonSerialized]
	private bool changed;

	private MatchData.Tournament cup;

	// 竜と戦った年
	private int dragonYear;

	/// <summary>
	/// 出場者の上限：開幕と二日の試合、三回戦で決まる数
	/// </summary>
	public const int MaxEntry = 8;

	public DragonDropCup()
	{
		changed		= true;
		cup			= new MatchData.Tournament();
		// -1 means the dragon has never been fought, so the first year always passes the check in
		// FightDragon.
		dragonYear	= -1;
	}

	protected DragonDropCup(bool load)
	{
		cup			= MatchData.Tournament.Load5792();
		dragonYear	= SaveManager.ReadInt();
		changed		= false;
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// 出場者
	/// </summary>
	public List<HumanData> Fighters
	{
		get { return cup.Entries; }
	}

	public List<HumanData> GetPairFighter(int day)
	{
		return cup.GetFighters(day);
	}

	public bool IsEntry(HumanData man)
	{
		return cup.IsEntry(man);
	}

	/// <summary>
	/// 優勝者（未決着なら null）
	/// </summary>
	public HumanData TournamentWinner
	{
		get { return cup.Winner; }
	}

	/// <summary>
	/// 優勝者は一般の衣装を着られない
	/// </summary>
	public bool IsDisableCostumePeople(HumanData man)
	{
		return RankManager.IsSame(TournamentWinner, man);
	}

	/// <summary>
	/// 一回戦分を進める。決勝が終われば優勝者と準優勝者に褒賞
	/// </summary>
	public void PlayRound(int day, bool winPC)
	{
		changed = true;
		if (!cup.IsStarted)
		{
			List<HumanData> ls = WorldData.Companys.ListHumans.FindAll(h => h.IsLiving && !h.IsHide && !h.IsEnemyPvP && h.IsAdult && RankManager.IsFit(h)
										&& (h.IsKnight || h.IsStriker || h.IsGunner));
			// Highest TournamentWinPoint first. GetRange keeps at most MaxEntry entrants and takes
			// all of them when fewer qualify.
			ls.Sort((x, y) => y.TournamentWinPoint.CompareTo(x.TournamentWinPoint));
			cup.Start(ls.GetRange(0, Math.Min(ls.Count, MaxEntry)));
			// A cup that counts as finished right after Start is rewarded at once, and no round is
			// played.
			if (cup.IsFinished)
			{
				reward();
				return;
			}
		}
		// The call that starts the cup also plays the day's round.
		if (!cup.IsFinished)
		{
			cup.Play(day, winPC);
			if (cup.IsFinished)
			{
				reward();
			}
		}
	}

	private void reward()
	{
		HumanData win = cup.Winner;
		if (null != win)
		{
			win.SetTitles(HumanData.Titles.Hero);
			WorldData.Companys.DistributionByHero(win);
		}
		HumanData second = cup.Second;
		// A runner-up who has since died gets nothing.
		if (null != second && second.IsLiving)
		{
			WorldData.Companys.DistributionByDDCupSecond(second);
		}
	}

	/// <summary>
	/// 優勝者が竜と戦い、ドラゴンスレイヤーとなる（年に一度）
	/// </summary>
	public void FightDragon()
	{
		int year = WorldData.SaveData.Today.ValueYear;
		HumanData hero = TournamentWinner;
		// Runs at most once per year, and only while the stored cup belongs to the current year.
		if (dragonYear != year && cup.Year == year && RankManager.IsFit(hero))
		{
			changed = true;
			dragonYear = year;
			hero.IncWin();
			hero.SetDragonSlayer();
		}
	}

	public void Save5792()
	{
		cup.Save5792();
		SaveManager.Write(dragonYear);
	}

	public static DragonDropCup Load5792()
	{
		return new DragonDropCup(true);
	}
}
