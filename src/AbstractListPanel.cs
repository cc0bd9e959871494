/*
 * Keeps the panel's cell objects, each cloned from the resource template "Cell/<cell type name>"
 * and placed under Grid, or under the panel when Grid is missing. The cell type name is found once
 * by reflection and cached. refleshCellList destroys every cell, lets a subclass build new ones in
 * createCellList, shows the empty-list label only when no cell was made, then repositions the grid
 * and resets the scroll position, in that order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public partial class AbstractListPanel : AbstractPanel
{
    /// <summary>スクロールビュー</summary>
    public UIScrollView ScrollView;
    /// <summary>セルを並べるグリッド</summary>
    public UIGrid Grid;
    /// <summary>セルが無い時のラベル</summary>
    public UILabel NoCellLabel;

    private List<GameObject> cells = new List<GameObject>();
    private string noCellLabelText;
    private string cellTypeName;

    public List<GameObject> cellList
    {
        get { return cells; }
    }

    /// <summary>初期化済みか</summary>
    public bool IsInitialize { get; private set; }

    protected override void initialize()
    {
        base.initialize();
        IsInitialize = true;
    }

    /// <summary>
    /// セルの型名: パネル名（とその基底）の Panel を Cell / ListCell に替えたもの、無ければ SelectCell の引数の型
    /// </summary>
    private string getCellTypeName()
    {
        // Walks from the runtime type up to, but not including, AbstractListPanel; for a type
        // ItemShopPanel it tries ItemShopCell, then ItemShopListCell. The last five characters of
        // each type name are always cut off, so each name on the way is taken to end in Panel.
        for (Type type = GetType(); type != typeof(AbstractListPanel); type = type.BaseType)
        {
            string stem = type.Name.Substring(0, type.Name.Length - "Panel".Length);
            foreach (string candidate in new string[] { stem + "Cell", stem + "ListCell" })
            {
                Type cellType = typeof(AbstractListCell).Assembly.GetType(candidate);
                if (cellType != null && typeof(MonoBehaviour).IsAssignableFrom(cellType))
                {
                    return candidate;
                }
            }
        }
        // Fallback: the parameter type of a public SelectCell method that takes one
        // AbstractListCell; if there is none either, the base AbstractListCell template is used.
        foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name == "SelectCell" && parameters.Length == 1 && typeof(AbstractListCell).IsAssignableFrom(parameters[0].ParameterType))
            {
                return parameters[0].ParameterType.Name;
            }
        }
        return typeof(AbstractListCell).Name;
    }

    /// <summary>セルを作る: セルの型の雛形（Cell/XxxCell）を複製してグリッドに置く</summary>
    public GameObject createCell()
    {
        if (cellTypeName == null)
        {
            cellTypeName = getCellTypeName();
        }
        GameObject template = Resources.Load<GameObject>("Cell/" + cellTypeName);
        // Instantiate needs the template to exist under Resources/Cell; cells are placed under
        // Grid so that Reposition lays them out.
        GameObject cellObject = Instantiate(template, Grid != null ? Grid.transform : transform);
        // Names carry the count at creation time, e.g. ItemShopCell0 and ItemShopCell1, so every
        // live cell has a distinct name.
        cellObject.name = cellTypeName + cells.Count;
        AbstractListCell cell = cellObject.GetComponent<AbstractListCell>();
        if (cell != null)
        {
            cell.AddButtons();
        }
        cells.Add(cellObject);
        return cellObject;
    }

    public GameObject getCell(int index)
    {
        // An index at or past the end gives null instead of throwing.
        return index < cells.Count ? cells[index] : null;
    }

    /// <summary>count 個目以降のセルを消す</summary>
    public void removeOverCells(int count)
    {
        // Runs from the end so RemoveAt never shifts a cell that is still to be visited;
        // SetActive(false) hides the cell at once, because Destroy only takes effect later in the
        // frame.
        for (int i = cells.Count - 1; i >= count; i--)
        {
            cells[i].SetActive(false);
            Destroy(cells[i]);
            cells.RemoveAt(i);
        }
    }

    protected virtual void createCellList()
    {
    }

    /// <summary>セルを作り直す</summary>
    public void refleshCellList()
    {
        // A count of 0 removes every cell.
        removeOverCells(0);
        createCellList();
        updateNoCellLabel();
        refleshScrollView();
    }

    public virtual void RefleshCellList()
    {
        refleshCellList();
    }

    /// <summary>並べ直して位置を戻す</summary>
    public void refleshScrollView()
    {
        if (Grid != null)
        {
            Grid.Reposition();
        }
        resetScrollViewPosition();
    }

    /// <summary>並べ直した後、スクロール位置は保ったまま新しい並びに合わせる</summary>
    protected void updateScrollViewPosition()
    {
        if (Grid != null)
        {
            Grid.Reposition();
        }
        if (ScrollView != null)
        {
            ScrollView.UpdatePosition();
        }
    }

    protected virtual void resetScrollViewPosition()
    {
        if (ScrollView != null)
        {
            ScrollView.ResetPosition();
        }
    }

    public void setNoCellLabelText(string text)
    {
        noCellLabelText = text;
        if (NoCellLabel != null)
        {
            NoCellLabel.text = text;
        }
    }

    /// <summary>セルが無い時だけラベルを出す</summary>
    public void updateNoCellLabel()
    {
        // The label is made lazily, only when text was given through setNoCellLabelText and no
        // label was assigned, and it is shown only while the list has no cells.
        if (NoCellLabel == null && noCellLabelText != null)
        {
            NoCellLabel = AddLabel(transform, "NoCellLabel", noCellLabelText);
        }
        if (NoCellLabel != null)
        {
            NoCellLabel.gameObject.SetActive(cells.Count == 0);
        }
    }
}
