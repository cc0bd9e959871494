using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SkillChangeListCell : AbstractListCell
{
    public void Initialize(SkillChangeListPanel a0, SkillData a1) { throw new System.NotImplementedException(); }
    public void Reflesh() { throw new System.NotImplementedException(); }
    public SkillData Skill { get; set; }
}
