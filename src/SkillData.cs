using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SkillData
{
    public int Cost { get; set; }
    public int EffectValue { get; set; }
    public string EventIconName { get; set; }
    public int ExpNext { get; set; }
    public int ExpNow { get; set; }
    public static SkillData.AttributeBonusType GetAttributeBonusType(SkillAttribute a0, SkillAttribute a1) { throw new System.NotImplementedException(); }
    public string IconName { get; set; }
    public bool IsExist { get; set; }
    public bool IsGuard { get; set; }
    public bool IsLevelMax { get; set; }
    public bool IsSpSkill { get; set; }
    public int Level { get; set; }
    public int LevelMax { get; set; }
    public string Name { get; set; }
    public static SkillData None { get; set; }
    public SkillRange Range { get; set; }
    public int Rarity { get; set; }
    public uint SkillId { get; set; }
    public SkillSlot Slot { get; set; }
    public SkillType Type { get; set; }
    public WeaponAttribute WeaponAttribute { get; set; }
    public bool IsAttack { get; set; }
    public enum AttributeBonusType
    {
        None,
        Up,
        Down,
    }
}
