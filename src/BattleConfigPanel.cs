/*
 * Battle settings panel with two toggles: auto battle, held by GameSystem, and battle animation
 * speed, held in the local save data. Each button flips its setting, redraws both labels from the
 * current state and plays the confirm sound. Initialize stores the close delegate before the base
 * initialize runs.
 */
using UnityEngine;

/// <summary>戦闘の設定: オートバトルの入り切りと速さ</summary>
public class BattleConfigPanel : AbstractPanel
{
    public void Initialize(CloseDelegate closeDelegate)
    {
        this.closeDelegate = closeDelegate;
        initialize();
        refleshLabel();
    }

    private void refleshLabel()
    {
        // Both labels are rebuilt from the live settings each time, so they always match the state
        // after a toggle.
        AddLabel(transform, "AutoBattleLabel", GameSystem.Instance.IsAutoBattle ? "Auto: ON" : "Auto: OFF");
        AddLabel(transform, "SpeedLabel", GameSystem.Instance.SaveDataInfo.BattleAnimationMode == GameSystem.LocalSaveData.AnimationMode.High ? "x2" : "x1");
    }

    public void AutoBattleButtonClick()
    {
        if (GameSystem.Instance.IsAutoBattle)
        {
            GameSystem.Instance.SetDisableAutoBattle();
        }
        else
        {
            GameSystem.Instance.SetEnableAutoBattle();
        }
        refleshLabel();
        playSE("se_ok");
    }

    /// <summary>速さ（戦闘アニメーション） 1 → 2 → 1: パネルを閉じると効く</summary>
    public void SpeedButtonClick()
    {
        GameSystem.LocalSaveData save = GameSystem.Instance.SaveDataInfo;
        // High shows as x2; a press while in any other mode sets High, and a press while in High
        // sets Normal.
        save.BattleAnimationMode = save.BattleAnimationMode == GameSystem.LocalSaveData.AnimationMode.High ? GameSystem.LocalSaveData.AnimationMode.Normal : GameSystem.LocalSaveData.AnimationMode.High;
        // Written to storage on every press, not when the panel closes.
        save.Save();
        refleshLabel();
        playSE("se_ok");
    }
}
