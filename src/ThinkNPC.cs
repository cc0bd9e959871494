/*
 * Moves non-player animals and humans forward in game time. BackgroundNPC and EscapeNPC each give
 * npcControl a budget for how many active animals may act in this call. npcControl then pulls
 * animals from WorldData.GetActiveAnimal, lets each take a step through UpdateActionNPC, and
 * resets its timer when the step succeeds. ExecuteNPC works on a different set: it gathers
 * inactive NPCs that have been idle and has ExecuteListNPC replay their missed steps. While time
 * is being skipped, npcControl first moves every movable NPC straight to its goal or to a nearby
 * area, and nothing here runs while GameSystem reports a save in progress.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NPCの行動パターンを格納するクラス.
/// </summary>
public static class ThinkNPC
{
	public static void BackgroundNPC()
	{
		if (GameSystem.Instance.IsNowSaving)
		{
			return;
		}
		// Skipping raises the budget from 1 to 20 animals per call, so the world keeps pace while
		// time is fast-forwarded.
		if (WorldData.IsSkipping)
		{
			npcControl(20);
		}
		else
		{
			npcControl(1);
		}
	}

	/// <summary>
	/// This budget is kept between EscapeNPC calls, so it moves by at most one per call toward the
	/// target for the current frame count; starting at 6, three calls with a frame count under 10
	/// give 5, 4, then 3.
	/// </summary>
	static int oldMultiCount = 6;
	public static void EscapeNPC()
	{
		int frameCount = WorldData.FrameCount;
		int multiCount = oldMultiCount;
		if (frameCount < 10)
		{
			if (multiCount > 1)
			{
				multiCount--;
			}
		}
		else if (frameCount < 20)
		{
			if (multiCount > 2)
			{
				multiCount--;
			}
		}
		else if (frameCount < 30)
		{
			if (multiCount > 4)
			{
				multiCount--;
			}
			else if (multiCount < 4)
			{
				multiCount++;
			}
		}
		else
		{
			if (multiCount < 6)
			{
				multiCount += 1;
			}
		}
		oldMultiCount = multiCount;
		npcControl(multiCount);
	}

	static bool npcControl(int leftCount)
	{
		if (GameSystem.Instance.IsNowSaving)
		{
			return false;
		}
		// While skipping, each movable NPC is moved directly instead of walking: to its goal if it
		// is elsewhere. A human already at its goal goes to a random adjoining non-dungeon area,
		// unless it is night and the human is home. A non-human already at its goal stays where it
		// is.
		if (WorldData.IsSkipping)
		{
			List<AnimalData> list = WorldData.ListAnimals;
			System.Predicate<AnimalData> isMovable =
				delegate (AnimalData a)
				{
					return !a.IsPlayer && a.IsLiving && !a.IsEvent && a.IsActive;
				};
			List<AnimalData> movables = list.FindAll(isMovable);
			if (movables != null && movables.Count > 0)
			{
				foreach (AnimalData animal in movables)
				{
					if (animal.IsHuman)
					{
						if (animal.GetHuman.IsBaby || animal.GetHuman.IsFetus)
						{
							continue;
						}
					}
					if (animal.GoalArea.IsUnknown())
					{
						continue;
					}
					AreaName area = AreaName.unknown;
					if (animal.NowArea.IsEqual(animal.GoalArea))
					{
						HumanData person = animal.GetHuman;
						if (person != null)
						{
							if (WorldData.SaveData.Today.IsNight && person.IsArrivedHome)
							{
								//移動しない
							}
							else
							{
								AreaName[] adjoinAreas = LinkAreaData.GetAdjoin(animal.NowArea);
								List<AreaName> openAreas = new List<AreaName>();
								foreach (AreaName name in adjoinAreas)
								{
									if (AreaData.IsDungeon(name))
									{
										continue;
									}
									openAreas.Add(name);
								}
								if (openAreas.Count > 0)
								{
									area = openAreas[UnityUtility.RangeRandom(0, openAreas.Count)];
								}
							}
						}
					}
					else
					{
						area = animal.GoalArea;
					}

					if (area != AreaName.unknown)
					{
						// The view and any pending draw are cleared first, so the animal is not
						// left drawn or queued for drawing in the area it leaves.
						if (animal.IsView)
						{
							WorldData.EraseAnimalView(animal);
						}
						if (WorldData.IsDelayDrawing(animal))
						{
							WorldData.CancelWaitDraw(animal);
						}
						animal.ChangeCurrentArea(area, true);
					}
				}
			}
		}
		GameDate date = WorldData.SaveData.Today;
		int activeCount = WorldData.CountActiveAnimals();
		if (activeCount > 30)
		{
			activeCount = 30;
		}
		// At most 30 animals are examined per call, and a null from GetActiveAnimal ends the loop
		// early. Animals skipped by continue use up an iteration but not leftCount.
		while (activeCount-- > 0)
		{
			AnimalData mob = WorldData.GetActiveAnimal();
			if (mob != null)
			{
				bool wasInPlayerArea = mob.NowArea == WorldData.PlayerData.NowArea;
				bool stopped;
				if (mob.NowArea == WorldData.PlayerData.NowArea)
				{
					stopped = false;
					if (WorldData.IsSkipping)
					{
						stopped = true;
					}
					else
					{
						List<AnimalData> waitingViews = WorldData.ListDelayViewMember;
						// An animal still waiting to be drawn in the player's area acts only if it
						// has an enabled goal elsewhere and has been stopped for at least 2 units
						// of StoppedTime; otherwise it is passed over.
						if (waitingViews != null && waitingViews.Count > 0 && waitingViews.FindIndex(d => d.AnimalId == mob.AnimalId) >= 0)
						{
							if (mob.GoalArea.IsEnable() && !mob.NowArea.IsEqual(mob.GoalArea) && mob.StoppedTime(WorldData.SaveData.Today) >= 2)
							{
								stopped = true;
							}
							else
							{
								continue;
							}
						}
					}
				}
				else
				{
					stopped = true;
				}
				if (WorldData.IsSkipping && mob.IsPlayer)
				{
					continue;
				}
				// After a successful step, a non-player that walked out of the player's area has
				// its view erased.
				if (mob.UpdateActionNPC(stopped))
				{
					mob.UpdateTimer(date);
					if (wasInPlayerArea)
					{
						if (!mob.IsPlayer)
						{
							if (mob.NowArea != WorldData.PlayerData.NowArea)
							{
								WorldData.EraseAnimalView(mob);
							}
						}
					}
				}
				// Returns true once the budget is spent, or false if the active animals ran out
				// first.
				if (--leftCount <= 0)
				{
					return true;
				}
			}
			else
			{
				break;
			}
		}
		return false;
	}

	public static void ExecuteListNPC(List<AnimalData> list, int maxKoku)
	{
		if (list != null && list.Count > 0)
		{
			GameDate date = WorldData.SaveData.Today;
			foreach (AnimalData npc in list)
			{
				bool updated = false;
				if (maxKoku > 0)
				{
					// Replays missed steps. With maxKoku 8 and a StoppedTime of 12,
					// UpdateActionNPC runs 8 times; a StoppedTime of 0 runs it not at all. The
					// timer is reset once afterward if any step succeeded.
					int koku = npc.StoppedTime(date);
					if (koku > maxKoku)
					{
						koku = maxKoku;
					}
					while (koku-- > 0)
					{
						if (npc.UpdateActionNPC(false))
						{
							updated = true;
						}
					}
				}
				else
				{
					if (npc.UpdateActionNPC(false))
					{
						updated = true;
					}
				}
				if (updated)
				{
					npc.UpdateTimer(date);
				}
			}
		}
	}

	public static void ExecuteNPC()
	{
		GameDate date = WorldData.SaveData.Today;
		List<AnimalData> list = new List<AnimalData>();
		foreach (AnimalData mob in WorldData.ListAnimals)
		{
			if (mob.IsPlayer)
				continue;
			if (mob.IsActive)
				continue;
			if (!mob.IsLiving || mob.IsHide || mob.IsMonster)
				continue;
			// Only NPCs idle for at least one unit are caught up, except while skipping. Then
			// every otherwise eligible non-baby takes a single step.
			if (WorldData.IsSkipping || mob.StoppedTime(date) >= 1)
			{
				HumanData human = mob.GetHuman;
				if (human != null)
				{
					if (human.IsBaby)
					{
						continue;
					}
				}
				list.Add(mob);
			}
		}
		if (!WorldData.IsSkipping)
		{
			ExecuteListNPC(list, 8);
		}
		else
		{
			ExecuteListNPC(list, 0);
		}
		list = null;
	}

	/// <summary>
	/// 住人の仕事（一時間に一度）：店のある場所では買い物と売却、採る場所では採集や釣り
	/// </summary>
	public static void WorkNPC()
	{
		if (WorldData.SaveData.Today.ValueKoku != GameDate.Koku.First)
		{
			return;
		}
		foreach (HumanData man in WorldData.Companys.ListHumans)
		{
			if (!man.IsPlayer && man.IsLiving && !man.IsHide && !man.IsBaby)
			{
				if (!ShopData.ShoppingNPC(man))
				{
					ZoneData.Gather(man);
				}
			}
		}
	}
}
