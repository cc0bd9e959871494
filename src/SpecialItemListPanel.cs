/*
 * Lists the player's bag items whose attribute is not Bag, under the bag title, with a placeholder
 * text when nothing matches; Initialize sets the parts and that text before initialize and
 * createCellList.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>バッグに入らない大事な物の一覧</summary>
public class SpecialItemListPanel : ItemListPanel
{
    public void Initialize()
    {
        addCommonParts(SystemText.Bag.GetText(), true, true);
        setNoCellLabelText(SystemText.ItemListNoCell.GetText());
        initialize();
        createCellList();
    }

    protected override List<ItemData> getItemList()
    {
        return playerData.FindBagItemList(it => it.Attribute != ItemAttribute.Bag);
    }
}
