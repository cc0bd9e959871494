using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class UnityUtility
{
    public static int ConvertServerDateDay(string a0) { throw new System.NotImplementedException(); }
    public static int ConvertServerDateHour(string a0) { throw new System.NotImplementedException(); }
    public static int ConvertServerDateMinute(string a0) { throw new System.NotImplementedException(); }
    public static int ConvertServerDateMonth(string a0) { throw new System.NotImplementedException(); }
    public static int ConvertServerDateYear(string a0) { throw new System.NotImplementedException(); }
    public static float DivisionFloat(int a0, float a1) { throw new System.NotImplementedException(); }
    public static int FloatToInt(float a0) { throw new System.NotImplementedException(); }
    public static int Lottery(int[] a0) { throw new System.NotImplementedException(); }
    public static Color MakeColor(int a0, int a1, int a2, int a3) { throw new System.NotImplementedException(); }
    public static float MultipleFloat(float a0, int a1) { throw new System.NotImplementedException(); }
    public static bool ParseBool(string a0) { throw new System.NotImplementedException(); }
    public static float ParseFloat(string a0) { throw new System.NotImplementedException(); }
    public static int ParseInt(string a0) { throw new System.NotImplementedException(); }
    public static int Random() { throw new System.NotImplementedException(); }
    public static int Range(float a0, float a1, float a2) { throw new System.NotImplementedException(); }
    public static int RangeRandom(int a0, int a1) { throw new System.NotImplementedException(); }
    public static string SetBreakLine(string a0, int a1, int a2) { throw new System.NotImplementedException(); }
    public static DateTime TestLimitDate(this DateTime a0, int a1, int a2 = 0, int a3 = 0) { throw new System.NotImplementedException(); }
}
