/*
 * Lists the enchant items in the player's bag. Picking one plays a sound, closes the panel and
 * then calls finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>エンチャの一覧: バッグのエンチャを選んだら finished を呼んで閉じる</summary>
public class EnchantChangeListPanel : ItemListPanel
{
    private Action finished;

    public void Initialize(HumanData target, int slotNo, Action finished)
    {
        this.finished = finished;
        addCommonParts(SystemText.CharacterSlot.GetText(), true, true);
        setNoCellLabelText(SystemText.ItemListNoCell.GetText());
        initialize();
        createCellList();
    }

    protected override List<ItemData> getItemList()
    {
        return playerData.FindBagItemList(it => it.IsEnchant);
    }

    public override void SelectCell(ItemListCell cell)
    {
        // The base selection runs before the panel closes, and the callback runs last.
        base.SelectCell(cell);
        playSE("se_ok");
        Close();
        if (finished != null)
        {
            finished();
        }
    }
}
