using System;
using UnityEngine;

/// <summary>髪型を変える: 型を選んで決定（バッグから使った時はそのアイテムを1つ使う）</summary>
public class HairChangePanel : AbstractPanel
{
    private HumanData target;
    private HumanData user;
    private Action finished;
    private int index;

    /// <param name="user">アイテムを使う人（キャラスロットの時は null）</param>
    public void Initialize(HumanData target, HumanData user, int slotNo, Action finished)
    {
        this.target = target;
        this.user = user;
        this.finished = finished;
        initialize();
        showChoice();
    }

    private void showChoice()
    {
        AddLabel(transform, "HairStyleLabel", ((AppearanceData.HairType)index).ToString());
    }

    public void NextButtonClick()
    {
        index = (index + 1) % Enum.GetValues(typeof(AppearanceData.HairType)).Length;
        showChoice();
        playSE("se_input");
    }

    public void DecisionButtonClick()
    {
        target.ChangeHairStyle((AppearanceData.HairType)index);
        if (user != null)
        {
            user.AddItem(user.HandItem.Id, -1, false);
        }
        playSE("se_ok");
        Close();
        if (finished != null)
        {
            finished();
        }
    }
}
