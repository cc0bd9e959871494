using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleMember
{
    public bool AddCombo(SkillData a0) { throw new System.NotImplementedException(); }
    public int ComboCount { get; set; }
    public AnimalData Data { get; set; }
    public string GetComboBonus(int a0) { throw new System.NotImplementedException(); }
    public SkillData GetSkill(SkillSlot a0) { throw new System.NotImplementedException(); }
    public int GetSpeed() { throw new System.NotImplementedException(); }
    public void HideWeakness() { throw new System.NotImplementedException(); }
    public bool IsAlive { get; set; }
    public bool IsAlly { get; set; }
    public bool IsAvailableSkill(SkillData a0) { throw new System.NotImplementedException(); }
    public bool IsAvailableSkills { get; set; }
    public bool IsAvailableSpSkill { get; set; }
    public bool IsComboMax { get; set; }
    public bool IsPlayer { get; set; }
    public int MaxCP { get; set; }
    public float MaxSP { get; set; }
    public int NowCP { get; set; }
    public int NowSP { get; set; }
    public void PrepareCombo(bool a0) { throw new System.NotImplementedException(); }
    public void ProcAnimation() { throw new System.NotImplementedException(); }
    public int RecoveryCP() { throw new System.NotImplementedException(); }
    public void RemoveCombo(int a0) { throw new System.NotImplementedException(); }
    public void StartBattle(BattlePanel a0) { throw new System.NotImplementedException(); }
    public void StartCombo() { throw new System.NotImplementedException(); }
    public AnimalView ViewObject { get; set; }
    public int Agility { get; set; }
    public ItemData Amulet { get; set; }
    public void EndBattle() { throw new System.NotImplementedException(); }
    public BattleData.Location GetLocation { get; set; }
    public bool IsEnemy { get; set; }
    public bool IsView { get; set; }
    public int NowHP { get; set; }
    public void SetSpeed(int a0) { throw new System.NotImplementedException(); }
}
