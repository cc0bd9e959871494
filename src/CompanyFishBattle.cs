/*
 * Holds each participant's fishing catch and finds an entry by matching person ids. A different
 * HumanData object for the same person still matches.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 釣り比べ：参加者ごとの釣果
/// </summary>
[System.Serializable]
public partial class CompanyFishBattle
{
	protected List<FishingCompetition.FishInfo> infos = new List<FishingCompetition.FishInfo>();

	/// <summary>
	/// 参加者の釣果（参加していなければ null）
	/// </summary>
	public FishingCompetition.FishInfo GetInfo(HumanData man)
	{
		if (null == man)
		{
			return null;
		}
		// Entries with no human are skipped; with no match the result is null.
		return infos.Find(f => null != f.Human && f.Human.ManId == man.ManId);
	}
}
