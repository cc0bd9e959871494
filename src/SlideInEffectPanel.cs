/*
 * Shows a slide-in label whose text is the effect type's name and fades it in over ShowTime
 * seconds with a sound. After that it either hands control to the finished callback or closes
 * itself.
 */
using System;
using UnityEngine;

/// <summary>勝ち負けやミッション達成の演出: 出て少し待ち、finished があれば呼んで CloseEffectPanel を待つ、無ければ閉じて closed を呼ぶ</summary>
public class SlideInEffectPanel : AbstractPanel
{
    /// <summary>表示の時間</summary>
    public float ShowTime = 1.5f;

    private Action finished;

    protected override bool isCloseButton
    {
        get { return false; }
    }

    public void Initialize(AbstractRoot.SlideInEffectType type, Action finished, Action closed)
    {
        this.finished = finished;
        // The closed callback becomes the close delegate only when one is given.
        closeDelegate = closed == null ? null : new CloseDelegate(closed);
        AddLabel(transform, "EffectLabel", type.ToString());
        initialize();
        FadeIn(showFinished, ShowTime);
        playSE("se_telop");
    }

    private void showFinished()
    {
        if (finished != null)
        {
            finished();
        }
        else
        {
            Close();
        }
    }
}
