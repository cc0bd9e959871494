using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ItemListPanel : AbstractListPanel
{
    public static void addItemList(List<ItemData> a0, uint a1, int a2) { throw new System.NotImplementedException(); }
    public virtual bool IsSelected(ItemData a0) { throw new System.NotImplementedException(); }
    public virtual void SelectCell(ItemListCell a0) { throw new System.NotImplementedException(); }
    protected virtual List<ItemData> getItemList() { throw new System.NotImplementedException(); }
    public enum SortPullDownCategory
    {
        None,
    }
}
