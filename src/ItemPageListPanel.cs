using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ItemPageListPanel : ItemListPanel
{
    public string getSortPullDownText(ItemListPanel.SortPullDownCategory a0) { throw new System.NotImplementedException(); }
    public ItemListCell selectCell { get; set; }
    public UIPopupList SortPullDown { get; set; }
    public ItemListPanel.SortPullDownCategory sortPullDownValue { get; set; }
    public UIPopupList TypePullDown { get; set; }
    public ItemSortFlags typePullDownValue { get; set; }
    protected virtual int cellLimit { get; set; }
}
