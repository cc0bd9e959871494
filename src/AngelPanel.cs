/*
 * Shows a message panel, storing the close callback before initialize, and optionally plays the
 * window-open sound.
 */
using UnityEngine;

/// <summary>天使のお知らせ: 文を見せ、閉じたら closeDelegate</summary>
public class AngelPanel : AbstractPanel
{
    public void Initialize(string message, CloseDelegate closeDelegate, bool isPlaySE)
    {
        this.closeDelegate = closeDelegate;
        AddLabel(transform, "MessageLabel", message);
        initialize();
        if (isPlaySE)
        {
            playSE("se_winopen");
        }
    }
}
