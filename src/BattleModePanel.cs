using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleModePanel : AbstractPanel
{
    public static bool EffectLocked { get; set; }
}
