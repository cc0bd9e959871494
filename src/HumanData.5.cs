using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HumanData : AnimalData
{
    public ActionData actionData { get; set; }
    public void AddEffectToTop(string a0) { throw new System.NotImplementedException(); }
    public void AddFatigue(int a0) { throw new System.NotImplementedException(); }
    public void AddHappy(HappyData.Type a0) { throw new System.NotImplementedException(); }
    public void AddParamExp(AnimalData.ParamCode a0, int a1) { throw new System.NotImplementedException(); }
    public bool AddSkill(uint a0, SkillSlot a1, int a2) { throw new System.NotImplementedException(); }
    public void AddSkills(List<uint> a0) { throw new System.NotImplementedException(); }
    public bool AddWeapon(WeaponData a0) { throw new System.NotImplementedException(); }
    public void AddWeapons(List<uint> a0) { throw new System.NotImplementedException(); }
    public int AgilityNow { get; set; }
    public int changeBagChecker { get; set; }
    public void ChangeNewHouse(AreaName a0, bool a1, bool a2) { throw new System.NotImplementedException(); }
    public void ChangeToBaby() { throw new System.NotImplementedException(); }
    public void CleanAutoHello() { throw new System.NotImplementedException(); }
    public void CompleteAchievement(AchievementData.Kind a0) { throw new System.NotImplementedException(); }
    public void DecLifeYear(int a0) { throw new System.NotImplementedException(); }
    public bool EatItem(MasterItem a0) { throw new System.NotImplementedException(); }
    public EnchantData Enchant { get; set; }
    public object equipSkills { get; set; }
    public WeaponData equipWeapon { get; set; }
    public void EventWarp(AreaName a0) { throw new System.NotImplementedException(); }
    public int FindFriendIndex(uint a0) { throw new System.NotImplementedException(); }
    public uint GetCurrentAccessory(AccessoryType a0) { throw new System.NotImplementedException(); }
    public int getDyeColor(MasterItem a0) { throw new System.NotImplementedException(); }
    public float GetEnchantEffectValue(ItemType a0) { throw new System.NotImplementedException(); }
    public HumanData GetFiance { get; set; }
    public AnimalData.Param GetParam(AnimalData.ParamCode a0) { throw new System.NotImplementedException(); }
    public int Happy { get; set; }
    public void IncPerfume() { throw new System.NotImplementedException(); }
    public bool IsBestFriend(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsCanDungeon { get; set; }
    public bool IsDeadPC { get; set; }
    public bool IsEquipEnchant { get; set; }
    public bool IsFiance(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsFighter { get; set; }
    public bool IsFriend(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsGaveCostume { get; set; }
    public bool IsGaveGlass { get; set; }
    public bool IsGaveHead { get; set; }
    public bool IsGaveHip { get; set; }
    public bool IsGaveShoulder { get; set; }
    public bool IsGoodFriend(HumanData a0) { throw new System.NotImplementedException(); }
    public bool isGrandsonRoyal5590(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsGunnerOld { get; set; }
    public bool IsHaveSkill(uint a0) { throw new System.NotImplementedException(); }
    public bool IsHaveWeapon(uint a0) { throw new System.NotImplementedException(); }
    public bool IsHusband(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsKnightOld { get; set; }
    public bool IsManual { get; set; }
    public bool IsParent(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsStanding { get; set; }
    public bool IsStinking { get; set; }
    public bool IsStrikerOld { get; set; }
    public FriendInfo[] ListFriends { get; set; }
    public FriendRank LoveRank { get; set; }
    public AnimalData.Param[] param { get; set; }
    public void RemoveWeaponAll() { throw new System.NotImplementedException(); }
    public void ResetAction() { throw new System.NotImplementedException(); }
    public void ResetSmell() { throw new System.NotImplementedException(); }
    public void setActionData(ActionData.ActionCode a0, HumanData a1, AreaName a2) { throw new System.NotImplementedException(); }
    public void SetBadSmell() { throw new System.NotImplementedException(); }
    public void setDisableSimleSavePC() { throw new System.NotImplementedException(); }
    public int SpiritNow { get; set; }
    public int StrengthNow { get; set; }
    public bool TestFamily(HumanData a0) { throw new System.NotImplementedException(); }
    public bool TestOverFriend(HumanData a0, FriendRank a1) { throw new System.NotImplementedException(); }
    public void updatePermanencyEffect() { throw new System.NotImplementedException(); }
    public WeaponData Weapon { get; set; }
    public WeaponAttribute WeaponAttribute { get; set; }
    public uint WeaponId { get; set; }
    public bool AutoEquipSkills(WeaponAttribute a0) { throw new System.NotImplementedException(); }
    public List<HumanData> GetTodayBabys(bool a0) { throw new System.NotImplementedException(); }
    public bool IsEquipGlass { get; set; }
    public bool IsFatigue80Per { get; set; }
    public bool IsFirstGeneration { get; set; }
    public bool StartAutoMove(AnimalData a0) { throw new System.NotImplementedException(); }
    public bool AddWeapon(uint a0) { throw new System.NotImplementedException(); }
    public bool IsCostumeLicence(HumanData.Group[] a0) { throw new System.NotImplementedException(); }
    public enum Group
    {
        Farmer,
        Knight,
        Gunner,
        Royal,
        Striker,
        Temple,
        People,
        Traveler,
        School,
        Unknown,
    }
    public enum Titles
    {
        NoType,
        Warrior,
        Bishop,
        DragonSlayer,
        Hero,
        MasterSword,
        MasterAxe,
        MasterGun,
        SwordMan,
        Gunner,
        NextSword,
        NextGunner,
        MasterBishop,
        MasterFarmer,
        BestWorker,
        MVP,
        Worker,
        EnaChild,
        Leaders,
        TopStudent,
        FishMaster,
    }
    public enum humanFlags
    {
        Pregnant,
        HaveBaby,
        Dangerously,
        Migrant,
        HugBaby,
        Ending,
        WantMarry,
        NewPeople,
        EndVoteM,
        EndVoteF,
        DateLeader,
        DateChaser,
    }
}
