using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleComboSkillButton : MonoBehaviour
{
    public int Index { get; set; }
    public void Initialize(BattlePanel a0) { throw new System.NotImplementedException(); }
    public bool IsEnabled { get; set; }
    public void Reset() { throw new System.NotImplementedException(); }
    public void SetSkill(SkillData a0, int a1) { throw new System.NotImplementedException(); }
    public SkillData Skill { get; set; }
}
