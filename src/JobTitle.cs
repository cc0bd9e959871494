using System;
using System.Collections.Generic;
using UnityEngine;

public partial class JobTitle
{
    public string GetIndexLabel(ProfileData.SexCode a0) { throw new System.NotImplementedException(); }
    public string GetOldIndexLabel(ProfileData.SexCode a0) { throw new System.NotImplementedException(); }
    public bool IsTitle(JobTitle.Index a0) { throw new System.NotImplementedException(); }
    public JobTitle.Index Value { get; set; }
    public JobTitle(JobTitle.Index a0) { throw new System.NotImplementedException(); }
    public enum Index
    {
        KnightCaptain,
        StrikerCaptain,
        GunnerMaster,
        FarmerLeader,
        PriestMaster,
        MikoMaster,
        KnightHeavy,
        StrikerLeader,
        GunnerLeader,
        FarmerSubLeader,
        Priest,
        Miko,
        KnightLight,
        Gunner,
        FarmerCaretakers,
        King,
        KingHusband,
        KingHusbandOld,
        KingChildOld,
        People,
        Baby,
    }
}
