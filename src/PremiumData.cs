using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class PremiumData
{
    public static void Buy(int a0) { throw new System.NotImplementedException(); }
    public static bool IsBuyPremium { get; set; }
    public static bool IsPremium { get; set; }
    public static DateTime LimitDate { get; set; }
    public static TimeSpan RemainTimeSpan { get; set; }
    public static int RemainTotalDays { get; set; }
}
