using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanyGunner
{
    public int CalcPayroll(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Kill(HumanData a0) { throw new System.NotImplementedException(); }
    public static CompanyGunner Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public HumanData ScanDeputy(List<HumanData> a0) { throw new System.NotImplementedException(); }
    public int CountLifeMember() { throw new System.NotImplementedException(); }
    public List<HumanData> CurrentMembers { get; set; }
    public List<HumanData> GetCandidateList { get; set; }
    public bool IsCandidate(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsLeaderPC { get; set; }
    public HumanData Leader { get; set; }
    public HumanData NextChief() { throw new System.NotImplementedException(); }
    public void SetNextChief(HumanData a0) { throw new System.NotImplementedException(); }
    public List<HumanData> VoteMember() { throw new System.NotImplementedException(); }
}
