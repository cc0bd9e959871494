using System;
using UnityEngine;

/// <summary>性格を変えるかの確認: はいで新しい性格にして、使ったアイテムを1つ減らす</summary>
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
        target.SetPersonality(PersonalityData.CreateRandom());
        if (item != null)
        {
            playerData.AddItem(item.Id, -1, false);
        }
        playSE("se_ok");
        Close();
        if (finished != null)
        {
            finished();
        }
    }
}
