using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LoginbonusData
{
    public string GetOfflineTimeText { get; set; }
    public int NeedForceEndGem { get; set; }
    public object OfflineGift { get; set; }
}
