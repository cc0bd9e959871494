/*
 * Holds the fishing contest's catches in the inherited infos list, one per person, with a change
 * flag for saving. Entry adds a catch or upgrades one, and FishRanking hands out a sorted copy.
 * Save5792 writes a count, then who/size pairs, and the loading constructor reads them back in the
 * same order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 釣り大会
/// </summary>
[System.Serializable]
public partial class FishingCompetition : CompanyFishBattle
{
	[NonSerialized]
	private bool changed;

	public FishingCompetition()
	{
		changed = true;
	}

	protected FishingCompetition(bool load)
	{
		int n = SaveManager.ReadInt();
		for (int i = 0; i < n; i++)
		{
			uint who = SaveManager.ReadUInt();
			int size = SaveManager.ReadInt();
			infos.Add(new FishInfo(who, size));
		}
		// IsChanged is false right after a load and true for a contest made with the public
		// constructor.
		changed = false;
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// 釣果の順位（大きい順、毎回新しいリスト）
	/// </summary>
	public List<FishInfo> FishRanking
	{
		get
		{
			List<FishInfo> ls = new List<FishInfo>(infos);
			// Sorts by descending Size; List.Sort gives ties no fixed order.
			ls.Sort((x, y) => y.Size.CompareTo(x.Size));
			return ls;
		}
	}

	/// <summary>
	/// 大会の日の釣果で参加する（一人一件、釣果は魚の値打ちで大きい方を残す）
	/// </summary>
	public void Entry(HumanData man, int size)
	{
		FishInfo info = GetInfo(man);
		// Only a strictly larger catch replaces the old one. With no entry, Remove(null) finds
		// nothing and the new catch is simply added.
		if (info == null || info.Size < size)
		{
			infos.Remove(info);
			infos.Add(new FishInfo(man.ManId, size));
			changed = true;
		}
	}

	public void Save5792()
	{
		SaveManager.Write(infos.Count);
		foreach (FishInfo info in infos)
		{
			SaveManager.Write(info.Who);
			SaveManager.Write(info.Size);
		}
	}

	public static FishingCompetition Load5792()
	{
		return new FishingCompetition(true);
	}

	[System.Serializable]
	public partial class FishInfo
	{
		private uint who;
		private int size;

		public FishInfo(uint who, int size)
		{
			this.who = who;
			this.size = size;
		}

		public uint Who		{ get { return who; } }
		public int Size		{ get { return size; } }

		public HumanData Human
		{
			get { return WorldData.FindHuman(who); }
		}
	}
}
