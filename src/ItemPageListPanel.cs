/*
 * Adds sorting and paging to the bag list. The sort pull-down is filled before the kind pull-down,
 * and a change of sort or kind sets pageNow back to 0 before the refresh. createCellList takes the
 * filtered list, sorts it and makes cells only for the current page's slice, then writes
 * "page/pages" to PageLabel. The page buttons move pageNow and refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>並べ替えとページ送りのあるアイテム一覧</summary>
public partial class ItemPageListPanel : ItemListPanel
{
    public UIPopupList SortPullDown;
    public SortPullDownCategory sortPullDownValue = SortPullDownCategory.IdAscending;
    public UILabel PageLabel;

    /// <summary>最後に選んだセル</summary>
    public ItemListCell selectCell;

    /// <summary>
    /// Zero-based. It may run past the last page until createCellList passes it through
    /// UnityUtility.Range.
    /// </summary>
    private int pageNow;

    /// <summary>1ページのセル数</summary>
    protected virtual int cellLimit
    {
        get { return 50; }
    }

    /// <summary>
    /// These texts are also matched back in OnValueChangeSortPullDown, so each category needs its
    /// own text. IdAscending falls to the default case.
    /// </summary>
    public string getSortPullDownText(SortPullDownCategory category)
    {
        switch (category)
        {
            case SortPullDownCategory.CountDescending: return "Count (most first)";
            case SortPullDownCategory.CountAscending: return "Count (fewest first)";
            default: return "ID";
        }
    }

    protected override void initialize()
    {
        if (SortPullDown != null)
        {
            SortPullDown.Clear();
            foreach (SortPullDownCategory category in Enum.GetValues(typeof(SortPullDownCategory)))
            {
                SortPullDown.AddItem(getSortPullDownText(category));
            }
            SortPullDown.value = getSortPullDownText(sortPullDownValue);
            EventDelegate.Add(SortPullDown.onChange, OnValueChangeSortPullDown);
        }
        base.initialize();
    }

    public virtual void OnValueChangeSortPullDown()
    {
        foreach (SortPullDownCategory category in Enum.GetValues(typeof(SortPullDownCategory)))
        {
            if (getSortPullDownText(category) == SortPullDown.value && category != sortPullDownValue)
            {
                sortPullDownValue = category;
                // Reset before the refresh so a new order starts at its first page.
                pageNow = 0;
                RefleshCellList();
                playSE("se_input");
            }
        }
    }

    public override void OnValueChangeTypePullDown()
    {
        pageNow = 0;
        base.OnValueChangeTypePullDown();
    }

    /// <summary>
    /// selectCell is set before the base stores the item and redraws the marks.
    /// </summary>
    public override void SelectCell(ItemListCell cell)
    {
        selectCell = cell;
        base.SelectCell(cell);
    }

    /// <summary>並べ替えて、今のページの分だけセルを作る</summary>
    protected override void createCellList()
    {
        List<ItemData> list = getItemList();
        switch (sortPullDownValue)
        {
            case SortPullDownCategory.IdAscending: list.Sort((x, y) => x.Id.CompareTo(y.Id)); break;
            case SortPullDownCategory.CountDescending: list.Sort((x, y) => y.Count.CompareTo(x.Count)); break;
            case SortPullDownCategory.CountAscending: list.Sort((x, y) => x.Count.CompareTo(y.Count)); break;
        }
        // With cellLimit 50, 120 items give pageMax (119)/50 = 2, so there are pages 0 to 2 and
        // the label shows "x/3". 50 items give 0. No items also give 0, so the label reads "1/1".
        int pageMax = list.Count == 0 ? 0 : (list.Count - 1) / cellLimit;
        // The current page is handed to UnityUtility.Range together with 0 and pageMax.
        pageNow = UnityUtility.Range(0, pageMax, pageNow);
        // Page 2 of 120 items covers indices 100 to 119; the Count test stops the last page short.
        for (int i = pageNow * cellLimit; i < list.Count && i < (pageNow + 1) * cellLimit; i++)
        {
            createCell().GetComponent<ItemListCell>().Initialize(this, list[i]);
        }
        if (PageLabel != null)
        {
            PageLabel.text = string.Format("{0}/{1}", pageNow + 1, pageMax + 1);
        }
        updateNoCellLabel();
    }

    public void NextPageButtonClick()
    {
        // There is no upper bound here; createCellList handles a page past the end.
        pageNow++;
        RefleshCellList();
        playSE("se_ok");
    }

    public void PrevPageButtonClick()
    {
        pageNow = Math.Max(0, pageNow - 1);
        RefleshCellList();
        playSE("se_ok");
    }
}
