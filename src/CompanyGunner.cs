/*
 * Gunner group whose leadership passes to a chief chosen by vote. SetNextChief records the winner
 * and gives the next-chief title, ChangeNextChief promotes that person and demotes the old leader,
 * and NextChief prefers the elected person over the sitting leader. Both ids are saved, leader
 * first, in the order the load constructor reads them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 砲兵団：団長は選挙で選ばれた次期団長が継ぐ
/// </summary>
[System.Serializable]
public partial class CompanyGunner : CompanyBase
{
	// 選挙で選ばれた次期団長
	private uint nextChiefId;

	public CompanyGunner()
	{
	}

	protected CompanyGunner(bool load) : base(load)
	{
		// Read after the base constructor has already consumed leaderId.
		nextChiefId	= SaveManager.ReadUInt();
	}

	protected override HumanData.Group group			{ get { return HumanData.Group.Gunner; } }
	protected override JobTitle.Index leaderTitle	{ get { return JobTitle.Index.GunnerMaster; } }

	/// <summary>
	/// 現在の団員（毎回新しいリスト）
	/// </summary>
	public List<HumanData> CurrentMembers
	{
		get { return members; }
	}

	/// <summary>
	/// 入団希望者：どこにも属さない大人
	/// </summary>
	public List<HumanData> GetCandidateList
	{
		// Candidates are the adults in the unaffiliated People group.
		get { return RankManager.GroupMembers(HumanData.Group.People).FindAll(h => h.IsAdult); }
	}

	public bool IsCandidate(HumanData man)
	{
		return RankManager.IsContained(GetCandidateList, man);
	}

	/// <summary>
	/// 選挙の対象：健在な大人の団員
	/// </summary>
	public List<HumanData> VoteMember()
	{
		return CurrentMembers.FindAll(h => h.IsAdult && RankManager.IsFit(h));
	}

	/// <summary>
	/// 選挙で次期団長が決まった
	/// </summary>
	public void SetNextChief(HumanData man)
	{
		changed = true;
		// Null clears the pending choice without touching any titles.
		nextChiefId = null == man ? 0 : man.ManId;
		if (null != man)
		{
			man.SetTitles(HumanData.Titles.NextGunner);
		}
	}

	/// <summary>
	/// 年が改まり、選ばれた次期団長が団長に就く（前の団長は幹部に下がり、次期の称号は外れる）
	/// </summary>
	public void ChangeNextChief()
	{
		HumanData next = WorldData.FindLifeHuman(nextChiefId);
		// The pending id is cleared even when the chosen person is gone or no longer a gunner, so
		// a failed hand-over is not retried.
		nextChiefId = 0;
		if (null == next || !next.IsGunner)
		{
			return;
		}
		changed = true;
		HumanData old = Leader;
		if (null != old && !RankManager.IsSame(old, next))
		{
			old.CurrentJob = JobTitle.Index.GunnerLeader;
		}
		Leader = next;
		next.CurrentJob = JobTitle.Index.GunnerMaster;
		next.ClearTitles(HumanData.Titles.NextGunner);
	}

	/// <summary>
	/// 次期団長：選ばれた人が健在ならその人、でなければ健在な団長、それもいなければ補欠
	/// </summary>
	public override HumanData NextChief()
	{
		HumanData next = WorldData.FindLifeHuman(nextChiefId);
		// An elected person who has died, left the group or is not fit falls through to the base
		// rule.
		if (null != next && next.IsGunner && RankManager.IsFit(next))
		{
			return next;
		}
		return base.NextChief();
	}

	/// <summary>
	/// 補欠：団長と除外者以外で探索ポイントの最も高い団員
	/// </summary>
	public override HumanData ScanDeputy(List<HumanData> disables)
	{
		// The deputy is the candidate with the most explore points this year; no candidates gives
		// null.
		List<HumanData> ls = WorldData.SortHuman(WorldData.SortType.ExplorePointYearDescendingOrder, deputyCandidates(disables));
		return ls.Count > 0 ? ls[0] : null;
	}

	public override void Kill(HumanData man)
	{
		base.Kill(man);
		// A dead person can no longer take over, so the pending choice is dropped.
		if (null != man && nextChiefId == man.ManId)
		{
			nextChiefId = 0;
		}
	}

	public void Save5792()
	{
		SaveManager.Write(leaderId);
		SaveManager.Write(nextChiefId);
	}

	public static CompanyGunner Load5792()
	{
		return new CompanyGunner(true);
	}
}
