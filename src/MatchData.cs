using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MatchData
{
    public static bool IsChanged { get; set; }
    public static MatchData Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public void UpdateMatch(ScheduleSystem.EventLabel a0, bool a1) { throw new System.NotImplementedException(); }
    public enum Group
    {
        KnightT,
        ChooseT,
        StrikerL,
        DDCup,
        VsDragon,
        Mofu,
        Monster,
    }
}
