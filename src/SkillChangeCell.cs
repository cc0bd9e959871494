using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SkillChangeCell : AbstractListCell
{
    public void Initialize(SkillChangePanel a0, SkillData a1) { throw new System.NotImplementedException(); }
    public bool IsSpSkill { get; set; }
    public void Reflesh() { throw new System.NotImplementedException(); }
    public SkillData Skill { get; set; }
    public SkillSlot Slot { get; set; }
}
