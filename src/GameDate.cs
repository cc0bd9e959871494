/*
 * Stores the kingdom calendar as one int count of koku. Year, day, hour and koku are recovered
 * from it with floor division, so values below zero still land in a proper day. Fixed day numbers
 * mark each year's festival days, and seasons follow from the day. Next advances one koku, while
 * AddDay and DiffDay work in whole days.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 王国暦. Value counts koku from year 0, day 0, Night, First: a year has LimitDay days, a day four
/// hours (Night, Morning, Afternoon, Evening) and an hour four koku.
/// </summary>
[Serializable]
public partial class GameDate
{
    public const int KokuPerHour = 4;
    public const int HourPerDay = 4;
    /// <summary>
    /// Four koku per hour and four hours per day make 16 koku per day.
    /// </summary>
    public const int KokuPerDay = KokuPerHour * HourPerDay;

    /// <summary> 一年の日数 </summary>
    public static int LimitDay { get { return 30; } }
    /// <summary> 生まれた時の寿命（日数） </summary>
    public static int InitialLifeDay { get { return YearToDay(80); } }
    /// <summary> 王国の始まる年 </summary>
    public const int StartYear = 1;

    const int dayHoliday = 29;        // 聖女の祝日（年末）
    const int dayHarvest = 7;         // 収穫の日
    const int dayStar = 19;           // 流星の日
    const int dayWhiteNight = 24;     // 雪の夜
    const int dayFishing = 5;         // 釣り大会（翌日の祭りに参加者を招く）

    int value;

    public GameDate() { }

    public GameDate(int value)
    {
        this.value = value;
    }

    public GameDate(int year, int day, GameDate.Hour hour, GameDate.Koku koku)
    {
        // Example: year 1, day 0, Morning, First gives ((1*30 + 0)*4 + 1)*4 + 0 = 484, which is
        // StartDate's value.
        this.value = ((year * LimitDay + day) * HourPerDay + (int)hour) * KokuPerHour + (int)koku;
    }

    /// <summary> 最初の日の朝 </summary>
    public static GameDate StartDate { get { return new GameDate(StartYear, 0, Hour.Morning, Koku.First); } }

    public int Value { get { return value; } set { this.value = value; } }

    /// <summary> 通算日 </summary>
    int totalDay { get { return floorDiv(value, KokuPerDay); } }

    public int ValueYear { get { return floorDiv(totalDay, LimitDay); } }
    /// <summary>
    /// This is the day within the year, 0 to 29. For 484 the total day is 30, so ValueYear is 1 and
    /// ValueDay is 0.
    /// </summary>
    public int ValueDay { get { return totalDay - ValueYear * LimitDay; } }
    /// <summary>
    /// The koku left in the day (0 to 15) are split into hour and koku. For 484 that leaves 4,
    /// giving Morning and First.
    /// </summary>
    public GameDate.Hour ValueHour { get { return (Hour)((value - totalDay * KokuPerDay) / KokuPerHour); } }
    public GameDate.Koku ValueKoku { get { return (Koku)((value - totalDay * KokuPerDay) % KokuPerHour); } }

    /// <summary> 四季 </summary>
    public GameDate.Season ValueSeason4 { get { return (Season)(ValueDay * 4 / LimitDay); } }

    /// <summary> その日だけの季節（雪の夜）、それ以外は四季 </summary>
    public GameDate.Season ValueSeasonDay { get { return IsWhiteNight ? Season.WhiteNight : ValueSeason4; } }

    /// <summary> 一刻進める </summary>
    public void Next()
    {
        ++value;
    }

    /// <summary> 日数を足した値（Value） </summary>
    public int AddDay(int day)
    {
        // Returns a raw Value and leaves this date unchanged; wrap it in a new GameDate to use it
        // as a date.
        return value + day * KokuPerDay;
    }

    /// <summary> from から to までの日数 </summary>
    public static int DiffDay(GameDate from, GameDate to)
    {
        // Counts whole days only, so the hour is ignored: Evening of day 3 to Night of day 4 gives
        // 1.
        return to.totalDay - from.totalDay;
    }

    public static int YearToDay(int year)
    {
        return year * LimitDay;
    }

    public static int DayToYear(short day)
    {
        return day / LimitDay;
    }

    public static bool IsHolidayValue(int day)
    {
        return day == dayHoliday;
    }

    public static GameDate.Hour String2Hour(string str)
    {
        return EnumUtility.Parse<Hour>(str);
    }

    public static GameDate.Koku String2Koku(string str)
    {
        return EnumUtility.Parse<Koku>(str);
    }

    public bool IsBeforeStart { get { return value < StartDate.value; } }
    public bool IsHoliday { get { return IsHolidayValue(ValueDay); } }
    public bool IsHarvestDay { get { return ValueDay == dayHarvest; } }
    public bool IsStarDay { get { return ValueDay == dayStar; } }
    public bool IsWhiteNight { get { return ValueDay == dayWhiteNight; } }
    public bool IsFishingCompetition { get { return ValueDay == dayFishing; } }
    /// <summary>
    /// True only at the first koku of each day, where Value is a multiple of 16.
    /// </summary>
    public bool IsMidNight { get { return ValueHour == Hour.Night && ValueKoku == Koku.First; } }
    public bool IsMorning { get { return ValueHour == Hour.Morning; } }
    public bool IsNight { get { return ValueHour == Hour.Night; } }

    /// <summary> 販売期間（季節）に合うか。None はいつでも </summary>
    public bool IsMatchLotterySeason(GameDate.Season season)
    {
        // Winter also matches on the snow night, because both the four-season value and the day's
        // own season are tried.
        return season == Season.None || season == ValueSeason4 || season == ValueSeasonDay;
    }

    public string YearDayString
    {
        // The day is shown one-based, so ValueDay 0 appears as day 1; the year is shown as stored.
        get { return string.Format(SystemTextExt.GetText(SystemText.YearFormat), ValueYear) + " " + string.Format(SystemTextExt.GetText(SystemText.DayFormat), ValueDay + 1); }
    }

    public override string ToString()
    {
        return string.Format("{0}/{1}/{2}/{3}", ValueYear, ValueDay + 1, ValueHour, ValueKoku);
    }

    static int floorDiv(int a, int b)
    {
        int q = a / b;
        // The truncated quotient steps down when the signs differ and there is a remainder. For
        // example, -1 / 16 gives 0, corrected to -1, so Value -1 is year -1, day 29, Evening,
        // Fourth.
        if ((a % b != 0) && ((a < 0) != (b < 0))) { --q; }
        return q;
    }

    public enum Hour
    {
        Night,
        Morning,
        Afternoon,
        Evening,
    }
    public enum Season
    {
        Spring,
        Summer,
        Autumn,
        Winter,
        None,
        WhiteNight,
    }
    public enum Koku
    {
        First,
        Second,
        Third,
        Fourth,
    }
}
