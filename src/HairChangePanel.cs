/*
 * Lets a person cycle through hair styles and apply one to the target; setup and decide come from
 * the base panel.
 */
using System;
using UnityEngine;

/// <summary>髪型を変える: 型を選んで決定（バッグから使った時はそのアイテムを1つ使う）</summary>
public class HairChangePanel : AppearanceChangePanel
{
    private int index;

    public void Initialize(HumanData target, HumanData user, int slotNo, Action finished)
    {
        setup(target, user, finished);
        showChoice();
    }

    private void showChoice()
    {
        AddLabel(transform, "HairStyleLabel", ((AppearanceData.HairType)index).ToString());
    }

    public void NextButtonClick()
    {
        // Wraps to 0 after the last value. The index is cast to HairType both for display and for
        // ChangeHairStyle.
        index = (index + 1) % Enum.GetValues(typeof(AppearanceData.HairType)).Length;
        showChoice();
        playSE("se_input");
    }

    public void DecisionButtonClick()
    {
        target.ChangeHairStyle((AppearanceData.HairType)index);
        decide();
    }
}
