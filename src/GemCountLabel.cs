/*
 * Shows the current gem count on a UILabel and polls it every frame. When the count differs from
 * the last value, it redraws the label and calls the changed callback. Initialize must run first;
 * until then Update does nothing, because no label is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>所持ジェム数のラベル: 変わったら表示し直して知らせる</summary>
public partial class GemCountLabel : MonoBehaviour
{
    private string format;
    private Action changed;
    private int count = -1;
    private UILabel label;

    public void Initialize(string format, Action changed)
    {
        // The default format groups digits with the culture's separator and shows no decimals.
        this.format = string.IsNullOrEmpty(format) ? "{0:#,0}" : format;
        this.changed = changed;
        label = GetComponent<UILabel>();
        if (label == null)
        {
            label = gameObject.AddComponent<UILabel>();
        }
        count = ValbenixGem.GetGemCount();
        label.text = string.Format(this.format, count);
    }

    private void Update()
    {
        if (label != null)
        {
            int now = ValbenixGem.GetGemCount();
            if (now != count)
            {
                count = now;
                label.text = string.Format(format, count);
                if (changed != null)
                {
                    // The callback fires only for later changes, not for the first display in
                    // Initialize.
                    changed();
                }
            }
        }
    }
}
