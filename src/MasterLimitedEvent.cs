using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterLimitedEvent
{
    public bool IsActiveDate { get; set; }
    public bool IsHoldingPeriod { get; set; }
    public bool IsPvp { get; set; }
    public MasterLimitedEvent(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
