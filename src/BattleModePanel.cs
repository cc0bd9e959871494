/*
 * Sets a static flag while this panel's object is enabled, so other code can hold back effects
 * such as level-up; disabling clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>戦闘モードの表示パネル: 開いている間は他の演出を止める</summary>
public partial class BattleModePanel : AbstractPanel
{
    /// <summary>戦闘モードの表示中か（この間はレベルアップ演出などを止める）</summary>
    public static bool EffectLocked { get; private set; }

    private void OnEnable()
    {
        EffectLocked = true;
    }

    private void OnDisable()
    {
        EffectLocked = false;
    }
}
