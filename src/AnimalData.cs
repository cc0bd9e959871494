using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AnimalData
{
    public AnimalData() { }
    public AnimalView ViewObject { get; set; }
    public uint AnimalId { get; set; }
    public static void ChangeCancel(bool a0) { throw new System.NotImplementedException(); }
    public void ChangeCurrentArea(AreaName a0, bool a1) { throw new System.NotImplementedException(); }
    public static bool changeFlag { get; set; }
    public static int friendListUpdateCount { get; set; }
    public HumanData GetHuman { get; set; }
    public MonsterData GetMonster { get; set; }
    public static string GetParamText(AnimalData.ParamCode a0) { throw new System.NotImplementedException(); }
    public StewardData GetSteward { get; set; }
    public AreaName GoalArea { get; set; }
    public bool IsActive { get; set; }
    public static bool IsChanged { get; set; }
    public bool IsDungeon { get; set; }
    public bool IsEnemyPvP { get; set; }
    public bool IsEvent { get; set; }
    public bool IsHide { get; set; }
    public bool IsHuman { get; set; }
    public bool IsMonster { get; set; }
    public bool IsPlayer { get; set; }
    public bool IsSteward { get; set; }
    public bool IsStockSave { get; set; }
    public bool IsView { get; set; }
    public AreaName NowArea { get; set; }
    public static AnimalData.ParamCode[] ParamCodes { get; set; }
    public bool Save5792() { throw new System.NotImplementedException(); }
    public int StoppedTime(GameDate a0) { throw new System.NotImplementedException(); }
    public bool UpdateActionNPC(bool a0) { throw new System.NotImplementedException(); }
    public void UpdateTimer(GameDate a0) { throw new System.NotImplementedException(); }
    public virtual bool IsLiving { get; set; }
    public virtual bool IsRunning { get; set; }
    public virtual ProfileData.SexCode Sex { get; set; }
    public virtual bool IsFemale { get; set; }
    public virtual bool IsMale { get; set; }
    protected virtual int limitFriendCount { get; set; }
    public virtual AppearanceData Appearance { get; set; }
    public virtual AccessoryData Accessory { get; set; }
    public virtual void RemoveAccessory(AccessoryType a0) { throw new System.NotImplementedException(); }
    public virtual bool IsShowAccessory(AccessoryType a0) { throw new System.NotImplementedException(); }
    public virtual bool SetCostume(uint a0) { throw new System.NotImplementedException(); }
    public virtual uint CurrentCostumeItemId { get; set; }
    public virtual uint ViewCostumeId { get; set; }
    public virtual string BaseName { get; set; }
    public virtual string ModelName { get; set; }
    public virtual string TextureName { get; set; }
    public virtual ScaleSize GetScaleSize { get; set; }
    public virtual bool TestItemFlag(MasterItem a0) { throw new System.NotImplementedException(); }
    public virtual AreaName HomeArea { get; set; }
    public virtual AreaName BedArea { get; set; }
    public virtual string PlateName { get; set; }
    public virtual string FullName { get; set; }
    public virtual string Name { get; set; }
    public virtual bool IsCanEngagement { get; set; }
    public virtual bool IsCanLover { get; set; }
    public virtual float TalkMoveTimeoutTime { get; set; }
    public AnimalData(GameDate a0) { throw new System.NotImplementedException(); }
    public AnimalData(AnimalData.TribeCode a0) { throw new System.NotImplementedException(); }
    public bool IsMofu { get; set; }
    public bool IsNeedSaveDungeon { get; set; }
    public SkillData SpSkill { get; set; }
    public AnimalData.TribeCode Tribe { get; set; }
    public enum ParamCode
    {
        Agility,
        Strength,
        Spirit,
    }
    public partial class Param
    {
        public void AddExp(int a0) { throw new System.NotImplementedException(); }
        public int Exp { get; set; }
        public bool IsLimitLevel { get; set; }
        public ushort Max { get; set; }
        public int NextExp { get; set; }
        public int Now { get; set; }
        public void InheritParents(AnimalData.Param a0, AnimalData.Param a1) { throw new System.NotImplementedException(); }
    }
    public enum TribeCode
    {
        Human,
        Lada,
        Mofu,
    }
}
