/*
 * Covers the screen with a single-colour sprite whose alpha the base class's fade coroutine drives
 * through setAlpha. Initialize must run first, because setAlpha writes to the sprite it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>画面全体を一色で覆うフェード: FadeIn で覆い、FadeOut で晴らす</summary>
public partial class FadePanel : AbstractPanel
{
    private UISprite sprite;

    public void Initialize(Color color)
    {
        GameObject spriteObject = AddChild(transform, "FadeSprite");
        sprite = spriteObject.GetComponent<UISprite>();
        // Reuses an existing sprite on the child and adds one only when it is missing.
        if (sprite == null)
        {
            sprite = spriteObject.AddComponent<UISprite>();
        }
        sprite.color = color;
        // Starts fully transparent.
        sprite.alpha = 0f;
    }

    public void FadeOut(FadeFinishDelegate fadeFinishDelegate, float duration)
    {
        // Fades the alpha from 1 to 0 over duration and passes the callback along.
        StartCoroutine(fade(1f, 0f, duration, fadeFinishDelegate));
    }

    protected override void setAlpha(float alpha)
    {
        sprite.alpha = alpha;
    }
}
