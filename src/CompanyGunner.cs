using System;
using System.Collections.Generic;

/// <summary>
/// 砲兵団：団長は選挙で選ばれた次期団長が継ぐ
/// </summary>
[System.Serializable]
public partial class CompanyGunner
{
	[NonSerialized]
	private bool changed;

	private uint leaderId;

	// 選挙で選ばれた次期団長
	private uint nextChiefId;

	public CompanyGunner()
	{
		changed = true;
	}

	protected CompanyGunner(bool load)
	{
		leaderId	= SaveManager.ReadUInt();
		nextChiefId	= SaveManager.ReadUInt();
		changed		= false;
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// 現在の団員（毎回新しいリスト）
	/// </summary>
	public List<HumanData> CurrentMembers
	{
		get { return RankManager.GroupMembers(HumanData.Group.Gunner); }
	}

	/// <summary>
	/// 入団希望者：どこにも属さない大人
	/// </summary>
	public List<HumanData> GetCandidateList
	{
		get { return RankManager.GroupMembers(HumanData.Group.People).FindAll(h => h.IsAdult); }
	}

	public bool IsCandidate(HumanData man)
	{
		return RankManager.IsContained(GetCandidateList, man);
	}

	/// <summary>
	/// 団長：任命された人、いなければ団長の肩書きを持つ団員
	/// </summary>
	public HumanData Leader
	{
		get
		{
			HumanData man = WorldData.FindLifeHuman(leaderId);
			if (null != man && man.IsGunner)
			{
				return man;
			}
			return RankManager.FindTitleHolder(CurrentMembers, JobTitle.Index.GunnerMaster);
		}
		set
		{
			changed = true;
			leaderId = null == value ? 0 : value.ManId;
		}
	}

	public bool IsLeaderPC
	{
		get
		{
			HumanData man = Leader;
			return null != man && man.IsPlayer;
		}
	}

	public int CountLifeMember()
	{
		return CurrentMembers.Count;
	}

	public int CalcPayroll(HumanData man)
	{
		return RankManager.CalcPayrollByRank(man);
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
		nextChiefId = null == man ? 0 : man.ManId;
		if (null != man)
		{
			man.SetTitles(HumanData.Titles.NextGunner);
		}
	}

	/// <summary>
	/// 次期団長：選ばれた人が健在ならその人、でなければ健在な団長、それもいなければ補欠
	/// </summary>
	public HumanData NextChief()
	{
		HumanData next = WorldData.FindLifeHuman(nextChiefId);
		if (null != next && next.IsGunner && RankManager.IsFit(next))
		{
			return next;
		}
		HumanData top = Leader;
		if (RankManager.IsFit(top))
		{
			return top;
		}
		return ScanDeputy(null);
	}

	/// <summary>
	/// 補欠：団長と除外者以外で探索ポイントの最も高い団員
	/// </summary>
	public HumanData ScanDeputy(List<HumanData> disables)
	{
		HumanData top = Leader;
		List<HumanData> ls = CurrentMembers.FindAll(h => h.IsAdult && RankManager.IsFit(h) && !RankManager.IsSame(h, top) && !RankManager.IsContained(disables, h));
		ls = WorldData.SortHuman(WorldData.SortType.ExplorePointYearDescendingOrder, ls);
		return ls.Count > 0 ? ls[0] : null;
	}

	public void Kill(HumanData man)
	{
		if (null != man)
		{
			changed = true;
			if (leaderId == man.ManId)		{ leaderId = 0; }
			if (nextChiefId == man.ManId)	{ nextChiefId = 0; }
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
