/*
 * Council made up of the leaders of the knight, striker, farmer and gunner groups, plus a
 * president stored only by id. Members is rebuilt on every call from the current group leaders, so
 * a leader change elsewhere shows up at once. Only the president id is saved and loaded.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 領主一派：各組織の団長が議員、議長（領主）は選挙で決まる
/// </summary>
[System.Serializable]
public partial class CompanyLeaders
{
	[NonSerialized]
	private bool changed;

	// 議長
	private uint leaderId;

	public CompanyLeaders()
	{
		changed = true;
	}

	protected CompanyLeaders(bool load)
	{
		leaderId	= SaveManager.ReadUInt();
		changed		= false;
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// Maps a person's group to the council's group enum; any group not listed becomes Unknown.
	/// </summary>
	public static Groups ConvertGroup(HumanData.Group group)
	{
		switch (group)
		{
		case HumanData.Group.Knight:	return Groups.Knight;
		case HumanData.Group.Striker:	return Groups.Striker;
		case HumanData.Group.Farmer:	return Groups.Farmer;
		case HumanData.Group.Gunner:	return Groups.Gunner;
		case HumanData.Group.Temple:	return Groups.Temple;
		default:
			return Groups.Unknown;
		}
	}

	/// <summary>
	/// 議長
	/// </summary>
	public HumanData Leader
	{
		// Returns only a living person found by the stored id.
		get { return WorldData.FindLifeHuman(leaderId); }
		set
		{
			changed = true;
			leaderId = null == value ? 0 : value.ManId;
		}
	}

	public bool TestPresident(HumanData man)
	{
		return RankManager.IsSame(Leader, man);
	}

	/// <summary>
	/// 議員：騎士団・傭兵団・商団・砲兵団の団長
	/// </summary>
	public List<HumanData> Members
	{
		get
		{
			CompanyData com = WorldData.Companys;
			List<HumanData> ls = new List<HumanData>();
			// Someone who leads more than one group is added only once, and missing leaders are
			// left out.
			HumanData[] heads = { com.Knights.Leader, com.Strikers.Leader, com.Farmers.Leader, com.Gunners.Leader };
			foreach (HumanData man in heads)
			{
				if (null != man && !RankManager.IsContained(ls, man))
				{
					ls.Add(man);
				}
			}
			return ls;
		}
	}

	/// <summary>
	/// 行事に出られる議員
	/// </summary>
	public List<HumanData> EventMembers
	{
		// Only members that RankManager.IsFit accepts can attend events.
		get { return Members.FindAll(h => RankManager.IsFit(h)); }
	}

	public bool IsMember(HumanData man)
	{
		// The president counts as a member even without leading any group.
		return null != man && (TestPresident(man) || RankManager.IsContained(Members, man));
	}

	public void Kill(HumanData man)
	{
		// Only the president id is tracked here; group leaders drop off the list through their own
		// groups.
		if (null != man && leaderId == man.ManId)
		{
			changed = true;
			leaderId = 0;
		}
	}

	public void Save5792()
	{
		SaveManager.Write(leaderId);
	}

	public static CompanyLeaders Load5792()
	{
		return new CompanyLeaders(true);
	}

	public enum Groups
	{
		Knight,
		Striker,
		Farmer,
		Gunner,
		Temple,
		Unknown,
	}
}
