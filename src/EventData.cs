/*
 * Holds an event's area and its named actors, and answers questions about who lives in a home:
 * household members, today's birthday, and whether today's deceased belongs to this home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>イベントの場と登場人物</summary>
public partial class EventData
{
	private AreaName currentArea;
	private Dictionary<string, HumanData> actors;

	public EventData(AreaName area, Dictionary<string, HumanData> actors)
	{
		this.currentArea = area;
		// A null actor table becomes empty, so lookups return null and do not throw.
		this.actors = actors ?? new Dictionary<string, HumanData>();
	}

	public AreaName CurrentArea { get { return currentArea; } }

	public HumanData GetActorHuman(string name)
	{
		HumanData human;
		return actors.TryGetValue(name, out human) ? human : null;
	}

	/// <summary>その家に住む人</summary>
	public List<HumanData> ScanFamilyHome(AreaName area)
	{
		// Only living, visible, non-PvP-enemy people whose home is that area.
		return WorldData.Companys.ListHumans.FindAll(h => h.IsLiving && !h.IsHide && !h.IsEnemyPvP && h.TestHome(area));
	}

	public List<HumanData> GetHomeMember()
	{
		return ScanFamilyHome(currentArea);
	}

	public bool IsTodayBirthday(HumanData human)
	{
		return human != null && human.IsLiving && !human.IsFetus && human.IsBirthday;
	}

	/// <summary>今日の故人がこの家の人か</summary>
	public bool IsTodayFuneralFamily()
	{
		ManID dead = WorldData.SaveData.TodayDead;
		if (dead == null) {
			return false;
		}
		ProfileData prof = WorldData.FindProfile(dead.Who);
		if (prof == null) {
			return false;
		}
		// Matches the deceased's current family id against the FamilyId of each person living in
		// the event's home.
		uint family = prof.CurrentFamilyId;
		return GetHomeMember().FindIndex(h => h.FamilyId == family) >= 0;
	}
}
