/*
 * Advances the year's competitions once per day for each schedule label, remembering the date each
 * label last ran so that repeated calls on the same date do nothing. UpdateMatch sends a label to
 * the knight or selection tournament, the strikers league or the DD cup, all held by
 * WorldData.Companys. The static Fight and Bout methods decide and record the single bouts those
 * events use. The nested Tournament runs a knockout of up to 16 entrants with byes for the top
 * seeds. It keeps ids and looks people up through WorldData on each access.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 試合の進行：行事ラベルごとに各組織の試合を一日一回進める
/// </summary>
[System.Serializable]
public partial class MatchData
{
	/// <summary>
	/// Static, so one flag is shared by every MatchData instance. It is not serialized; new data
	/// and every played label set it true, and loading sets it false.
	/// </summary>
	[NonSerialized]
	private static bool changed;

	// ラベル → 最後に試合を進めた日（通算日）
	private Dictionary<int, int> lastPlayed;

	public MatchData()
	{
		changed = true;
		lastPlayed = new Dictionary<int, int>();
	}

	/// <summary>
	/// Reads a count followed by that many key/value pairs, matching the order Save5792 writes
	/// them.
	/// </summary>
	protected MatchData(bool load)
	{
		lastPlayed = new Dictionary<int, int>();
		int n = SaveManager.ReadInt();
		for (int i = 0; i < n; i++)
		{
			int key = SaveManager.ReadInt();
			lastPlayed[key] = SaveManager.ReadInt();
		}
		changed = false;
	}

	public static bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// 試合を進める。winPC ならプレイヤーの対戦はプレイヤーの勝ち
	/// </summary>
	public void UpdateMatch(ScheduleSystem.EventLabel label, bool winPC)
	{
		GameDate today = WorldData.SaveData.Today;
		int key = (int)label;
		// Folds year and day into one number, e.g. year 2, day 15 gives 2 * LimitDay + 15; it
		// differs for each date as long as ValueDay stays below LimitDay.
		int totalDay = today.ValueYear * GameDate.LimitDay + today.ValueDay;
		int last;
		// A second call for the same label on the same date returns here, so each label plays at
		// most once a day; each label is tracked on its own.
		if (lastPlayed.TryGetValue(key, out last) && last == totalDay)
		{
			return;
		}
		// The date is recorded before the switch, so labels with no matching case are still marked
		// as played for today.
		lastPlayed[key] = totalDay;
		changed = true;

		int day = today.ValueDay;
		CompanyData com = WorldData.Companys;
		switch (label)
		{
		case ScheduleSystem.EventLabel.OpenKnight:
		case ScheduleSystem.EventLabel.KnightCup1:
		case ScheduleSystem.EventLabel.KnightCup2:
		case ScheduleSystem.EventLabel.CloseKnight:
		case ScheduleSystem.EventLabel.OpenChoose:
		case ScheduleSystem.EventLabel.ChooseCup1:
		case ScheduleSystem.EventLabel.ChooseCup2:
		case ScheduleSystem.EventLabel.CloseChoose:
			// 選抜戦のラベルは騎士大会のラベルの後に並ぶ
			com.Knights.PlayRound(label < ScheduleSystem.EventLabel.OpenChoose ? CompanyKnight.Category.Chivalric : CompanyKnight.Category.Choose, day, winPC);
			break;

		case ScheduleSystem.EventLabel.OpenStrikersLeague:
		case ScheduleSystem.EventLabel.StrikersLeague1:
		case ScheduleSystem.EventLabel.StrikersLeague2:
			com.Strikers.PlayLeague(day, winPC);
			break;

		case ScheduleSystem.EventLabel.OpenDDCup:
		case ScheduleSystem.EventLabel.DragonDropCup1:
		case ScheduleSystem.EventLabel.DragonDropCup2:
		case ScheduleSystem.EventLabel.CloseDDCup:
			com.DDCup.PlayRound(day, winPC);
			break;

		case ScheduleSystem.EventLabel.DragonBattle1:
		case ScheduleSystem.EventLabel.DragonBattle2:
			com.DDCup.FightDragon();
			break;

		default:
			break;
		}
	}

	public void Save5792()
	{
		SaveManager.Write(lastPlayed.Count);
		foreach (KeyValuePair<int, int> kv in lastPlayed)
		{
			SaveManager.Write(kv.Key);
			SaveManager.Write(kv.Value);
		}
	}

	public static MatchData Load5792()
	{
		return new MatchData(true);
	}

	/// <summary>
	/// 一対一の勝敗：winPC ならプレイヤーの勝ち、それ以外は能力の合計が高い方（同じなら先の方）
	/// </summary>
	public static HumanData Fight(HumanData a, HumanData b, bool winPC)
	{
		// With winPC the player wins whenever present, and a is checked first. Otherwise the
		// higher sum of current strength, agility and spirit wins, and a tie goes to a, e.g. 20
		// against 20 returns a.
		if (winPC)
		{
			if (a.IsPlayer) { return a; }
			if (b.IsPlayer) { return b; }
		}
		int pa = a.StrengthNow + a.AgilityNow + a.SpiritNow;
		int pb = b.StrengthNow + b.AgilityNow + b.SpiritNow;
		return pb > pa ? b : a;
	}

	/// <summary>
	/// 一対一を戦い、勝ち負けを記録して勝者を返す
	/// </summary>
	internal static HumanData Bout(HumanData a, HumanData b, bool winPC)
	{
		// Every call gives exactly one side a win and the other side a loss.
		HumanData win = Fight(a, b, winPC);
		win.IncWin();
		(win == a ? b : a).IncLose();
		return win;
	}

	/// <summary>
	/// 勝ち抜き戦（最大 16 人、空き枠は上位シードが一回戦免除）
	/// </summary>
	[System.Serializable]
	public partial class Tournament
	{
		/// <summary>
		/// Entries beyond 16 in the list given to Start are dropped.
		/// </summary>
		public const int MaxEntry = 16;

		/// <summary>
		/// Stays -1 until Start; IsStarted compares it with the current year.
		/// </summary>
		private int			year;
		private List<uint>	entries;
		private List<uint>	alive;
		/// <summary>
		/// Number of top seeds who skip the first round; they sit at the front of both entries and
		/// alive.
		/// </summary>
		private int			seeds;
		private List<int>	days;
		private List<List<uint>> fighters;
		/// <summary>
		/// An id of 0 means nobody, and IsFinished tests winner against 0.
		/// </summary>
		private uint		winner;
		private uint		second;

		public Tournament()
		{
			year		= -1;
			entries		= new List<uint>();
			alive		= new List<uint>();
			days		= new List<int>();
			fighters	= new List<List<uint>>();
		}

		public int Year			{ get { return year; } }
		public bool IsStarted	{ get { return year == WorldData.SaveData.Today.ValueYear; } }
		public bool IsFinished	{ get { return 0 != winner; } }

		public HumanData Winner	{ get { return WorldData.FindHuman(winner); } }
		public HumanData Second	{ get { return WorldData.FindHuman(second); } }

		public List<HumanData> Entries	{ get { return RankManager.ToHumans(entries); } }

		public bool IsEntry(HumanData man)
		{
			return null != man && entries.Contains(man.ManId);
		}

		/// <summary>出場者を決める（並びがシード順）</summary>
		public void Start(List<HumanData> list)
		{
			year	= WorldData.SaveData.Today.ValueYear;
			entries	= new List<uint>();
			days	= new List<int>();
			fighters = new List<List<uint>>();
			winner	= 0;
			second	= 0;
			foreach (HumanData man in list)
			{
				if (entries.Count >= MaxEntry)
				{
					break;
				}
				entries.Add(man.ManId);
				man.MatchEntry();
			}
			int size = 1;
			while (size < entries.Count)
			{
				size *= 2;
			}
			// Byes fill the bracket up to the next power of two: 5 entries give size 8 and 3
			// seeds, and 16 entries give 0. A single entrant gets 0 seeds and wins at once below.
			// An empty list leaves seeds 0, alive empty and no winner.
			seeds = entries.Count > 1 ? size - entries.Count : 0;
			for (int i = 0; i < seeds; i++)
			{
				WorldData.FindHuman(entries[i]).SkipEntryForSeed();
			}
			alive = new List<uint>(entries);
			if (1 == entries.Count)
			{
				winner = entries[0];
			}
		}

		/// <summary>次の回戦の出場者</summary>
		private List<uint> nextRound
		{
			get
			{
				if (IsFinished)
				{
					return null;
				}
				// Before the first round only the unseeded part of alive plays, and after it all
				// of alive plays. With 5 entries, the first round is entries 3 and 4.
				return 0 == days.Count ? alive.GetRange(seeds, alive.Count - seeds) : new List<uint>(alive);
			}
		}

		/// <summary>一回戦を行う</summary>
		public void Play(int day, bool winPC)
		{
			List<uint> part = nextRound;
			if (null == part || 0 == part.Count)
			{
				return;
			}
			// In the first round the seeds are placed ahead of the winners. With 5 entries, round
			// two pairs seeds 0 and 1, then seed 2 with the first-round winner.
			List<uint> next = 0 == days.Count ? alive.GetRange(0, seeds) : new List<uint>();
			uint lastLoser = 0;
			for (int i = 0; i < part.Count; i += 2)
			{
				HumanData a = WorldData.FindLifeHuman(part[i]);
				// With an odd count the last id has no opponent and advances without playing. An
				// id that FindLifeHuman returns null for drops out and its opponent advances; if
				// both are null, neither advances.
				HumanData b = i + 1 < part.Count ? WorldData.FindLifeHuman(part[i + 1]) : null;
				if (null != a && null != b)
				{
					HumanData win = Bout(a, b, winPC);
					next.Add(win.ManId);
					lastLoser = (win == a ? b : a).ManId;
				}
				else if (null != a)
				{
					next.Add(a.ManId);
				}
				else if (null != b)
				{
					next.Add(b.ManId);
				}
			}
			days.Add(day);
			fighters.Add(part);
			alive = next;
			// second is the loser of the last bout in this round, so it stays 0 when the final
			// survivor advanced without a bout.
			if (alive.Count == 1)
			{
				winner = alive[0];
				second = lastLoser;
			}
			else if (alive.Count == 0)
			{
				// With nobody left the tournament never gets a winner, and later Play calls return
				// early on the empty round.
				winner = 0;
			}
		}

		/// <summary>その日の出場者（まだの日なら次の回戦）</summary>
		public List<HumanData> GetFighters(int day)
		{
			if (!IsStarted)
			{
				return null;
			}
			// For a day already played, returns the ids who fought that day. A later day previews
			// the next round. An earlier unplayed day, or any call before Start this year, gives
			// null.
			int idx = days.LastIndexOf(day);
			if (idx >= 0)
			{
				return RankManager.ToHumans(fighters[idx]);
			}
			if (0 == days.Count || day > days[days.Count - 1])
			{
				List<uint> part = nextRound;
				if (null != part)
				{
					return RankManager.ToHumans(part);
				}
			}
			return null;
		}

		/// <summary>
		/// Removes the person only from alive; entries, seeds and the recorded rounds stay
		/// unchanged.
		/// </summary>
		public void Kill(HumanData man)
		{
			if (null != man)
			{
				alive.Remove(man.ManId);
			}
		}

		/// <summary>
		/// Writes year, entries, alive and seeds, then each day with its fighters, then winner and
		/// second; Load5792 reads them back in the same order.
		/// </summary>
		public void Save5792()
		{
			SaveManager.Write(year);
			RankManager.WriteIds(entries);
			RankManager.WriteIds(alive);
			SaveManager.Write(seeds);
			SaveManager.Write(days.Count);
			for (int i = 0; i < days.Count; i++)
			{
				SaveManager.Write(days[i]);
				RankManager.WriteIds(fighters[i]);
			}
			SaveManager.Write(winner);
			SaveManager.Write(second);
		}

		public static Tournament Load5792()
		{
			Tournament t = new Tournament();
			t.year		= SaveManager.ReadInt();
			t.entries	= RankManager.ReadIds();
			t.alive		= RankManager.ReadIds();
			t.seeds		= SaveManager.ReadInt();
			int n = SaveManager.ReadInt();
			for (int i = 0; i < n; i++)
			{
				t.days.Add(SaveManager.ReadInt());
				t.fighters.Add(RankManager.ReadIds());
			}
			t.winner	= SaveManager.ReadUInt();
			t.second	= SaveManager.ReadUInt();
			return t;
		}
	}

	public enum Group
	{
		KnightT,
		ChooseT,
		StrikerL,
		DDCup,
		VsDragon,
		Mofu,
		Monster,
		Pvp,
	}
}
