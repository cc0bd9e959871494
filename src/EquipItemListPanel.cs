/*
 * Lists what the player has equipped from the bag, in fixed order: costume, each accessory type in
 * AccessoryTypeExt.Types order, fishing bait, then the move-speed item. Selecting an entry opens
 * its details in the owning bag panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>バッグの中の、身につけている物（服・アクセサリ・釣り餌・移動速度アイテム）の一覧</summary>
public partial class EquipItemListPanel : ItemListPanel
{
    private ItemBagPanel bagPanel;

    public void Initialize(ItemBagPanel bagPanel)
    {
        this.bagPanel = bagPanel;
        initialize();
        createCellList();
    }

    protected override List<ItemData> getItemList()
    {
        List<ItemData> list = new List<ItemData>();
        addEquip(list, playerData.CurrentCostumeItemId);
        foreach (AccessoryType type in AccessoryTypeExt.Types)
        {
            addEquip(list, playerData.GetCurrentAccessory(type));
        }
        addEquip(list, playerData.FishingBaitItem.Id);
        addEquip(list, playerData.MoveSpeedItem.Id);
        return list;
    }

    private static void addEquip(List<ItemData> list, uint itemId)
    {
        ItemData item = new ItemData(itemId, 1);
        // Empty slots, and ids with no item, are left out of the list.
        if (item.IsExist)
        {
            list.Add(item);
        }
    }

    /// <summary>選んだ装備の詳細をバッグに出す</summary>
    public override void SelectCell(ItemListCell cell)
    {
        base.SelectCell(cell);
        // Relies on Initialize having set bagPanel.
        bagPanel.OpenEquipItemDetailsPanel(cell.Item);
        playSE("se_ok");
    }
}
