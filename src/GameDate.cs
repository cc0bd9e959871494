using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameDate
{
    public int AddDay(int a0) { throw new System.NotImplementedException(); }
    public static int DayToYear(short a0) { throw new System.NotImplementedException(); }
    public static int DiffDay(GameDate a0, GameDate a1) { throw new System.NotImplementedException(); }
    public static int InitialLifeDay { get; set; }
    public bool IsHoliday { get; set; }
    public static bool IsHolidayValue(int a0) { throw new System.NotImplementedException(); }
    public static int LimitDay { get; set; }
    public static GameDate.Hour String2Hour(string a0) { throw new System.NotImplementedException(); }
    public static GameDate.Koku String2Koku(string a0) { throw new System.NotImplementedException(); }
    public int Value { get; set; }
    public int ValueDay { get; set; }
    public GameDate.Hour ValueHour { get; set; }
    public GameDate.Koku ValueKoku { get; set; }
    public GameDate.Season ValueSeason4 { get; set; }
    public int ValueYear { get; set; }
    public string YearDayString { get; set; }
    public static int YearToDay(int a0) { throw new System.NotImplementedException(); }
    public GameDate(int a0) { throw new System.NotImplementedException(); }
    public GameDate(int a0, int a1, GameDate.Hour a2, GameDate.Koku a3) { throw new System.NotImplementedException(); }
    public GameDate() { }
    public bool IsBeforeStart { get; set; }
    public bool IsFishingCompetition { get; set; }
    public bool IsHarvestDay { get; set; }
    public bool IsMatchLotterySeason(GameDate.Season a0) { throw new System.NotImplementedException(); }
    public bool IsMidNight { get; set; }
    public bool IsMorning { get; set; }
    public bool IsNight { get; set; }
    public bool IsStarDay { get; set; }
    public bool IsWhiteNight { get; set; }
    public GameDate.Season ValueSeasonDay { get; set; }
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
    }
    public enum Koku
    {
        First,
        Fourth,
    }
}
