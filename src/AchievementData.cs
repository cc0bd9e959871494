using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AchievementData
{
    public bool IsChanged { get; set; }
    public bool IsCompleted(AchievementData.Kind a0) { throw new System.NotImplementedException(); }
    public bool IsCooked(uint a0) { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public void SetComplete(AchievementData.Kind a0) { throw new System.NotImplementedException(); }
    public bool SetCompletes(List<AchievementData.Kind> a0) { throw new System.NotImplementedException(); }
    public void UpdateCount(AchievementData.Condition a0, int a1) { throw new System.NotImplementedException(); }
    public bool IsCompleted(List<AchievementData.Kind> a0) { throw new System.NotImplementedException(); }
    public bool IsCompleted(uint a0) { throw new System.NotImplementedException(); }
    public enum Kind
    {
        Knight,
        Farmer,
        Gunner,
        Rich,
        Royal,
        Monarch,
        Disguise,
        TestKing,
        TestKnight,
        TestStriker,
        TestGunner,
        TestFarmer,
        TestPriest,
        FarmerMVP,
        None,
        MartialArtsOrg,
        DDCWinner,
        TopSeat,
        FishingExpert,
        Assemblyman,
        Butterfly,
        Generation,
        Unknown,
        BuyWeapon,
        Summon,
        EnaChild,
        DragonSlayer,
    }
    public enum Condition
    {
        Gold,
        MatchWin,
        Kiss,
    }
}
