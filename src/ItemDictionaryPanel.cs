/*
 * Builds the item dictionary list, one cell per user dictionary entry, optionally filtered by a
 * DictionaryType picked in a pull-down. A tapped entry is shown in a detail drawer that starts
 * hidden. The pull-down lists every DictionaryType with None labelled as All, and the chosen text
 * is mapped back to a type by matching label texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemDictionaryPanel : AbstractListPanel
{
    public UserDictInfoDrawer InfoDrawer = null;
    public UIPopupList TypePullDown = null;
    protected DictionaryType typePullDownValue = DictionaryType.None;
    /// <summary>
    /// Skips the first change notification; later ones re-read the type, rebuild the list and play
    /// a sound.
    /// </summary>
    private bool isFirstValueChangeTypePullDown = true;

    public void Initialize()
    {
        initializeTypePullDown();
        addCommonParts(SystemText.ItemDictionary.GetText(), true, true);
        setNoCellLabelText(SystemText.ItemDictionaryNoCell.GetText());
        base.initialize();
        createCellList();
        InfoDrawer.gameObject.SetActive(false);
    }

    protected override void createCellList()
    {
        List<UserDict> list = User.DictItem;
        if (list != null && list.Count > 0)
        {
            DictionaryType sortType = typePullDownValue;
            // None keeps the whole list; any other type keeps only entries whose master item has
            // that dictionary type.
            list = sortType == DictionaryType.None ? list : list.FindAll(it => it.MasterItem.DictType == sortType);
            foreach (UserDict dict in list)
            {
                GameObject cellObject = createCell();
                if (cellObject != null)
                {
                    ItemDictonaryCell cell = cellObject.GetComponent<ItemDictonaryCell>();
                    if (cell != null)
                    {
                        cell.Initialize(this, dict);
                    }
                }
            }
        }
        // Runs even for a null or empty list so the no-cell label reflects it.
        updateNoCellLabel();
    }

    public void SelectCell(ItemDictonaryCell cell)
    {
        InfoDrawer.Initialize(cell.Dict);
        InfoDrawer.gameObject.SetActive(true);
    }

    public void InfoCloseButtonClick()
    {
        playSE("se_ok");
        InfoDrawer.gameObject.SetActive(false);
    }

    protected void initializeTypePullDown()
    {
        if (TypePullDown != null)
        {
            TypePullDown.Clear();
            foreach (DictionaryType type in Enum.GetValues(typeof(DictionaryType)))
            {
                string text = type == DictionaryType.None ? SystemText.All.GetText() : type.GetText();
                TypePullDown.AddItem(text);
            }
            // Starts on the first entry, which is the first enum value.
            TypePullDown.value = TypePullDown.items[0];
            updateTypePullDownValue();
        }
    }

    protected void updateTypePullDownValue()
    {
        // Reset first, so text that matches no type's label, such as the All entry, leaves None.
        typePullDownValue = DictionaryType.None;
        if (TypePullDown != null && TypePullDown.value != null)
        {
            string value = TypePullDown.value;
            foreach (DictionaryType type in Enum.GetValues(typeof(DictionaryType)))
            {
                if (value.Equals(type.GetText()))
                {
                    typePullDownValue = type;
                    break;
                }
            }
        }
    }

    public void OnValueChangeTypePullDown()
    {
        if (isFirstValueChangeTypePullDown)
        {
            isFirstValueChangeTypePullDown = false;
        }
        else
        {
            updateTypePullDownValue();
            RefleshCellList();
            playSE("se_input");
        }
    }

    public void TypePullDownButtonClick()
    {
        playSE("se_node");
    }
}
