/*
 * Shows a damage number that follows its target on screen. After an optional frame delay it rises
 * for beginningTime and then holds. The object destroys itself after lifeTime or once the target
 * is gone. Initialize builds the label and the optional marks, and LateUpdate moves and expires
 * the cell each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>ダメージの数字: 対象の上に出て、浮き上がって消える</summary>
public partial class DamageCell : MonoBehaviour
{
    /// <summary>出始めの時間</summary>
    private const float beginningTime = 0.5f;
    /// <summary>表示している時間</summary>
    private const float lifeTime = 1.2f;

    /// <summary>重ならないように上へずらす量</summary>
    public int CorrectY;

    private AbstractRoot root;
    private Transform target;
    private float time;
    private float delay;

    public Transform Target
    {
        get { return target; }
    }

    /// <summary>出始めの演出中か</summary>
    public bool IsBeginning
    {
        get { return time < beginningTime; }
    }

    /// <param name="value">ダメージ（0 はミス）</param>
    /// <param name="delayFrame">出すまで待つフレーム数</param>
    public void Initialize(AbstractRoot root, Transform target, int value, AtlasImage criticalMark, AtlasImage missMark, int delayFrame, AtlasImage damageMark)
    {
        this.root = root;
        this.target = target;
        delay = delayFrame;
        // A value of 0 gives an empty label plus the miss mark, if one is given.
        AbstractWidget.AddLabel(transform, "DamageLabel", value == 0 ? "" : value.ToString());
        addMark("MissMark", value == 0 ? missMark : AtlasImage.None);
        addMark("CriticalMark", criticalMark);
        addMark("DamageMark", damageMark);
    }

    private void addMark(string objectName, AtlasImage image)
    {
        // AtlasImage.None means no child sprite is created.
        if (image != AtlasImage.None)
        {
            AbstractWidget.AddChild(transform, objectName).AddComponent<UISprite>().spriteName = image.GetName();
        }
    }

    private void LateUpdate()
    {
        // The delay is counted in frames, not seconds. Time does not advance until it runs out.
        if (delay > 0)
        {
            delay--;
            return;
        }
        time += Time.deltaTime;
        if (time >= lifeTime || target == null)
        {
            Destroy(gameObject);
            return;
        }
        // The target's world position is re-projected every frame, so the number follows a moving
        // target.
        Vector3 position = root.WorldToRootPosition(target.position, root.MainCamera);
        // Rises at 60 units per second and stops after 0.5 s, so the offset tops out at +30 above
        // CorrectY.
        position.y += CorrectY + Math.Min(time, beginningTime) * 60f;
        transform.localPosition = position;
    }
}
