/*
 * Keeps one tab looking pressed by disabling the button at the active index and enabling all the
 * others. Start builds the list from child objects when none is assigned and wires each click to
 * SetActiveToggle.
 */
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

    /// <summary>雛形で結ばれていなければ、子の Tab1Button, Tab2Button... をトグルにする</summary>
    private void Start()
    {
        if (Toggles.Length == 0)
        {
            List<UIButton> tabs = new List<UIButton>();
            Transform tab;
            // Stops at the first missing number or at a child without a UIButton, so Tab1, Tab2
            // and Tab4 yield only two tabs.
            while ((tab = transform.Find("Tab" + (tabs.Count + 1) + "Button")) != null && tab.GetComponent<UIButton>() != null)
            {
                // Copied into a local so each lambda keeps its own index rather than the growing
                // count.
                int index = tabs.Count;
                tabs.Add(tab.GetComponent<UIButton>());
                EventDelegate.Add(tabs[index].onClick, () => SetActiveToggle(index));
            }
            Toggles = tabs.ToArray();
            // Applies the starting index, which is 0 unless SetActiveToggle ran earlier.
            SetActiveToggle(activeToggleIndex);
        }
    }

    public void SetActiveToggle(int index)
    {
        // An index outside the array leaves every button enabled.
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
