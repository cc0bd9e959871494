/*
 * Shared base for groups led by an appointed leader. It stores the leader's id and gets members
 * from RankManager by the group a subclass supplies. When the appointed person is gone or has left
 * the group, it falls back to whoever holds the leader title. Subclasses also choose how a deputy
 * is picked. The changed flag marks unsaved edits and is not serialized.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 団長を任命で持つ組織（騎士団・砲兵団・傭兵団）の共通部分
/// </summary>
[System.Serializable]
public abstract class CompanyBase
{
	[NonSerialized]
	protected bool changed;

	// 団長
	protected uint leaderId;

	protected CompanyBase()
	{
		changed = true;
	}

	/// <summary>
	/// Reads the leader id first; subclass load constructors then read their own fields, so the
	/// save order must match.
	/// </summary>
	protected CompanyBase(bool load)
	{
		leaderId	= SaveManager.ReadUInt();
		changed		= false;
	}

	protected abstract HumanData.Group group { get; }
	protected abstract JobTitle.Index leaderTitle { get; }

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// 団員全員（毎回新しいリスト）
	/// </summary>
	protected List<HumanData> members
	{
		get { return RankManager.GroupMembers(group); }
	}

	/// <summary>
	/// 団長：任命された人、いなければ団長の肩書きを持つ団員
	/// </summary>
	public HumanData Leader
	{
		get
		{
			// The stored id counts only while that person is found among the living and still
			// belongs to this group.
			HumanData man = WorldData.FindLifeHuman(leaderId);
			if (null != man && man.Company == group)
			{
				return man;
			}
			return RankManager.FindTitleHolder(members, leaderTitle);
		}
		set
		{
			changed = true;
			// Setting null stores 0, meaning no appointed leader.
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
		return members.Count;
	}

	public int CalcPayroll(HumanData man)
	{
		return RankManager.CalcPayrollByRank(man);
	}

	/// <summary>
	/// 補欠の候補：団長と除外者以外の健在な大人の団員
	/// </summary>
	protected List<HumanData> deputyCandidates(List<HumanData> disables)
	{
		HumanData top = Leader;
		// The leader is fetched once before the filter instead of once for each member.
		return members.FindAll(h => h.IsAdult && RankManager.IsFit(h) && !RankManager.IsSame(h, top) && !RankManager.IsContained(disables, h));
	}

	public abstract HumanData ScanDeputy(List<HumanData> disables);

	/// <summary>
	/// 次期団長：団長が健在なら団長、でなければ補欠
	/// </summary>
	public virtual HumanData NextChief()
	{
		HumanData top = Leader;
		if (RankManager.IsFit(top))
		{
			return top;
		}
		// Passing null excludes nobody from the deputy search.
		return ScanDeputy(null);
	}

	public virtual void Kill(HumanData man)
	{
		if (null != man)
		{
			changed = true;
			// Clearing the id makes the Leader getter fall back to the title holder.
			if (leaderId == man.ManId)
			{
				leaderId = 0;
			}
		}
	}
}
