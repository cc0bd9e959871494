/*
 * Lists a list of clothes and accessories supplied by the caller, filtered by the type pull-down.
 * Initialize must store the list before createCellList runs, because the cells come from
 * getItemList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>渡された服・アクセサリの一覧</summary>
public partial class CostumeListPanel : ItemListPanel
{
    private List<ItemData> itemList;

    public void Initialize(List<ItemData> itemList, string title, AbstractPanel.CloseDelegate closeDelegate = null)
    {
        // The caller's list is kept by reference, so later changes to it show up on the next
        // refresh.
        this.itemList = itemList;
        this.closeDelegate = closeDelegate;
        addCommonParts(title, true, true);
        initialize();
        createCellList();
    }

    /// <summary>渡された一覧を種類で絞る</summary>
    protected override List<ItemData> getItemList()
    {
        // Filters on every call, so changing typePullDownValue and rebuilding the cells re-filters
        // the same source list.
        return itemList.FindAll(it => it.TestSortFlag(typePullDownValue));
    }
}
