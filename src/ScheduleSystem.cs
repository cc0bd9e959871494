/*
 * Runs the day's scheduled events. Event rows come from a text resource, display data from a
 * language-specific JSON table, and each day the rows that match the date are picked out. Check is
 * called with the current date: it keeps at most one event pending for the player and resolves the
 * others at once through a handler named "silentEvent" plus the label, reached by SendMessage.
 * PrintDelayPanel offers the pending event. The chosen button either resolves it silently or warps
 * the player, and DelayEventPC later plays it as a scene once the player stands in its area. A
 * queue of named argument pairs carries succession data from a death to the handlers that apply
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScheduleSystem : MonoBehaviour
{
	/// <summary>
	/// Event display data keyed by the label's enum name. Each entry is a further string-to-object
	/// map with keys such as "prefab", "title", "spectator" and "cancel", read through
	/// getEventName. Null until initialLoad runs.
	/// </summary>
	private Dictionary<string, object> dicEvents;
	/// <summary>
	/// Every schedule row parsed from the "Schedule" text resource, rebuilt from scratch on each
	/// ResetSchedule.
	/// </summary>
	private List<ScheduleData> listEvents;
	/// <summary>
	/// The rows of listEvents whose IsToday matches the date. Rebuilt on reset and at the start of
	/// a day (hour 0, koku 0). Check iterates it without a null test, so ResetSchedule must have
	/// run first.
	/// </summary>
	private List<ScheduleData> listTodays;

	/// <summary>
	/// The single event held for the player. Check sets it, PrintDelayPanel offers it, and
	/// DelayEventPC or closeCancelEventClick consumes and clears it. It is compared by reference,
	/// so a fresh delayEventPC for the same row counts as a different event.
	/// </summary>
	private delayEventPC cacheEventPC;
	/// <summary>
	/// Man ids of everyone taking part in today's enabled events. TestReserve builds it lazily and
	/// CleanupCacheEventReserve drops it; null means not yet built.
	/// </summary>
	private List<uint> cacheEventReserve;
	/// <summary>
	/// Named argument pairs, appended by AddTalkEventArg and removed one at a time by
	/// pickupTalkEvent.
	/// </summary>
	private List<EventFromTalk> listTalkEventArg;
	// The pending event last offered to the player, and the panel that offers it.
	private delayEventPC offered;
	/// <summary>
	/// Null when openEventSelector found no root; PrintDelayPanel then skips the Destroy.
	/// </summary>
	private AbstractPanel offerPanel;

	/// <summary>
	/// The member names are used as text through ToString: as keys into dicEvents and to build the
	/// handler name "silentEvent" + name for SendMessage. Renaming a member breaks both lookups
	/// unless the data key and the handler method are renamed with it.
	/// </summary>
	public enum EventLabel
	{
		/// <summary>
		/// Unknown means "no event" as returned by TestEnable and TestReserve. Check skips it, and
		/// DelayEventPC never plays or dispatches it.
		/// </summary>
		Unknown = 0,
		evtTest,
		DailyAngel,
		MarriagePartA,
		MarriagePartB,
		Critical,
		Funeral,
		Born,
		BornPartB,
		Admission,
		School,
		Graduation,
		Coronation,
		NewYear,
		Assembly,
		AssemblyPartB,
		President,
		PresidentPartB,
		Contest,
		ContestPartB,
		StarDay,
		Festival1,
		Festival2,
		Festival3,
		Harvest,
		Summer,
		Winter,
		OpenDDCup,
		CloseDDCup,
		DragonDropCup1,
		DragonDropCup2,
		DragonSlayer,
		DragonBattle1,
		DragonBattle2,
		KnightNewYear,
		OpenKnight,
		CloseKnight,
		KnightCup1,
		KnightCup2,
		KnightYearEnd,
		OpenChoose,
		CloseChoose,
		ChooseCup1,
		ChooseCup2,
		StrikersNewYear,
		OpenStrikersLeague,
		CloseStrikersLeague,
		StrikersLeague1,
		StrikersLeague2,
		StrikersFestival,
		NextStriker,
		StrikersYearEnd,
		GunnerNewYear,
		GunnerYearEnd,
		GunnerElection,
		GunnerElectionPartB,
		FarmerNewYear,
		FarmerWheatCropBeg,
		FarmerWheatCropEnd,
		FarmerFruitCropBeg,
		FarmerFruitCropEnd,
		FarmerWheatPlantBeg,
		FarmerWheatPlantEnd,
		FarmerYearEnd,
		FarmerFestival,
		Dinner,
		Birthday,
		PlayFriend,
		ChildDate,
		ParentDate1,
		LoverDate,
		LoverDate01,
		LoverDate02,
		LoverDate03,
		LoverDate04,
		LoverDate05,
		LoverDate06,
		LoverDate07,
		LoverDate08,
		LoverDate09,
		LoverDate10,
		LoverDate11,
		LoverDate12,
		Drink,
		NewMikoMaster,
		NewMikoSlave,
		NewPriestMaster,
		NewPriestSlave,
		ContestPartC,
		FianceDate,
		AssemblyPartC,
		AssemblyPartD,
		ParentDate2,
		WeddingAniv,
		ArenaBegin,
		ArenaEnd
	}

	/// <summary>
	/// One candidate event for the player. It holds the label, the schedule row that supplies the
	/// area and the area test, and the EventCheck result that supplies participants, sort order and
	/// the ownership flags.
	/// </summary>
	private class delayEventPC
	{
		private EventLabel evtLabel;
		private ScheduleData scheduleData;
		private EventCheck evtCheck;

		public delayEventPC(EventLabel label, ScheduleData sd, EventCheck ec)
		{
			evtLabel = label;
			scheduleData = sd;
			evtCheck = ec;
		}

		public EventLabel Label { get { return evtLabel; } }
		public AreaName GetArea { get { return scheduleData.GetArea; } }
		public bool TestArea { get { return scheduleData.TestArea; } }
		public EventCheck EventCheck { get { return evtCheck; } }
	}

	/// <summary>
	/// A name plus two participants queued for a later handler. For succession, queueSuccession
	/// puts the outgoing holder first and the successor second.
	/// </summary>
	public class EventFromTalk
	{
		private string evtName;
		private AnimalData animal1;
		private AnimalData animal2;

		public EventFromTalk(string e, AnimalData a1, AnimalData a2)
		{
			evtName = e;
			animal1 = a1;
			animal2 = a2;
		}

		public bool IsMatch(string n)
		{
			// A null on either side gives false instead of throwing. string.Equals(string)
			// compares ordinally and is case-sensitive.
			return evtName != null && n != null && evtName.Equals(n);
		}

		public string EventName { get { return evtName; } }
		public AnimalData Animal1 { get { return animal1; } }
		public AnimalData Animal2 { get { return animal2; } }
	}

	public List<ScheduleData> ListEventsAll { get { return listEvents; } }

	/// <summary>
	/// Runs once when Unity starts the component: the world data is cleaned before the schedule and
	/// today's list are built.
	/// </summary>
	void Start ()
	{
		WorldData.InitialCleanupWorldData();

		ResetSchedule();
	}

	/// <summary>
	/// Can be called later to reload both resources and rebuild today's list from the saved date.
	/// The pending event, the reserve cache and the talk queue are left as they are.
	/// </summary>
	public void ResetSchedule()
	{
		initialLoad();
		createTodayList(WorldData.SaveData.Today);
	}

	private void initialLoad()
	{
		// Each non-empty line not starting with '#' is split on single spaces and kept only if it
		// has exactly seven fields. For example, a row with a double space yields an empty field
		// and eight parts, and is dropped without notice.
		string[] lines = ResourceLoad.Textlines("Schedule");
		listEvents = new List<ScheduleData>();

		foreach (string line in lines) {
			if (0 < line.Length && line[0] != '#') {
				string[] fields = line.Split(' ');
				if (fields != null && fields.Length == 7) {
					listEvents.Add(new ScheduleData(fields));
				}
			}
		}

		// The table name carries the language footer, so a language change needs a ResetSchedule
		// before new titles appear.
		dicEvents = ResourceLoad.Json("EventName" + LanguageSettings.ResourceFooter);
	}

	private void createTodayList(GameDate today)
	{
		// FindAll returns a new list, so later changes to listEvents do not reach listTodays until
		// this runs again.
		listTodays = listEvents.FindAll((ScheduleData es) => es.IsToday(today));
	}

	public bool IsSkipTimeEvent { get { return cacheEventPC != null ? true : false; } }

	/// <summary>
	/// Decides whether the pending event is shown to the player as a scene, and requires
	/// cacheEventPC to be set. During initial data creation the answer is never; the player's own
	/// events always are; while the player leads or chases a date the answer is never. Otherwise
	/// the event's "spectator" setting decides, and it counts as yes when absent.
	/// </summary>
	private bool testSpectator()
	{
		if (WorldData.IsMakingInitialData) {
			return false;
		}

		if (cacheEventPC.EventCheck.IsPlayersEvent) {
			return true;
		}

		HumanData protagonist = WorldData.PlayerData;
		if (protagonist != null) {
			if (protagonist.IsDateLeader || protagonist.IsDateChaser) {
				return false;
			}
		}

		return IsSpectator(cacheEventPC.Label);
	}

	/// <summary>
	/// Called repeatedly, doing one step per call. If the player is elsewhere and the game is not
	/// paused, the player is warped toward the event's area and the event stays pending. Once the
	/// player is there and no fade, guide, login bonus or mail screen is up, the event is built as
	/// a scene or resolved by its handler, and the pending slot is cleared. Returns true only when
	/// a scene was made.
	/// </summary>
	public bool DelayEventPC()
	{
		var spawned = false;
		if (cacheEventPC != null) {
			HumanData protagonist = WorldData.PlayerData;
			if (protagonist.NowArea.IsEqual(cacheEventPC.GetArea)) {
				// These screens hold the event back; cacheEventPC is kept, so a later call
				// retries.
				if (GameSystem.Instance.IsNowFade || WorldData.IsGuideView || WorldData.IsLoginBonus || WorldData.IsMail) {
					// no skip
				} else {
					var evt = cacheEventPC.Label;
					if (evt != EventLabel.Unknown) {
						// except stays true unless a scene is actually requested. A non-spectated
						// event, a missing AreaController or an exception while making the scene
						// all fall through to the silent handler, so the event's effects still
						// happen.
						var except = true;
						try {
							if (testSpectator()) {
								var ac = AreaController.Instance;
								if (ac != null) {
									except = false;
									ac.MakeEvent(GetPrefabName(cacheEventPC.Label), null, null);
									spawned = true;
								}
							}
						} catch {
							except = true;
						}
						if (except) {
							SendMessage("silentEvent" + evt.ToString());
						}
					}
					// Cleared for Unknown as well, so a pending Unknown entry is dropped without
					// any handler running.
					cacheEventPC = null;
				}
			} else {
				if (!GameSystem.Instance.IsPause) {
					protagonist.EventWarp(cacheEventPC.GetArea);
				}
			}
		}
		return spawned;
	}

	/// <summary>
	/// Forces TestReserve to rebuild its participant list on its next call. At the very start of a
	/// day (hour 0, koku 0), today's rows are rebuilt too.
	/// </summary>
	public void CleanupCacheEventReserve()
	{
		cacheEventReserve = null;

		GameDate today = WorldData.SaveData.Today;
		if (today.ValueHour == 0 && today.ValueKoku == 0) {
			createTodayList(today);
		}
	}

	/// <summary>
	/// Returns the first of today's rows with this label whose TestGayaTime passes, or null. The
	/// two marriage parts are returned only when WeddingSchedules has a wedding today, even if a
	/// row matches.
	/// </summary>
	public ScheduleData TestTodayEvent(EventLabel evt)
	{
		if (listTodays != null && listTodays.Count > 0) {
			if (evt == EventLabel.MarriagePartA || evt == EventLabel.MarriagePartB) {
				if (WorldData.WeddingSchedules.Today == null) {
					return null;
				}
			}
			return listTodays.Find((ScheduleData e) => e.GetLabel == evt && e.TestGayaTime());
		}
		return null;
	}

	/// <summary>
	/// Tells whether man is held for an event today. At midnight the cache is dropped and true is
	/// returned for anyone. During a fishing competition its entrants are held. Otherwise the
	/// answer comes from the participant cache.
	/// </summary>
	public bool TestReserve(HumanData man)
	{
		if (man != null && listTodays != null) {
			if (WorldData.SaveData.Today.IsMidNight) {
				CleanupCacheEventReserve();
				return true;
			}

			if (WorldData.SaveData.Today.IsFishingCompetition) {
				CompanyFishBattle compe = WorldData.Companys.FishCompe;
				if (compe != null && compe.GetInfo(man) != null) {
					return true;
				}
			}

			// Each of today's rows that reports a reserve label is checked against the saved year
			// and day. Humans of enabled checks, except DailyAngel, are added once each by ManId;
			// two events both listing id 7 add it once. An empty result is kept too, so the rows
			// are not rechecked until CleanupCacheEventReserve.
			if (cacheEventReserve == null) {
				cacheEventReserve = new List<uint>();
				foreach (var schedule in listTodays) {
					var reserve = schedule.TestReserve();
					if (reserve != EventLabel.Unknown) {
						int year = WorldData.SaveData.Today.ValueYear;
						int day = WorldData.SaveData.Today.ValueDay;
						var ec = EventCheck.CheckEnvironment(reserve, year, day);
						if (ec != null && ec.IsEnable && ec.What != EventLabel.DailyAngel) {
							var listHumans = ec.ListHumans;
							if (listHumans != null && listHumans.Count > 0) {
								foreach (HumanData hd in listHumans) {
									var done = cacheEventReserve.FindIndex((uint h) => h == hd.ManId);
									if (done < 0) {
										cacheEventReserve.Add(hd.ManId);
									}
								}
							}
						}
					}
				}
			}

			if (cacheEventReserve.Count > 0) {
				var res = cacheEventReserve.FindIndex((uint h) => h == man.ManId);
				if (res >= 0) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Called with the current date. The previous pending event is set aside as older. Each of
	/// today's rows whose TestEnable yields a label is checked against the environment: enabled
	/// ones become candidates, and disabled ones marked "cancel" post a cancel telop. At most one
	/// candidate stays pending, and the candidates left in the list are resolved through their
	/// silent handlers. Always returns false.
	/// </summary>
	public bool Check(GameDate today)
	{
		if (today.ValueHour == 0 && today.ValueKoku == 0) {
			createTodayList(today);
		}

		// older survives only if no new candidate takes its place; see the restore steps further
		// down.
		var older = cacheEventPC;
		cacheEventPC = null;

		List<delayEventPC> halfMadeSchedules = new List<delayEventPC>();
		foreach (ScheduleData sd in listTodays) {
			EventLabel evt = sd.TestEnable(today);
			if (evt == EventLabel.Unknown) {
				continue;
			}

			// Year and day come from the saved date, not from the today argument.
			int year = WorldData.SaveData.Today.ValueYear;
			int day = WorldData.SaveData.Today.ValueDay;
			EventCheck ec = EventCheck.CheckEnvironment(evt, year, day);

			if (ec.IsEnable) {
				halfMadeSchedules.Add(new delayEventPC(evt, sd, ec));
			} else if (IsEnableCancel(evt)) {
				string telop = string.Format(SystemTextExt.GetText(SystemText.TelopCancelEvent), GetTitle(evt));
				WorldData.TelopMessages.Append(telop);
			}
		}

		if (halfMadeSchedules != null && halfMadeSchedules.Count > 0) {
			// s2 - s1 sorts by descending SortCode, so index 0 holds the highest-ranked candidate;
			// codes 3 and 8 end up ordered 8, 3.
			halfMadeSchedules.Sort(delegate (delayEventPC x, delayEventPC y)
			{
				int s1 = x.EventCheck.SortCode(x.TestArea);
				int s2 = y.EventCheck.SortCode(y.TestArea);
				return s2 - s1;
			});
			// A held protagonist event is not displaced by a DailyAngel. The old event goes back
			// in front and the DailyAngel candidate moves into older, where the steps below keep
			// or resolve it. Trace: [DailyAngel, X] with older P becomes [P, X] with older =
			// DailyAngel.
			if (older != null && older.EventCheck.IsProtagonistPC && older.EventCheck.What != EventLabel.DailyAngel) {
				if (halfMadeSchedules[0].Label == EventLabel.DailyAngel) {
					halfMadeSchedules.Insert(0, older);
					older = halfMadeSchedules[1];
					halfMadeSchedules.RemoveAt(1);
				}
			}
			// While older is a protagonist event, no new candidate is taken and older is restored
			// below. Otherwise the top candidate becomes pending and leaves the list only when it
			// is kept. A candidate set back to null stays listed and is resolved silently.
			if (older != null && older.EventCheck.IsProtagonistPC) {
			} else {
				cacheEventPC = halfMadeSchedules[0];
				if (cacheEventPC.EventCheck.IsProtagonistPC) {
					halfMadeSchedules.RemoveAt(0);
				} else if (cacheEventPC.EventCheck.IsPlayersEvent) {
					// A new player-type event does not replace an earlier pending one of the same
					// kind.
					if (older != null && older.EventCheck.IsPlayersEvent) {
						cacheEventPC = null;
					} else {		// 栄えある犠牲者がいる『お誘い』のとき
						halfMadeSchedules.RemoveAt(0);
					}
				} else {
					// A candidate that is neither a protagonist nor a player event never displaces
					// an existing pending event.
					if (older != null) {
						cacheEventPC = null;
					} else if (cacheEventPC.TestArea) { //特定のエリア内か
						if (testSpectator()) {
							// スキップして、けど、カウントアップ
							halfMadeSchedules.RemoveAt(0);
						} else {
							// スキップしない
							cacheEventPC = null;
						}
					} else {
						//特定のエリア外なら誰にも見られずに終了してしまっているかも
						cacheEventPC = null;
					}
				}
			}

			// With no new pending event, older stays pending. Otherwise older, now displaced, is
			// resolved silently next.
			if (cacheEventPC == null) {
				if (older != null) {
					cacheEventPC = older;
					older = null;
				}
			}

			if (older != null) {
				SendMessage("silentEvent" + older.Label.ToString());
				older = null;
			}

			// Each candidate still listed is resolved now. When its area is valid, its living
			// non-player participants who are not already in an event are warped there first; then
			// its silent handler runs.
			if (halfMadeSchedules.Count > 0) {
				foreach (delayEventPC pc in halfMadeSchedules) {
					if (pc.EventCheck.Area.IsEnable()) {
						foreach (HumanData hd in pc.EventCheck.ListHumans) {
							if (hd.IsLiving && !hd.IsPlayer && !hd.IsEvent) {
								hd.EventWarp(pc.EventCheck.Area);
							}
						}
					}
					SendMessage("silentEvent" + pc.Label.ToString());
				}
			}
			halfMadeSchedules.Clear();
			halfMadeSchedules = null;
		} else if (older != null) {
			cacheEventPC = older;
			older = null;
		}

		if (cacheEventPC != null && cacheEventPC.Label == EventLabel.DailyAngel)	// 不幸にも 'お誘い' せずにそのまま進んでた
		{
			// A pending DailyAngel is never offered. It is built as a scene at once, after moving
			// a protagonist in a dungeon back to the home area. It is then cleared, whether the
			// build succeeds, finds no AreaController or throws.
			try {
				var ac = AreaController.Instance;
				if (ac != null) {
					HumanData protagonist = WorldData.PlayerData;
					if (protagonist.IsDungeon) {
						protagonist.ChangeCurrentArea(protagonist.HomeArea, true);
					}
					ac.MakeEvent(GetPrefabName(cacheEventPC.Label), null, null);
				}
			} catch {
			}
			cacheEventPC = null;
		}

		return false;
	}

	/// <summary>
	/// Called repeatedly to keep the offer panel in step with the pending event. A warp pause still
	/// open for an event that is no longer pending is torn down. A new pending event, with no guide
	/// view or warp in progress, gets a message panel and pauses the event warp. offered records
	/// it, so each pending event is offered once.
	/// </summary>
	public void PrintDelayPanel()
	{
		if (WorldData.IsWarpEvent && offered != cacheEventPC) {
			// The offer went unanswered and its event is resolved: it is taken down.
			if (offerPanel != null) {
				Destroy(offerPanel.gameObject);
			}
			WorldData.ClearEventWarp();
		}
		// offered == cacheEventPC also holds when both are null.
		if (WorldData.IsGuideView || WorldData.IsWarpEvent || offered == cacheEventPC) {
			return;
		}

		if (cacheEventPC != null)
		{
			AreaRoot root = AreaRoot.FindAreaRoot();
			if (root != null)
			{
				string msg;
				switch (cacheEventPC.Label)
				{
				// The Critical and Born messages take a name from the save data, so TomorrowDead
				// and TodayBorn must be set when those events are pending.
				case EventLabel.Critical:
					msg = string.Format(SystemTextExt.GetText(SystemText.CriticalEventStartFormat), WorldData.SaveData.TomorrowDead.Data.AutoNameLong);
					break;
				case EventLabel.Born:
				case EventLabel.BornPartB:
					msg = string.Format(SystemTextExt.GetText(SystemText.BornEventStartFormat), WorldData.SaveData.TodayBorn.Data.AutoNameLong);
					break;
				default:
					msg = string.Format(SystemTextExt.GetText(SystemText.EventStartFormat), GetTitle(cacheEventPC.Label));
					break;
				}
				WorldData.PauseEventWarp();
				offered = cacheEventPC;
				// Protagonist events get an angel panel given only closeReportButtonClick; other
				// events get a yes/no choice.
				if (cacheEventPC.EventCheck.IsProtagonistPC) {
					offerPanel = root.AddAngelPanel(msg, closeReportButtonClick, true);
				} else {
					offerPanel = openEventSelector(msg);
				}
				GameSystem.Instance.AudioManager.PlaySE("se_telop");
			}
		}
	}

	/// <summary>
	/// Appends the selection prompt and wires No to closeCancelEventClick and Yes to
	/// closeReportButtonClick by method name on this GameObject, so both names must stay as they
	/// are. Returns null when no root exists.
	/// </summary>
	private AbstractPanel openEventSelector(string msg)
	{
		var root = AbstractRoot.Find();
		if (root != null) {
			msg += SystemTextExt.GetText(SystemText.SelectEvent);
			return root.AddAlertPanel(AbstractRoot.AlertType.Normal, msg,
				new AlertPanel.ButtonParam[] {
					new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.No), gameObject, "closeCancelEventClick", true, AtlasImage.button_foot_green),
					new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Yes), gameObject, "closeReportButtonClick", true, AtlasImage.button_foot_green)
				}, null, true);
		}
		return null;
	}

	/// <summary>
	/// Declining unpauses the game, ends the warp pause, sends the participants (except the player
	/// and anyone already in an event) to the event area, and resolves the event silently. School
	/// goes to skipPcSchool instead.
	/// </summary>
	private void closeCancelEventClick()
	{
		GameSystem.Instance.AudioManager.PlaySE("se_warp");
		GameSystem.Instance.IsPause = false;
		WorldData.ClearEventWarp();

		if (cacheEventPC != null) {
			if (cacheEventPC.EventCheck.Area.IsEnable()) {
				foreach (HumanData hd in cacheEventPC.EventCheck.ListHumans) {
					if (hd.IsLiving && !hd.IsPlayer && !hd.IsEvent) {
						hd.EventWarp(cacheEventPC.EventCheck.Area);
					}
				}
			}

			if (cacheEventPC.Label == EventLabel.School) {
				SendMessage("skipPcSchool");
			} else {
				SendMessage("silentEvent" + cacheEventPC.Label.ToString());
			}
			cacheEventPC = null;
		}
	}

	/// <summary>
	/// Accepting unpauses the game and ends the warp pause, but leaves cacheEventPC set so
	/// DelayEventPC can play the event once the player arrives.
	/// </summary>
	private void closeReportButtonClick()
	{
		GameSystem.Instance.AudioManager.PlaySE("se_warp");
		GameSystem.Instance.IsPause = false;
		WorldData.ClearEventWarp();

		if (cacheEventPC != null) {
			// The player is warped to the event, or it plays at once where the player stands.
			GameSystem.Instance.SetEventWarpPlayer();
		}
	}

	/// <summary>
	/// A two-level lookup, dicEvents[label name][opt], such as ("Funeral", "title"). Returns null
	/// when the table is not loaded, the label has no entry, or the entry lacks opt.
	/// </summary>
	private string getEventName(EventLabel name, string opt)
	{
		if (dicEvents != null) {
			var evt = name.ToString();
			if (dicEvents.ContainsKey(evt)) {
				Dictionary<string, object> entries = (Dictionary<string, object>)dicEvents[evt];
				if (entries != null && entries.ContainsKey(opt)) {
					return (string)entries[opt];
				}
			}
		}
		return null;
	}

	public string GetPrefabName(EventLabel name)
	{
		return getEventName(name, "prefab");
	}

	/// <summary>
	/// An absent or empty title falls back to the generic event text.
	/// </summary>
	public string GetTitle(EventLabel name)
	{
		var title = getEventName(name, "title");
		if (string.IsNullOrEmpty(title)) {
			title = SystemTextExt.GetText(SystemText.Event);
		}
		return title;
	}

	/// <summary>
	/// An empty or missing "spectator" value counts as true, so an event is visible unless its data
	/// sets the flag otherwise.
	/// </summary>
	public bool IsSpectator(EventLabel name)
	{
		var spectator = getEventName(name, "spectator");
		return string.IsNullOrEmpty(spectator) || UnityUtility.ParseBool(spectator);
	}

	public bool IsEnableCancel(EventLabel name)
	{
		return UnityUtility.ParseBool(getEventName(name, "cancel"));
	}
	
	public string GetDayString(EventLabel name)
	{
		return getEventName(name, "day");
	}

	public string GetDescription(EventLabel name)
	{
		return getEventName(name, "description");
	}

	public string GetIcon(EventLabel name)
	{
		return getEventName(name, "icon");
	}
	
	/// <summary>
	/// Searches the full list, not only today's rows, and returns the area of the first row with
	/// the label; unknown when there is none or nothing is loaded.
	/// </summary>
	public AreaName FindArea(EventLabel name)
	{
		if (listEvents != null) {
			ScheduleData sd = listEvents.Find((ScheduleData s) => s.GetLabel == name);
			if (sd != null) {
				return sd.GetArea;
			}
		}
		return AreaName.unknown;
	}

	/// <summary>
	/// The handlers below are reached only through SendMessage("silentEvent" + label), so each
	/// dispatched label needs a method of exactly that name here. Each one applies an event's
	/// effect without a scene; an empty body means the event has no off-screen effect.
	/// </summary>
	private void silentEventUnknown()
	{
	}

	private void silentEventevtTest()
	{
	}

	private void silentEventDailyAngel()
	{
	}

	private void silentEventMarriagePartA()
	{
		// The wedding is applied in part A with area unknown, so part B has nothing left to do.
		var wedding = WorldData.WeddingSchedules.Today;
		if (wedding != null) {
			WorldData.MarriageHumans(wedding.Male, wedding.Female, AreaName.unknown);
		}
	}

	private void silentEventMarriagePartB()
	{
	}

	private void silentEventCritical()
	{
		// The dying person's succession is queued and then Kill is called. Afterwards, every
		// living, non-PvP-enemy resident of the same home area with a positive Happy has it set to
		// 0; zero or negative values are kept.
		if (WorldData.SaveData.TomorrowDead != null) {
			queueSuccession(WorldData.SaveData.TomorrowDead.Data);
			WorldData.SaveData.TomorrowDead.Data.Kill();

			// 人が死ぬと村が暗くなる
			AreaName home = WorldData.SaveData.TomorrowDead.Data.HomeArea;
			if (home.IsEnable()) {
				List<HumanData> listTarget = WorldData.Companys.ListHumans.FindAll((HumanData h) => h.IsLiving && !h.IsEnemyPvP && h.HomeArea.IsEqual(home));
				if (listTarget != null && listTarget.Count > 0) {
					foreach (HumanData hd in listTarget) {
						if (hd.Happy > 0) {
							hd.Happy = 0;
						}
					}
				}
			}
		}
	}

	private void silentEventFuneral()
	{
		// The dead-player ending starts only when the player's own death is being viewed and an
		// AreaController exists.
		if (WorldData.PlayerData.IsDeadViewPC) {
			var ac = AreaController.Instance;
			if (ac != null) {
				ac.PlayerDeadEnding();
			}
		}
	}

	private void silentEventBorn()
	{
		// Each of the recorded birth's babies for today is turned into a baby; nothing happens
		// when no birth is recorded.
		ManID born = WorldData.SaveData.TodayBorn;
		if (born != null && born.Data != null) {
			List<HumanData> babys = born.Data.GetTodayBabys(true);
			if (babys != null) {
				foreach (HumanData hd in babys) {
					hd.ChangeToBaby();
				}
			}
		}
	}

	private void silentEventAdmission()
	{
		WorldData.Companys.School.Admission(null);
		if (WorldData.SaveData.Today.IsBeforeStart) {
		}
	}

	/// <summary>
	/// Runs when the player declines School: the other students still gain school experience, but
	/// the player does not, unlike silentEventSchool.
	/// </summary>
	private void skipPcSchool()
	{
		foreach (HumanData hd in WorldData.Companys.School.AllStudents) {
			if (!hd.IsPlayer) {
				WorldData.Companys.School.GetExpSchool(hd);
			}
		}
	}

	private void silentEventSchool()
	{
		foreach (HumanData hd in WorldData.Companys.School.AllStudents) {
			WorldData.Companys.School.GetExpSchool(hd);
		}
	}

	private void silentEventGraduation()
	{
		var graduates = WorldData.Companys.School.Graduation(null);
		if (graduates != null && WorldData.SaveData.Today.IsBeforeStart) {
		}
	}

	private void silentEventCoronation()
	{
		HumanData king = WorldData.SaveData.KingData.Data;
		if (king != null) {
			WorldData.SaveData.KingData.CompleteCoronation();
		}
	}

	private void silentEventNewYear()
	{
	}

	/// <summary>
	/// The assembly parts chain forward: the first runs B, B runs C, C runs D. Resolving the first
	/// part finishes the whole assembly, while resolving a later part runs only that part and the
	/// ones after it.
	/// </summary>
	private void silentEventAssembly()
	{
		WorldData.SaveData.SelectPolicyAutoNPC();
		silentEventAssemblyPartB();
	}

	private void silentEventAssemblyPartB()
	{
		WorldData.SaveData.SetApprovalOrDisapprovalAutoNPC();
		silentEventAssemblyPartC();
	}

	private void silentEventAssemblyPartC()
	{
		// When the resolution falls to the king, the king picks the policy before the discussion
		// is finalised.
		ParliamentaryData.Resolution resolution = WorldData.SaveData.TestResolution();
		if (resolution == ParliamentaryData.Resolution.KingResolution) {
			HumanData king = WorldData.SaveData.KingData.Data;
			if (king != null) {
				WorldData.SaveData.KingSelectPolicy(king);
			}
		}
		WorldData.SaveData.FinalizeDiscussion();
		silentEventAssemblyPartD();
	}

	private void silentEventAssemblyPartD()
	{
	}

	private void silentEventPresident()
	{
		// Acts only on day 29. The leaders' event members and the king choose policies, then the
		// new president, if TestNewPresident names one, becomes leader.
		if (WorldData.SaveData.Today.ValueDay == 29) {
			List<HumanData> list = WorldData.Companys.Leaders.EventMembers;
			foreach (HumanData hd in list) {
				WorldData.SaveData.SelectPolicy(hd);
			}

			HumanData king = WorldData.SaveData.KingData.Data;
			if (king != null) {
				WorldData.SaveData.SelectPolicy(king);
			}

			HumanData president = WorldData.SaveData.TestNewPresident;
			if (president != null) {
				WorldData.Companys.Leaders.Leader = president;
			}
		}
	}

	private void silentEventPresidentPartB()
	{
	}

	/// <summary>
	/// Same forward chaining as the assembly: the male vote, then the female vote, then the
	/// congratulations.
	/// </summary>
	private void silentEventContest()
	{
		WorldData.SaveData.NpcEnaVoteMale();
		silentEventContestPartB();
	}

	private void silentEventContestPartB()
	{
		WorldData.SaveData.NpcEnaVoteFemale();
		silentEventContestPartC();
	}

	private void silentEventContestPartC()
	{
		WorldData.SaveData.EnaCongraturations();
	}

	private void silentEventStarDay()
	{
	}

	private void silentEventFestival1()
	{
	}

	private void silentEventFestival2()
	{
	}

	private void silentEventFestival3()
	{
	}

	private void silentEventHarvest()
	{
	}

	private void silentEventSummer()
	{
	}

	private void silentEventWinter()
	{
	}

	/// <summary>
	/// Opening a cup also runs its first match day. The second-part handlers close on a fixed day:
	/// 10 for this cup, 22 for the knight, choose and strikers events.
	/// </summary>
	private void silentEventOpenDDCup()
	{
		silentEventDragonDropCup1();
	}

	private void silentEventCloseDDCup()
	{
	}

	private void silentEventDragonDropCup1()
	{
		WorldData.Companys.Matches.UpdateMatch(EventLabel.DragonDropCup1, false);
	}

	private void silentEventDragonDropCup2()
	{
		if (WorldData.SaveData.Today.ValueDay == 10) {
			silentEventCloseDDCup();
		}
	}

	private void silentEventDragonSlayer()
	{
	}

	private void silentEventDragonBattle1()
	{
		WorldData.Companys.Matches.UpdateMatch(EventLabel.DragonBattle1, false);
	}

	private void silentEventDragonBattle2()
	{
	}

	private void silentEventKnightNewYear()
	{
	}

	private void silentEventOpenKnight()
	{
		silentEventKnightCup1();
	}

	private void silentEventCloseKnight()
	{
	}

	private void silentEventKnightCup1()
	{
		WorldData.Companys.Matches.UpdateMatch(EventLabel.KnightCup1, false);
	}

	private void silentEventKnightCup2()
	{
		// On day 22 the Chivalric tournament winner, if any, gets the MasterSword title before the
		// cup closes.
		if (WorldData.SaveData.Today.ValueDay == 22) {
			HumanData hd = WorldData.Companys.Knights.GetTournamentWinner(CompanyKnight.Category.Chivalric);
			if (hd != null) {
				hd.SetTitles(HumanData.Titles.MasterSword);
			}
			silentEventCloseKnight();
		}
	}

	private void silentEventKnightVictory()
	{
	}

	private void silentEventKnightYearEnd()
	{
	}

	private void silentEventOpenChoose()
	{
		silentEventChooseCup1();
	}

	private void silentEventCloseChoose()
	{
	}

	private void silentEventChooseCup1()
	{
		WorldData.Companys.Matches.UpdateMatch(EventLabel.ChooseCup1, false);
	}

	private void silentEventChooseCup2()
	{
		if (WorldData.SaveData.Today.ValueDay == 22) {
			WorldData.Companys.Knights.UpdateNextSwordMark();
			silentEventCloseChoose();
		}
	}

	private void silentEventStrikersNewYear()
	{
	}

	private void silentEventOpenStrikersLeague()
	{
		silentEventStrikersLeague1();
	}

	private void silentEventCloseStrikersLeague()
	{
	}

	private void silentEventStrikersLeague1()
	{
		WorldData.Companys.Matches.UpdateMatch(EventLabel.StrikersLeague1, false);
	}

	private void silentEventStrikersLeague2()
	{
		// On day 22, when no TodayWinner is set, the league winner gets the MasterAxe title and
		// the champion distribution, and the runner-up the second-place distribution. The league
		// closes on that day either way.
		if (WorldData.SaveData.Today.ValueDay == 22) {
			HumanData today = WorldData.Companys.Strikers.TodayWinner;
			if (today == null) {
				HumanData hd = WorldData.Companys.Strikers.LeagueWinner;
				if (hd != null) {
					hd.SetTitles(HumanData.Titles.MasterAxe);
					WorldData.Companys.Distribution(hd, MasterDistribution.CategoryIDs.StrikersLeagueChamp);
				}
				HumanData hd2 = WorldData.Companys.Strikers.LeagueSecond;
				if (hd2 != null) {
					WorldData.Companys.Distribution(hd2, MasterDistribution.CategoryIDs.StrikersLeagueSecond);
				}
			}
			silentEventCloseStrikersLeague();
		}
	}

	private void silentEventStrikersFestival()
	{
	}

	private void silentEventStrikersVictory()
	{
	}

	private void silentEventNextStriker()
	{
		// Takes the oldest queued NextStriker pair. Inherit receives the successor first and the
		// outgoing leader second, the reverse of the queued order.
		string ev = EventLabel.NextStriker.ToString();
		EventFromTalk ft = pickupTalkEvent(ev);
		if (ft != null) {
			AnimalData a1 = ft.Animal1;
			AnimalData a2 = ft.Animal2;
			if (a2 != null && a1 != null) {
				WorldData.Companys.Strikers.Inherit(a2.GetHuman, a1.GetHuman);
			}
		}
	}

	private void silentEventStrikersYearEnd()
	{
	}

	private void silentEventGunnerNewYear()
	{
		WorldData.Companys.Gunners.ChangeNextChief();
	}

	private void silentEventGunnerYearEnd()
	{
	}

	private void silentEventGunnerElection()
	{
		List<HumanData> list = WorldData.Companys.Gunners.VoteMember();
		if (list != null && list.Count > 0) {
			// Random.Range with ints excludes the upper bound, so the index is in 0..Count-1; with
			// 3 voters it is 0, 1 or 2.
			WorldData.Companys.Gunners.SetNextChief(list[UnityEngine.Random.Range(0, list.Count)]);
		}
	}

	private void silentEventGunnerElectionPartB()
	{
	}

	private void silentEventFarmerNewYear()
	{

	}

	private void silentEventFarmerWheatCropBeg()
	{

	}

	private void silentEventFarmerWheatCropEnd()
	{

	}

	private void silentEventFarmerFruitCropBeg()
	{

	}

	private void silentEventFarmerFruitCropEnd()
	{

	}

	private void silentEventFarmerStarDay()
	{

	}

	private void silentEventFarmerWheatPlantBeg()
	{
	}

	private void silentEventFarmerWheatPlantEnd()
	{

	}

	private void silentEventFarmerYearEnd()
	{

	}

	private void silentEventFarmerFestival()
	{
	}

	/// <summary>
	/// With the player at home, one of the household (or the player, living alone) says the day's
	/// dinner line, shown as a telop.
	/// </summary>
	private void silentEventDinner()
	{
		HumanData pc = WorldData.PlayerData;
		if (pc != null && pc.NowArea.IsEqual(pc.BedArea)) {
			EventData evt = new EventData(pc.BedArea, null);
			// The first non-player household member speaks; the player speaks only when nobody
			// else is found. A null line adds no telop.
			HumanData speaker = evt.GetHomeMember().Find((HumanData h) => !h.IsPlayer) ?? pc;
			string line = new DinnerMessage(evt).Convert(speaker, "$(Talk)$");
			if (line != null) {
				WorldData.TelopMessages.Append(speaker.AutoNameLong + ": " + line);
			}
		}
	}

	private void silentEventBirthday()
	{
	}

	private void silentEventPlayFriend()
	{
	}

	private void silentEventChildDate()
	{
	}

	private void silentEventParentDate1()
	{
	}

	private void silentEventParentDate2()
	{
	}

	private void silentEventLoverDate01()
	{
	}

	private void silentEventLoverDate02()
	{
	}

	private void silentEventLoverDate03()
	{
	}

	private void silentEventLoverDate04()
	{
	}

	private void silentEventLoverDate05()
	{
	}

	private void silentEventLoverDate06()
	{
	}

	private void silentEventLoverDate07()
	{
	}

	private void silentEventLoverDate08()
	{
	}

	private void silentEventLoverDate09()
	{
	}

	private void silentEventLoverDate10()
	{
	}

	private void silentEventLoverDate11()
	{
	}

	private void silentEventLoverDate12()
	{
	}

	private void silentEventDrink()
	{
	}

	/// <summary>
	/// Removes and returns the first queued entry with this name, so two deaths that queue the same
	/// name are consumed oldest first. Returns null when there is none.
	/// </summary>
	private EventFromTalk pickupTalkEvent(string eName)
	{
		if (listTalkEventArg != null) {
			var index = listTalkEventArg.FindIndex((EventFromTalk e) => e.IsMatch(eName));
			if (index >= 0) {
				var found = listTalkEventArg[index];
				listTalkEventArg.RemoveAt(index);
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The first queued argument set of this name, left in the queue.
	/// </summary>
	public EventFromTalk FindTalkEventArg(string eName)
	{
		return listTalkEventArg == null ? null : listTalkEventArg.Find((EventFromTalk e) => e.IsMatch(eName));
	}

	/// <summary>
	/// At the deathbed a temple or striker head hands the office on: the miko or priest slave
	/// becomes master and an unaffiliated resident of the same sex the new slave, the best-ranked
	/// striker the captain. The slave events come a koku before the master events.
	/// </summary>
	private void queueSuccession(HumanData man)
	{
		CompanyTemple temple = WorldData.Companys.Temples;
		// newcomer is the first People member who is adult, not the player, fit, and of the dead
		// person's sex. It may be null, and then the handler that receives it changes nothing.
		HumanData newcomer = RankManager.GroupMembers(HumanData.Group.People).Find((HumanData h) => h.IsAdult && !h.IsPlayer && RankManager.IsFit(h) && h.IsMale == man.IsMale);
		// A dying master hands over to the living slave. The slave entry (slave out, newcomer in)
		// is queued before the master entry (dead master out, slave in). Without a living slave
		// nothing is queued.
		if (man.ManId == temple.WhoMikoMaster || man.ManId == temple.WhoPriestMaster) {
			string role = man.ManId == temple.WhoMikoMaster ? "Miko" : "Priest";
			HumanData slave = role == "Miko" ? temple.GetMikoSlave : temple.GetPriestSlave;
			if (slave != null && slave.IsLiving) {
				AddTalkEventArg("New" + role + "Slave", slave, newcomer);
				AddTalkEventArg("New" + role + "Master", man, slave);
			}
		} else if (temple.IsMiko(man.ManId) || temple.IsPriest(man.ManId)) {
			AddTalkEventArg(temple.IsMiko(man.ManId) ? "NewMikoSlave" : "NewPriestSlave", man, newcomer);
		} else if (WorldData.Companys.Strikers.IsLeader(man)) {
			// A dying strikers leader is followed by whichever deputy ScanDeputy returns.
			AddTalkEventArg(EventLabel.NextStriker.ToString(), man, WorldData.Companys.Strikers.ScanDeputy(null));
		}
	}

	/// <summary>
	/// Creates the queue on first use and appends; entries stay until pickupTalkEvent removes them.
	/// </summary>
	public void AddTalkEventArg(string e, AnimalData a1, AnimalData a2)
	{
		if (listTalkEventArg == null) {
			listTalkEventArg = new List<EventFromTalk>();
		}
		if (listTalkEventArg != null) {
			listTalkEventArg.Add(new EventFromTalk(e, a1, a2));
		}
	}

	/// <summary>
	/// Takes the oldest entry for key and passes the successor first and the outgoing holder second
	/// to ChangeNextGeneration. A missing entry or a null participant leaves the temple unchanged.
	/// </summary>
	private void silentTempleInherit(string key)
	{
		EventFromTalk ft = pickupTalkEvent(key);
		if (ft != null) {
			AnimalData a1 = ft.Animal1;
			AnimalData a2 = ft.Animal2;
			if (a2 != null && a1 != null) {
				WorldData.Companys.Temples.ChangeNextGeneration(a2.GetHuman, a1.GetHuman);
			}
		}
	}

	private void silentEventNewMikoMaster()
	{
		silentTempleInherit("NewMikoMaster");
	}

	private void silentEventNewMikoSlave()
	{
		silentTempleInherit("NewMikoSlave");
	}

	private void silentEventNewPriestMaster()
	{
		silentTempleInherit("NewPriestMaster");
	}

	private void silentEventNewPriestSlave()
	{
		silentTempleInherit("NewPriestSlave");
	}
}
