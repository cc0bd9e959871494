/*
 * Lets the player cycle through eye shapes and apply one. setup stores the target and callback,
 * and decide finishes the change.
 */
using System;
using UnityEngine;

/// <summary>目の形を変える: 番号を選んで決定（バッグから使った時はそのアイテムを1つ使う）</summary>
public class FaceChangePanel : AppearanceChangePanel
{
    /// <summary>目の種類の数</summary>
    public int EyesCount = 8;

    private int eyes;

    public void Initialize(HumanData target, HumanData user, int slotNo, Action finished)
    {
        setup(target, user, finished);
        // eyes starts at 0 for each new panel.
        AddLabel(transform, "EyesLabel", eyes.ToString());
    }

    public void NextButtonClick()
    {
        // Wraps round: with EyesCount 8, pressing Next on 7 goes back to 0.
        eyes = (eyes + 1) % EyesCount;
        AddLabel(transform, "EyesLabel", eyes.ToString());
        playSE("se_input");
    }

    public void DecisionButtonClick()
    {
        target.ChangeEyes(eyes);
        decide();
    }
}
