using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterSkill
{
    public int Cost { get; set; }
    public int EffectValue { get; set; }
    public bool IsAttack { get; set; }
    public MasterSkill(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
