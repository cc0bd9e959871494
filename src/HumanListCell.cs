using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HumanListCell : AbstractListCell
{
    public HumanData human { get; set; }
    public RegisterListPanel parentPanel { get; set; }
    public virtual void Initialize(HumanListPanel a0, HumanData a1) { throw new System.NotImplementedException(); }
}
