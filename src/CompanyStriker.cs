using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanyStriker
{
    public int CalcPayroll(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Kill(HumanData a0) { throw new System.NotImplementedException(); }
    public static CompanyStriker Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public HumanData ScanDeputy(List<HumanData> a0) { throw new System.NotImplementedException(); }
    public List<HumanData> AllMembers { get; set; }
    public int CountLifeMember() { throw new System.NotImplementedException(); }
    public List<HumanData> GetPairFighter(int a0) { throw new System.NotImplementedException(); }
    public void Inherit(HumanData a0, HumanData a1) { throw new System.NotImplementedException(); }
    public bool IsCaptain(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsLeader(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsLeaderPC { get; set; }
    public bool IsNextSuccessor(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsSuccessor(HumanData a0) { throw new System.NotImplementedException(); }
    public HumanData Leader { get; set; }
    public HumanData LeagueSecond { get; set; }
    public HumanData LeagueWinner { get; set; }
    public HumanData NextChief() { throw new System.NotImplementedException(); }
    public HumanData TodayWinner { get; set; }
}
