/*
 * Lists people filtered by sex and ordered by age, with two pull-downs driving the filter and the
 * order. Initialize stores the source list, builds the shared panel parts, fills both pull-downs
 * from the enum names and builds the cells. Each pull-down change parses its selected text back
 * into the matching enum, stores it and refreshes the cells. getHumanList applies the stored
 * filter and order to a fresh list, and createCell binds a new cell to one person.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>人の一覧（性別で絞り、年齢で並べる）</summary>
public partial class HumanListPanel : AbstractListPanel
{
    private enum TypeCategory
    {
        All,
        Male,
        Female,
    }

    private enum SortCategory
    {
        AgeDescending,
        AgeAscending,
    }

    /// <summary>年上順</summary>
    public static readonly IComparer<HumanData> AgeDescendingSortFunc = Comparer<HumanData>.Create((x, y) => y.Age - x.Age);

    public UIPopupList TypePullDown;
    public UIPopupList SortPullDown;

    private List<HumanData> humanList;
    private TypeCategory typeValue = TypeCategory.All;
    private SortCategory sortValue = SortCategory.AgeDescending;

    public void Initialize(List<HumanData> list, string title)
    {
        humanList = list;
        addCommonParts(title, true, true);
        setNoCellLabelText(SystemTextExt.GetText(SystemText.ListNoCell));
        initializePullDown(TypePullDown, typeof(TypeCategory), OnValueChangeTypePullDown);
        initializePullDown(SortPullDown, typeof(SortCategory), OnValueChangeSortPullDown);
        initialize();
        createCellList();
    }

    private static void initializePullDown(UIPopupList pullDown, Type category, EventDelegate.Callback changed)
    {
        if (pullDown != null)
        {
            pullDown.Clear();
            foreach (string name in Enum.GetNames(category))
            {
                pullDown.AddItem(name);
            }
            // Selecting the first item matches the field defaults All and AgeDescending, because
            // names are added in declaration order.
            pullDown.value = pullDown.items[0];
            EventDelegate.Add(pullDown.onChange, changed);
        }
    }

    /// <summary>絞って並べた一覧</summary>
    public List<HumanData> getHumanList()
    {
        if (humanList == null)
        {
            return null;
        }
        // Male keeps people whose IsMale is true and Female keeps those whose IsMale is false;
        // FindAll builds a new list, so the stored source list is left unchanged.
        List<HumanData> list = humanList.FindAll(h => typeValue == TypeCategory.All || (typeValue == TypeCategory.Male) == h.IsMale);
        list.Sort(AgeDescendingSortFunc);
        if (sortValue == SortCategory.AgeAscending)
        {
            // Ascending is the descending result reversed, so 45, 30, 12 becomes 12, 30, 45.
            list.Reverse();
        }
        return list;
    }

    public GameObject createCell(HumanData human)
    {
        GameObject cellObject = createCell();
        cellObject.GetComponent<HumanListCell>().Initialize(this, human);
        return cellObject;
    }

    public virtual void OnValueChangeTypePullDown()
    {
        // Parsing succeeds only because the items were filled from these same enum names.
        typeValue = (TypeCategory)Enum.Parse(typeof(TypeCategory), TypePullDown.value);
        RefleshCellList();
        playSE("se_input");
    }

    public virtual void OnValueChangeSortPullDown()
    {
        sortValue = (SortCategory)Enum.Parse(typeof(SortCategory), SortPullDown.value);
        RefleshCellList();
        playSE("se_input");
    }

    /// <summary>ルートに開いているパネルをメイン以外すべて閉じる</summary>
    public void CloseAll()
    {
        foreach (AbstractPanel panel in Root.GetComponentsInChildren<AbstractPanel>())
        {
            if (panel.transform.parent == Root.transform && !(panel is MainPanel))
            {
                panel.Close();
            }
        }
    }
}
