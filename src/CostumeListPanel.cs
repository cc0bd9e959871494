using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CostumeListPanel : ItemListPanel
{
    public void Initialize(List<ItemData> a0, string a1, AbstractPanel.CloseDelegate closeDelegate = null) { throw new System.NotImplementedException(); }
    public bool isNowLoading { get; set; }
    protected virtual ItemSortFlags[] typeSortFlagArray { get; set; }
}
