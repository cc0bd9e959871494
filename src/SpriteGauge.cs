/*
 * Draws a gauge rate as a sprite's fill amount, creating a child sprite on the first draw when
 * none is assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>スプライトの塗りの量で表すゲージ</summary>
public partial class SpriteGauge : AbstractGauge
{
    public UISprite Sprite;

    protected override void drawRate(float rate)
    {
        if (Sprite == null)
        {
            Sprite = AbstractWidget.AddChild(transform, "Sprite").AddComponent<UISprite>();
        }
        Sprite.fillAmount = rate;
        base.drawRate(rate);
    }
}
