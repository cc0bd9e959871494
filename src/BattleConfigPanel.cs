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
        AddLabel(transform, "AutoBattleLabel", GameSystem.Instance.IsAutoBattle ? "Auto: ON" : "Auto: OFF");
        AddLabel(transform, "SpeedLabel", string.Format("x{0}", GameSystem.Instance.TimeScale));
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

    /// <summary>速さ 1 → 2 → 1</summary>
    public void SpeedButtonClick()
    {
        GameSystem.Instance.TimeScale = GameSystem.Instance.TimeScale >= 2 ? 1 : 2;
        refleshLabel();
        playSE("se_ok");
    }
}
