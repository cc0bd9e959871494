using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanyKnight
{
    public int CalcPayroll(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Kill(HumanData a0) { throw new System.NotImplementedException(); }
    public static CompanyKnight Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public HumanData ScanDeputy(List<HumanData> a0) { throw new System.NotImplementedException(); }
    public List<HumanData> AllMembers { get; set; }
    public int CountLifeMember() { throw new System.NotImplementedException(); }
    public List<HumanData> GetPairFighter(CompanyKnight.Category a0, int a1) { throw new System.NotImplementedException(); }
    public HumanData GetTournamentWinner(CompanyKnight.Category a0) { throw new System.NotImplementedException(); }
    public bool IsChivalricEntry(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsChoiceEntry(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsLeaderPC { get; set; }
    public HumanData Leader { get; set; }
    public HumanData NextChief() { throw new System.NotImplementedException(); }
    public void UpdateNextSwordMark() { throw new System.NotImplementedException(); }
    public enum Category
    {
        Chivalric,
        Choose,
    }
}
