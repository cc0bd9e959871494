using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>画面全体を一色で覆うフェード: FadeIn で覆い、FadeOut で晴らす</summary>
public partial class FadePanel : AbstractPanel
{
    private UISprite sprite;

    public void Initialize(Color color)
    {
        GameObject obj = AddChild(transform, "FadeSprite");
        sprite = obj.GetComponent<UISprite>();
        if (sprite == null)
        {
            sprite = obj.AddComponent<UISprite>();
        }
        sprite.color = color;
        sprite.alpha = 0f;
    }

    public void FadeOut(FadeFinishDelegate fadeFinishDelegate, float duration)
    {
        StartCoroutine(fade(1f, 0f, duration, fadeFinishDelegate));
    }

    protected override void setAlpha(float alpha)
    {
        sprite.alpha = alpha;
    }
}
