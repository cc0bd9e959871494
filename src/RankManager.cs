using System;
using System.Collections.Generic;
using UnityEngine;

public partial class RankManager
{
    public int Add(HumanData a0, int a1) { throw new System.NotImplementedException(); }
    public List<HumanData> AllMembers { get; set; }
    public int CountLifeMember() { throw new System.NotImplementedException(); }
    public HumanData DietMember(int a0) { throw new System.NotImplementedException(); }
    public HumanData EventLifeLeader(ScheduleSystem.EventLabel a0, bool a1) { throw new System.NotImplementedException(); }
    public void Kill(HumanData a0) { throw new System.NotImplementedException(); }
    public HumanData Leader { get; set; }
    public static RankManager Load5792() { throw new System.NotImplementedException(); }
    public HumanData NextChief(bool a0) { throw new System.NotImplementedException(); }
    public List<HumanData> NextMembers { get; set; }
    public void Save5792() { throw new System.NotImplementedException(); }
    public HumanData ScanDeputy(List<HumanData> a0) { throw new System.NotImplementedException(); }
    public void SetupNewYear(HumanData.Group a0) { throw new System.NotImplementedException(); }
    public HumanData SwapRanker(WorldData.SortType a0, int a1, int a2, int a3, int a4, object a5, List<ManID> a6) { throw new System.NotImplementedException(); }
}
