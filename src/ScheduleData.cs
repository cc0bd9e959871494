/*
 * Holds one schedule row as an array of words, each position named by CronIndex, and tests it
 * against the game date, the player's area and the current hour and koku. Every test passes one
 * word through IsMatch, which accepts a wildcard, comma lists, modulus rules and exact text. Area
 * words may be placeholders that resolve to a person's BedArea. Tests return either a boolean or
 * the row's EventLabel, with Unknown when the row does not fire.
 */
using System.Collections.Generic;

public class ScheduleData
{
	/// <summary>
	/// The array reference is kept as given; accessors index it by CronIndex, so it needs an entry
	/// at every index up to Display or they throw.
	/// </summary>
	public ScheduleData(string[] words)
	{
		schedule = words;
	}

	string[] schedule;

	public enum CronIndex
	{
		Year,

		Day,

		Hour,

		Koku,

		Area,

		Name,

		Display,

		Limit,
	}

	public enum Display
	{
		None,

		Personal,

		Public,

		School,

		Leaders,

		Gunner,

		Farm,

		Knight,

		Striker,

		Family,
	}

	public Display Category
	{
		get
		{
			return EnumUtility.Parse<Display>(this.schedule[(int)CronIndex.Display]);
		}
	}

	public AreaName GetArea
	{
		get
		{
			string area = this.schedule[(int)CronIndex.Area];
			if (!string.IsNullOrEmpty(area))
			{
				HumanData man = (null);
				// Placeholders resolve to the BedArea of the TomorrowDead entry, the TodayBorn
				// entry or the player; when that entry is null, the placeholder text itself goes
				// to EnumUtility.Parse.
				if (area.Equals("$KITOKUHOME$"))
				{
					if (WorldData.SaveData.TomorrowDead != null)
					{
						man = WorldData.SaveData.TomorrowDead.Data;
					}
				}
				else if (area.Equals("$BORNHOME$"))
				{
					if (WorldData.SaveData.TodayBorn != null)
					{
						man = WorldData.SaveData.TodayBorn.Data;
					}
				}
				else if (area.Equals("$PCHOME$"))
				{
					man = WorldData.PlayerData;
				}
				else if (area.Equals("*"))
				{
					// A bare * returns the player's current area directly, without BedArea.
					return (WorldData.PlayerData.NowArea);
				}
				if (man != null)
				{
					return (man.BedArea);
				}
				else
				{
					return EnumUtility.Parse<AreaName>(area);
				}
			}
			else
			{							
				return (AreaName.unknown);
			}
		}
	}

	public ScheduleSystem.EventLabel GetLabel
	{
		get
		{
			return EnumUtility.Parse<ScheduleSystem.EventLabel>(this.schedule[(int)CronIndex.Name]);
		}
	}

	public bool TestArea
	{
		get
		{
			return IsMatch(this.GetArea.ToString(), WorldData.PlayerData.NowArea.ToString());
		}
	}

	/// <summary>
	/// Rules are checked in order: * matches anything; a comma list matches if any piece matches;
	/// %d=m matches when value mod d is m, and %d!m when it is not; anything else must equal value
	/// exactly. For example %7=3 with value 10 gives 10 % 7 = 3, so true. Parse errors, a zero
	/// divisor, an empty fmt and any thrown exception all end in false.
	/// </summary>
	private bool IsMatch(string fmt, string value)
	{
		try
		{
			if (fmt.Equals("*"))
			{
				return (true);
			}

			string[] words = fmt.Split(',');
			// Split always returns at least one element, so a single rule skips the loop and is
			// handled below.
			if (words != null && 1 < words.Length)
			{
				foreach (string word in words)
				{
					if (IsMatch(word, value))
					{
						return (true);
					}
				}
				return (false);
			}
			else
			{
				if (fmt[0] == '%')
				{
					string[] match = fmt.Substring(1, fmt.Length - 1).Split('=');
					if (match.Length == 2)
					{
						int d = int.Parse(match[0]);
						if (d != 0)
						{
							int m = int.Parse(match[1]);
							int v = int.Parse(value);
							return ((v % d) == m);
						}
					}
					else
					{
						match = fmt.Substring(1, fmt.Length - 1).Split('!');
						if (match.Length == 2)
						{
							int d = int.Parse(match[0]);
							if (d != 0)
							{
								int m = int.Parse(match[1]);
								int v = int.Parse(value);
								return ((v % d) != m);
							}
						}
					}
				}
				else
				{
					return (fmt.Equals(value));
				}
			}
		}
		catch (System.Exception)
		{
		}
		return (false);
	}

	private bool IsMatch(CronIndex index, int value)
	{
		return (IsMatch(this.schedule[(int)index], value.ToString()));
	}

	private bool IsMatch(CronIndex index, string str)
	{
		return (IsMatch(this.schedule[(int)index], str));
	}

	public bool IsToday(GameDate today)
	{
		// The Day word is compared with ValueDay + 1, so a ValueDay of 0 matches a word of 1.
		if (IsMatch(CronIndex.Year, today.ValueYear)
		&&	IsMatch(CronIndex.Day, today.ValueDay + 1))
		{
			return (true);
		}
		return (false);
	}

	public bool TestGayaTime()
	{
		GameDate now = WorldData.SaveData.Today;

		// When the row's hour is now, this is true if any koku strictly before the current one
		// matches; otherwise it is true only when the next hour matches and the current koku is
		// Fourth.
		if (IsToday(now))
		{
			if (IsMatch(CronIndex.Hour, now.ValueHour.ToString()))
			{
				for (GameDate.Koku i = GameDate.Koku.First; i < now.ValueKoku; ++i)
				{
					if (IsMatch(CronIndex.Koku, i.ToString()))
					{
						return (true);
					}
				}
			}
			else
			{
				GameDate.Hour seekingHour = (GameDate.Hour)(WorldData.SaveData.Today.ValueHour + 1);
				if (IsMatch(CronIndex.Hour, seekingHour.ToString())
					&& now.ValueKoku == GameDate.Koku.Fourth)
				{
					return true;
				}
			}
		}
		return (false);
	}

	public ScheduleSystem.EventLabel TestEnable(GameDate today)
	{
		// Only hour and koku must match; Year and Day are not checked here.
		if (IsMatch(CronIndex.Hour, today.ValueHour.ToString()))
		{
			if (IsMatch(CronIndex.Koku, today.ValueKoku.ToString()))
			{
				return this.GetLabel;
			}
		}
		return ScheduleSystem.EventLabel.Unknown;
	}

	public ScheduleSystem.EventLabel TestReserve()
	{
		// Fires in the morning during the First koku when the current hour matches, or at any time
		// when the next hour matches; koku is not checked.
		if (WorldData.SaveData.Today.IsMorning && (int)WorldData.SaveData.Today.ValueKoku == (int)GameDate.Koku.First)
		{
			GameDate.Hour hour = WorldData.SaveData.Today.ValueHour;

			if (IsMatch(CronIndex.Hour, hour.ToString()))
			{
				return this.GetLabel;
			}
		}

		{
			GameDate.Hour hour = (GameDate.Hour)(WorldData.SaveData.Today.ValueHour + 1);
			if (IsMatch(CronIndex.Hour, hour.ToString()))
			{
				return this.GetLabel;
			}
		}
		return ScheduleSystem.EventLabel.Unknown;
	}

	public bool TestCalendarYear(int year)
	{
		if (IsMatch(CronIndex.Year, year))
		{
			return (true);
		}
		return (false);
	}

	public bool TestCalendarDay(int day)
	{
		// Uses the same +1 offset as IsToday.
		if (IsMatch(CronIndex.Day, day + 1))
		{
			return (true);
		}
		return (false);
	}

	public List<HumanData> TestEnvironment(int year, int day)
	{
		// Returns null when CheckEnvironment finds nothing.
		EventCheck check = EventCheck.CheckEnvironment(this.GetLabel, year, day);
		if (check != null)
		{
			return (check.ListHumans);
		}
		return (null);
	}

	public GameDate.Hour GetHour()
	{
		return GameDate.String2Hour(this.schedule[(int)CronIndex.Hour]);
	}

	public GameDate.Koku GetKoku()
	{
		return GameDate.String2Koku(this.schedule[(int)CronIndex.Koku]);
	}
}
