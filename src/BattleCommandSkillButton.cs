using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCommandSkillButton : MonoBehaviour
{
    public void Initialize(BattlePanel a0, SkillData a1) { throw new System.NotImplementedException(); }
    public bool IsEnabled { get; set; }
    public SkillData Skill { get; set; }
}
