/*
 * Defines the enums that classify skills by type, attribute, range and slot, with no logic of its
 * own.
 */
using UnityEngine;

/// <summary>
/// スキル種類
/// </summary>
public enum SkillType
{
    None,
    Attack,
    Guard,
    Dodge,
    Counter,
    Heal,
    Escape,
    Drain,
    Percentage,
    GuardBreak,
    Scapegoat,
    Destruct,
    AttackGuard,
}
/// <summary>
/// 属性
/// </summary>
public enum SkillAttribute
{
    None,
    Slash,
    Blow,
    Shoot,
}
/// <summary>
/// 射程
/// </summary>
public enum SkillRange
{
    /// <summary>
    /// Range has no None member, so an unset SkillRange defaults to ShortSingle (value 0).
    /// </summary>
    ShortSingle,
    MiddleSingle,
    LongSingle,
    ShortAll,
    MiddleAll,
    LongAll,
}
/// <summary>
/// スキルスロット
/// </summary>
public enum SkillSlot
{
    None,
    Skill_1,
    Skill_2,
    Skill_3,
    Skill_4,
    Skill_5,
    SpSkill,
}
