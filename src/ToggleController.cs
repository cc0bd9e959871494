using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>タブ（トグル）: 選ばれたものだけ押せない印にする</summary>
public partial class ToggleController : MonoBehaviour
{
    public UIButton[] Toggles = new UIButton[0];

    private int activeToggleIndex;

    public int ActiveToggleIndex
    {
        get { return activeToggleIndex; }
    }

    public void SetActiveToggle(int index)
    {
        activeToggleIndex = index;
        for (int i = 0; i < Toggles.Length; i++)
        {
            if (Toggles[i] != null)
            {
                Toggles[i].isEnabled = i != index;
            }
        }
    }
}
