/*
 * Moves the object horizontally over a set time. Right slides in from Distance to the right and
 * stops at x = 0. Left starts at x = 0 and moves out by Distance to the left. A coroutine steps
 * the position once per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>横から滑り込む（Right）／横へ抜ける（Left）演出</summary>
public partial class CutInSprite : MonoBehaviour
{
    public enum Type
    {
        Right,
        Left,
    }

    /// <summary>画面外までの距離</summary>
    public float Distance = 640f;

    public void StartAnimation(Type type, float duration)
    {
        Vector3 home = transform.localPosition;
        // The animation is always anchored at x = 0. The current y and z are kept.
        home.x = 0f;
        Vector3 from = type == Type.Right ? home + new Vector3(Distance, 0f, 0f) : home;
        Vector3 to = type == Type.Right ? home : home - new Vector3(Distance, 0f, 0f);
        StartCoroutine(move(from, to, duration));
    }

    private System.Collections.IEnumerator move(Vector3 from, Vector3 to, float duration)
    {
        // Linear interpolation. With duration 0.5 and time 0.25, a Right slide is halfway, at x =
        // 320 with the default Distance. A duration of 0 or less skips the loop.
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            transform.localPosition = from + (to - from) * (time / duration);
            yield return null;
        }
        // Snaps exactly to the end point, because the last frame's time fraction is below 1.
        transform.localPosition = to;
    }
}
