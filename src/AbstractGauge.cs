/*
 * Turns a value and a maximum into a share between 0 and 1 and draws it as a percentage label.
 * SetValue only sets the target share; without animation it draws that share at once, otherwise
 * Update moves the shown rate toward the target by Speed per second and redraws after each step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>ゲージ: 値/最大 の割合を表示する（アニメーションありなら少しずつ近づける）</summary>
public partial class AbstractGauge : MonoBehaviour
{
    /// <summary>1秒で動く割合</summary>
    public float Speed = 2f;

    private float target;
    private float rate;

    public float Rate
    {
        get { return rate; }
    }

    public void SetValue(float value, float max, bool isAnimation = true)
    {
        // A maximum of zero or less gives 0, so there is never a division by zero; otherwise the
        // share is clamped, e.g. 30 of 40 gives 0.75 and 50 of 40 gives 1.
        target = max <= 0f ? 0f : Math.Max(0f, Math.Min(1f, value / max));
        if (!isAnimation)
        {
            rate = target;
            drawRate(rate);
        }
    }

    private void Update()
    {
        if (rate != target)
        {
            float step = Speed * Time.deltaTime;
            // Snaps to the target once it is within one step, so the rate never overshoots; e.g.
            // Speed 2 with a 1/30 s frame moves about 0.067 per frame, so 0 to 1 takes 15 frames.
            rate = Math.Abs(target - rate) <= step ? target : rate + Math.Sign(target - rate) * step;
            drawRate(rate);
        }
    }

    /// <summary>割合を描く（ラベルに百分率）</summary>
    protected virtual void drawRate(float rate)
    {
        AbstractWidget.AddLabel(transform, "RateLabel", string.Format("{0}%", (int)Math.Round(rate * 100f)));
    }
}
