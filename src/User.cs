using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class User
{
    public static List<UserDict> DictItem { get; set; }
    public static void DiscoverItem(HumanData a0, uint a1) { throw new System.NotImplementedException(); }
    public static List<SkillData> EquippedSkill(WeaponAttribute a0) { throw new System.NotImplementedException(); }
    public static List<UserItem> Item { get; set; }
    public static List<SkillData> Skill { get; set; }
    public static List<WeaponData> Weapon { get; set; }
}
