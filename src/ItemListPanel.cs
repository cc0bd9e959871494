/*
 * Shows the player's bag as a list of cells, filtered by a kind pull-down. At initialize the
 * pull-down is filled from typeSortFlagArray. Its change handler maps the chosen label back to a
 * flag and rebuilds the cells, and getItemList applies that flag when createCellList makes one
 * cell per item. Cells report clicks through SelectCell, which stores the item so IsSelected can
 * mark it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ItemListPanel : AbstractListPanel
{
    /// <summary>
    /// Sort orders offered by the paged subclass's pull-down.
    /// </summary>
    public enum SortPullDownCategory
    {
        IdAscending,
        CountDescending,
        CountAscending,
    }

    /// <summary>種類の絞り込み</summary>
    public UIPopupList TypePullDown;
    public ItemSortFlags typePullDownValue = ItemSortFlags.All;

    /// <summary>
    /// ItemData.None means nothing is chosen, and IsSelected checks IsExist before it compares IDs.
    /// </summary>
    private ItemData selectedItem = ItemData.None;

    /// <summary>絞り込みに出す種類</summary>
    protected virtual ItemSortFlags[] typeSortFlagArray
    {
        // Gives every flag in declaration order; subclasses override this to offer fewer.
        get { return (ItemSortFlags[])Enum.GetValues(typeof(ItemSortFlags)); }
    }

    /// <summary>リストに item を count 個加える（同じ物があれば数を足す）</summary>
    public static void addItemList(List<ItemData> list, uint itemId, int count)
    {
        // Merges by ID: with (5, 2) already listed, adding 5 with count 3 leaves (5, 5), while
        // adding 7 appends a new (7, 3).
        int index = list.FindIndex(it => it.Id == itemId);
        if (index >= 0)
        {
            // The entry is read out, changed and written back to the same slot, so the new count
            // is kept even if ItemData is a value type.
            ItemData have = list[index];
            have.Count += count;
            list[index] = have;
        }
        else
        {
            list.Add(new ItemData(itemId, count));
        }
    }

    protected override void initialize()
    {
        if (TypePullDown != null)
        {
            TypePullDown.Clear();
            foreach (ItemSortFlags flag in typeSortFlagArray)
            {
                TypePullDown.AddItem(flag.GetLabelText());
            }
            // The handler is added only after the starting value is set, and it ignores a pick
            // equal to the current flag anyway.
            TypePullDown.value = typePullDownValue.GetLabelText();
            EventDelegate.Add(TypePullDown.onChange, OnValueChangeTypePullDown);
        }
        base.initialize();
    }

    /// <summary>種類を変えた</summary>
    public virtual void OnValueChangeTypePullDown()
    {
        foreach (ItemSortFlags flag in typeSortFlagArray)
        {
            // Labels are compared as text, so GetLabelText must give each offered flag its own
            // label. The second test stops a re-pick of the current kind from reloading or playing
            // a sound.
            if (flag.GetLabelText() == TypePullDown.value && flag != typePullDownValue)
            {
                typePullDownValue = flag;
                RefleshCellList();
                playSE("se_input");
            }
        }
    }

    public virtual bool IsSelected(ItemData item)
    {
        return selectedItem.IsExist && item.Id == selectedItem.Id;
    }

    /// <summary>選んだセルを覚えて、選択枠を更新</summary>
    public virtual void SelectCell(ItemListCell cell)
    {
        selectedItem = cell.Item;
        // Every cell redraws its mark, which also clears the mark from the cell chosen before.
        foreach (GameObject cellObject in cellList)
        {
            cellObject.GetComponent<ItemListCell>().UpdateSelectedMark();
        }
    }

    /// <summary>バッグのアイテム（種類で絞る）</summary>
    protected virtual List<ItemData> getItemList()
    {
        return playerData.FindBagItemList(it => it.TestSortFlag(typePullDownValue));
    }

    protected override void createCellList()
    {
        foreach (ItemData item in getItemList())
        {
            createCell().GetComponent<ItemListCell>().Initialize(this, item);
        }
        // Called after the cells exist, so the empty message follows the final count.
        updateNoCellLabel();
    }
}
