using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterWeapon
{
    public WeaponAttribute Attribute { get; set; }
    public int Cp { get; set; }
    public int Critical { get; set; }
    public int Defense { get; set; }
    public string Description { get; set; }
    public int Dodge { get; set; }
    public string EventLeftModelName { get; set; }
    public float EventMag { get; set; }
    public string EventRightModelName { get; set; }
    public uint ExpId { get; set; }
    public int Hit { get; set; }
    public string IconName { get; set; }
    public bool IsCanRecycle { get; set; }
    public bool IsRarityLegend { get; set; }
    public bool IsRarityLegendPlus { get; set; }
    public bool IsRarityNormal { get; set; }
    public bool IsRarityNormalPlus { get; set; }
    public bool IsRarityRare { get; set; }
    public bool IsRarityRarePlus { get; set; }
    public string LeftModelName { get; set; }
    public int LevelMax { get; set; }
    public string Name { get; set; }
    public uint Point { get; set; }
    public int Power { get; set; }
    public int Rarity { get; set; }
    public string RightModelName { get; set; }
    public int RiseDefense { get; set; }
    public int RisePower { get; set; }
    public SkillAttribute SkillAttribute { get; set; }
    public WeaponStance Stance { get; set; }
    public MasterWeapon(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
