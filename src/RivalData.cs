/*
 * Keeps the IDs of the player's rivals. InitialyzeRivals rebuilds the list from living, visible,
 * non-PvP rival characters who are at the player's life stage. Save5792 and Load5792 pass the list
 * through RankManager.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// プレイヤーのライバル：同じ年頃のライバル気質の人
/// </summary>
[System.Serializable]
public partial class RivalData
{
	private List<uint> rivals;

	public RivalData()
	{
		rivals	= new List<uint>();
	}

	protected RivalData(bool load)
	{
		rivals	= RankManager.ReadIds();
	}

	/// <summary>
	/// ライバルを選び直す
	/// </summary>
	public void InitialyzeRivals()
	{
		rivals = new List<uint>();
		HumanData pc = WorldData.PlayerData;
		if (null == pc)
		{
			return;
		}
		foreach (HumanData man in WorldData.Companys.ListHumans)
		{
			if (man.IsLiving && !man.IsHide && !man.IsEnemyPvP && !man.IsPlayer && man.IsRivalCharacter
				&& man.IsChild == pc.IsChild && man.IsAdult == pc.IsAdult)
			{
				rivals.Add(man.ManId);
			}
		}
	}

	public void Save5792()
	{
		RankManager.WriteIds(rivals);
	}

	public static RivalData Load5792()
	{
		return new RivalData(true);
	}
}
