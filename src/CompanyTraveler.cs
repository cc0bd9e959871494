/*
 * Keeps a growing roll of ids of travelers who have been in the country. DebugCountMeibo adds any
 * current Traveler-group member who is missing from the roll and then returns the count. Ids are
 * never removed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 旅芸人：この国に来た旅人の名簿
/// </summary>
[System.Serializable]
public partial class CompanyTraveler
{
	[NonSerialized]
	private bool changed;

	private List<uint> meibo;

	public CompanyTraveler()
	{
		changed	= true;
		meibo	= new List<uint>();
	}

	protected CompanyTraveler(bool load)
	{
		// The roll is read back in the format RankManager.WriteIds writes in Save5792.
		meibo	= RankManager.ReadIds();
		changed	= false;
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// 名簿の人数（今いる旅人を載せてから数える）
	/// </summary>
	public int DebugCountMeibo
	{
		get
		{
			// Reading the count changes state: each new traveler is appended and changed is set.
			// Two calls in a row add no duplicates.
			foreach (HumanData man in RankManager.GroupMembers(HumanData.Group.Traveler))
			{
				if (!meibo.Contains(man.ManId))
				{
					meibo.Add(man.ManId);
					changed = true;
				}
			}
			return meibo.Count;
		}
	}

	public void Save5792()
	{
		RankManager.WriteIds(meibo);
	}

	public static CompanyTraveler Load5792()
	{
		return new CompanyTraveler(true);
	}
}
