using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class EventLabelExt
{
    public static bool IsNewYearEvent(this ScheduleSystem.EventLabel a0) { throw new System.NotImplementedException(); }
    public static bool IsYearEndEvent(this ScheduleSystem.EventLabel a0) { throw new System.NotImplementedException(); }
}
