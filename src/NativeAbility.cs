using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NativeAbility
{
    public string GetFortuneString { get; set; }
    public bool IsAgility { get; set; }
    public bool IsAgriculture { get; set; }
    public bool IsCharisma { get; set; }
    public bool IsEnable { get; set; }
    public bool IsLucky { get; set; }
    public bool IsSpirit { get; set; }
    public bool IsStrength { get; set; }
    public NativeAbility.Talent RandomTalent { get; set; }
    public NativeAbility(NativeAbility a0) { throw new System.NotImplementedException(); }
    public NativeAbility(bool a0) { throw new System.NotImplementedException(); }
    public NativeAbility(NativeAbility.Talent a0, NativeAbility.Talent a1) { throw new System.NotImplementedException(); }
    public partial class Talent
    {
    }
}
