/*
 * Sorts event labels by the name of their enum value, so renaming a value changes which group it
 * falls in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class EventLabelExt
{
    /// <summary> 新年の行事（NewYear, KnightNewYear, ...） </summary>
    public static bool IsNewYearEvent(this ScheduleSystem.EventLabel label)
    {
        return label.ToString().EndsWith("NewYear");
    }

    /// <summary> 年末の行事（KnightYearEnd, ...） </summary>
    public static bool IsYearEndEvent(this ScheduleSystem.EventLabel label)
    {
        return label.ToString().EndsWith("YearEnd");
    }
}
