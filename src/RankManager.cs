/*
 * Keeps a ranked roster of member IDs, where the list index is the rank and index 0 is the leader,
 * plus a waiting list of applicants. Reads turn IDs into living HumanData and skip the dead, so
 * the stored lists can still hold dead IDs until removeDead runs. Add, Kill, SetupNewYear and
 * SwapRanker edit the lists and write each person's Rank, directly or through reRank. The static
 * helpers at the end are shared organisation logic: fitness checks, ID matching, payroll, and
 * saving and loading ID lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 順位付きの団員名簿（商団）。並び順がそのまま順位になる。
/// </summary>
[System.Serializable]
public partial class RankManager
{
	// 団員（先頭が団長）
	private List<uint> members;

	// 空き待ちの入団希望者
	private List<uint> nextMembers;

	public RankManager()
	{
		members		= new List<uint>();
		nextMembers	= new List<uint>();
	}

	/// <summary>
	/// Reads both ID lists straight from SaveManager, in the same order Save5792 writes them; the
	/// bool only selects this overload.
	/// </summary>
	protected RankManager(bool load)
	{
		members		= ReadIds();
		nextMembers	= ReadIds();
	}

	public List<HumanData> AllMembers
	{
		get { return ToHumans(members); }
	}

	public List<HumanData> NextMembers
	{
		get { return ToHumans(nextMembers); }
	}

	/// <summary>
	/// 団長
	/// </summary>
	public HumanData Leader
	{
		get
		{
			List<HumanData> ls = AllMembers;
			// AllMembers skips the dead, so the leader is the first living member, which may not
			// be members[0].
			return ls.Count > 0 ? ls[0] : null;
		}
	}

	public int CountLifeMember()
	{
		// Counts only living members, so it can be smaller than the stored list.
		return AllMembers.Count;
	}

	/// <summary>
	/// 入団する。順位を返す（定員超過なら待ちに回り -1）
	/// </summary>
	public int Add(HumanData man, int total)
	{
		if (null == man)
		{
			return -1;
		}
		// Dead IDs are cleared first so that they do not take places counted against total.
		removeDead();
		int idx = members.IndexOf(man.ManId);
		if (idx >= 0)
		{
			// A person who is already a member gets their current index back with no change, even
			// if total has since dropped.
			return idx;
		}
		if (members.Count < total)
		{
			nextMembers.Remove(man.ManId);
			members.Add(man.ManId);
			// Example: with 3 members and a total of 5, the newcomer goes to index 3 and gets Rank
			// 3.
			man.Rank = members.Count - 1;
			return members.Count - 1;
		}
		// When over capacity, the person joins the waiting list once; a repeat call adds no
		// duplicate.
		if (!nextMembers.Contains(man.ManId))
		{
			nextMembers.Add(man.ManId);
		}
		return -1;
	}

	/// <summary>
	/// 食事の世話役（定員内の最下位）
	/// </summary>
	public HumanData DietMember(int total)
	{
		List<HumanData> ls = AllMembers;
		// Returns the lowest rank inside capacity: 7 living members with a total of 5 gives index
		// 4, and with fewer members than total it gives the last member.
		int n = Math.Min(ls.Count, total);
		return n > 0 ? ls[n - 1] : null;
	}

	/// <summary>
	/// 行事で団長を務める人。恒例行事（新年・年末）は団長がそのまま務める
	/// </summary>
	public HumanData EventLifeLeader(ScheduleSystem.EventLabel label, bool traditional)
	{
		List<HumanData> ls = AllMembers;
		if (traditional)
		{
			return ls.Count > 0 ? ls[0] : null;
		}
		// Otherwise returns the highest-ranked fit member, who may not be the leader, or null when
		// no one is fit.
		return ls.Find(h => IsFit(h));
	}

	public void Kill(HumanData man)
	{
		if (null != man)
		{
			members.Remove(man.ManId);
			nextMembers.Remove(man.ManId);
			// Ranks are renumbered, so everyone below the removed person moves up one.
			reRank();
		}
	}

	/// <summary>
	/// 次期団長（withLeader なら現団長が健在ならそのまま）
	/// </summary>
	public HumanData NextChief(bool withLeader)
	{
		HumanData top = Leader;
		// When withLeader is false or the leader is unfit, the leader is excluded and the best fit
		// deputy is chosen.
		if (withLeader && IsFit(top))
		{
			return top;
		}
		List<HumanData> disables = new List<HumanData>();
		if (null != top)
		{
			disables.Add(top);
		}
		return ScanDeputy(disables);
	}

	/// <summary>
	/// 補欠：除外者以外で最上位の健在な団員
	/// </summary>
	public HumanData ScanDeputy(List<HumanData> disables)
	{
		// AllMembers is in rank order, so Find returns the highest-ranked match.
		return AllMembers.Find(h => IsFit(h) && !IsContained(disables, h));
	}

	/// <summary>
	/// 新年：亡くなった人を外し、空きを待ちの人で埋め、所属と順位を振り直す
	/// </summary>
	public void SetupNewYear(HumanData.Group group)
	{
		removeDead();
		foreach (HumanData man in AllMembers)
		{
			// Every living member is given the group as their company, then ranks are renumbered
			// from the cleaned list.
			man.Company = group;
		}
		reRank();
	}

	/// <summary>
	/// 年間成績で順位を入れ替える（団長は先頭のまま）。上位 abCount 人の下位 dropAB 人と下位組の上位
	/// dropAB 人を入れ替え、下位組（cCount 人）の下位 dropC 人は待ちに回り、待ちの人が空きを埋める。
	/// 団長を除いた成績最上位の人を返す。
	/// </summary>
	public HumanData SwapRanker(WorldData.SortType order, int abCount, int dropAB, int cCount, int dropC, List<HumanData> disables, List<ManID> nextKnights)
	{
		removeDead();
		// People named in nextKnights leave both lists before ranking starts.
		if (null != nextKnights)
		{
			foreach (ManID mid in nextKnights)
			{
				if (null != mid)
				{
					members.Remove(mid.Who);
					nextMembers.Remove(mid.Who);
				}
			}
		}

		List<HumanData> all = AllMembers;
		HumanData leader = all.Count > 0 ? all[0] : null;
		if (null != leader)
		{
			// The leader is taken out of the ranking and counted as one of abCount's places, so
			// from here abCount counts only non-leader places.
			all.RemoveAt(0);
			abCount--;
		}
		// The top slice is taken in current rank order and then sorted by order; c is everyone
		// after it.
		List<HumanData> ab = WorldData.SortHuman(order, all.GetRange(0, Math.Min(abCount, all.Count)));
		List<HumanData> c = WorldData.SortHuman(order, all.GetRange(ab.Count, all.Count - ab.Count));

		// Swapping happens only when the top group is full. Example: ab has 4, c has 6 and dropAB
		// is 2, so the last two of ab trade places with the first two of c, and both groups are
		// then sorted again.
		if (ab.Count >= abCount)
		{
			int swap = Math.Min(dropAB, c.Count);
			List<HumanData> down = ab.GetRange(ab.Count - swap, swap);
			List<HumanData> up = c.GetRange(0, swap);
			ab.RemoveRange(ab.Count - swap, swap);
			c.RemoveRange(0, swap);
			ab.AddRange(up);
			c.InsertRange(0, down);
			ab = WorldData.SortHuman(order, ab);
			c = WorldData.SortHuman(order, c);
		}

		List<uint> dropped = new List<uint>();
		// Members are dropped only when the lower group has at least cCount people. The lowest
		// dropC join the waiting list after the refill below, so they cannot refill their own
		// places.
		if (c.Count >= cCount)
		{
			int drop = Math.Min(dropC, c.Count);
			foreach (HumanData man in c.GetRange(c.Count - drop, drop))
			{
				dropped.Add(man.ManId);
			}
			c.RemoveRange(c.Count - drop, drop);
		}

		members = new List<uint>();
		if (null != leader)			{ members.Add(leader.ManId); }
		foreach (HumanData man in ab)	{ members.Add(man.ManId); }
		foreach (HumanData man in c)	{ members.Add(man.ManId); }

		// 待ちの人で空きを埋める
		int total = abCount + cCount + (null == leader ? 0 : 1);
		// total adds back the leader's place taken out of abCount: abCount 5 with a leader becomes
		// 4, so cCount 10 gives 15. The loop iterates a copy because it removes from nextMembers,
		// and waiting order decides who fills places first.
		List<uint> wait = new List<uint>(nextMembers);
		foreach (uint who in wait)
		{
			if (members.Count >= total)
			{
				break;
			}
			if (null != WorldData.FindLifeHuman(who))
			{
				members.Add(who);
				nextMembers.Remove(who);
			}
		}
		nextMembers.AddRange(dropped);
		reRank();

		// Returns the best performer in ab and c by order, skipping anyone in disables. The leader
		// is never a candidate, and the result is null when everyone is excluded.
		List<HumanData> ranked = new List<HumanData>(ab);
		ranked.AddRange(c);
		ranked = WorldData.SortHuman(order, ranked);
		return ranked.Find(h => !IsContained(disables, h));
	}

	public void Save5792()
	{
		WriteIds(members);
		WriteIds(nextMembers);
	}

	public static RankManager Load5792()
	{
		return new RankManager(true);
	}

	private void removeDead()
	{
		// Both lists are filtered so the dead neither hold a rank nor wait for one.
		members.RemoveAll(id => null == WorldData.FindLifeHuman(id));
		nextMembers.RemoveAll(id => null == WorldData.FindLifeHuman(id));
	}

	private void reRank()
	{
		for (int i = 0; i < members.Count; i++)
		{
			// A dead ID still takes its index, but no Rank is written for it.
			HumanData man = WorldData.FindLifeHuman(members[i]);
			if (null != man)
			{
				man.Rank = i;
			}
		}
	}

	//========================================================================================
	//	組織共通
	//========================================================================================

	/// <summary>行事や役目を果たせる状態か</summary>
	internal static bool IsFit(HumanData man)
	{
		// Fit means alive, not in critical condition and not having a baby; null is unfit.
		return null != man && man.IsLiving && !man.IsCriticalCondition && !man.IsHaveBaby;
	}

	internal static bool IsContained(List<HumanData> list, HumanData man)
	{
		// Compares by ManId, so a different object for the same person still counts as contained.
		return null != list && null != man && list.FindIndex(h => null != h && h.ManId == man.ManId) >= 0;
	}

	internal static bool IsSame(HumanData a, HumanData b)
	{
		return null != a && null != b && a.ManId == b.ManId;
	}

	/// <summary>生存者だけを順に並べた新しいリスト</summary>
	internal static List<HumanData> ToHumans(List<uint> ids)
	{
		List<HumanData> ls = new List<HumanData>();
		if (null != ids)
		{
			foreach (uint id in ids)
			{
				HumanData man = WorldData.FindLifeHuman(id);
				if (null != man)
				{
					ls.Add(man);
				}
			}
		}
		return ls;
	}

	/// <summary>所属組織の生存者</summary>
	internal static List<HumanData> GroupMembers(HumanData.Group group)
	{
		List<HumanData> ls = WorldData.Companys.ListHumans;
		if (null == ls)
		{
			return new List<HumanData>();
		}
		// The dead, hidden people and PvP enemies are left out, as well as members of other
		// groups.
		return ls.FindAll(h => h.IsLiving && !h.IsHide && !h.IsEnemyPvP && h.Company == group);
	}

	/// <summary>肩書きを持つ生存者</summary>
	internal static HumanData FindTitleHolder(List<HumanData> list, JobTitle.Index title)
	{
		return null == list ? null : list.Find(h => h.IsHandTitle(title));
	}

	// 給与表は商団と同じ：商団の計算を使う
	private static readonly CompanyFarmer payTable = new CompanyFarmer();

	/// <summary>階級グループによる給与（商団と同じ表）</summary>
	internal static int CalcPayrollByRank(HumanData man)
	{
		return payTable.CalcPayroll(man);
	}

	internal static void WriteIds(List<uint> ids)
	{
		// A null list is written as count 0, so ReadIds brings it back as an empty list, never
		// null.
		SaveManager.Write(null == ids ? 0 : ids.Count);
		if (null != ids)
		{
			foreach (uint id in ids)
			{
				SaveManager.Write(id);
			}
		}
	}

	internal static List<uint> ReadIds()
	{
		int n = SaveManager.ReadInt();
		List<uint> ids = new List<uint>();
		for (int i = 0; i < n; i++)
		{
			ids.Add(SaveManager.ReadUInt());
		}
		return ids;
	}
}
