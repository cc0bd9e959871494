/*
 * Initialize stores the item, the target person and a callback, then builds the panel.
 * DecisionButtonClick does the work, and the callback runs only on success, after the panel has
 * closed.
 */
using System;
using UnityEngine;

/// <summary>性格を変えるかの確認: はいで新しい性格にして、使ったアイテムを1つ減らす（持っていなければ変えない）</summary>
public class PersonalityChangePanel : AbstractPanel
{
    private MasterItem item;
    private HumanData target;
    private Action finished;

    public void Initialize(MasterItem item, HumanData target, int slotNo, Action finished)
    {
        this.item = item;
        this.target = target;
        this.finished = finished;
        addCommonParts(item == null ? null : item.Name);
        initialize();
    }

    public void DecisionButtonClick()
    {
        // A null item is handled like an item the player holds none of: the alert shows and
        // nothing changes.
        if (item == null || playerData.CountItem(item.Id) <= 0)
        {
            Root.AddSmallAlertPanel(string.Format(SystemText.DontHaveFormat2.GetText(), item == null ? null : item.Name), new AlertPanel.ButtonParam(SystemText.OK.GetText()));
            return;
        }
        // The new personality is a fresh random roll, so it can come out the same as the old one.
        target.SetPersonality(PersonalityData.CreateRandom());
        playerData.AddItem(item.Id, -1, false);
        playSE("se_ok");
        Close();
        if (finished != null)
        {
            finished();
        }
    }
}
