/*
 * Lists the bag items that fit one costume or accessory slot and hands the chosen item back
 * through a callback. Initialize stores the mode, the currently worn item and both callbacks
 * before initialize and createCellList run. The order matters because the list comes from
 * getItemList, which filters by the stored mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>キャラスロットの髪色・服・アクセサリを選ぶ一覧: 選んだら selected(item) を呼んで閉じる</summary>
public partial class CharacterSlotCostumeChangePanel : ItemListPanel
{
    public enum Modes
    {
        HairColor,
        Costume,
        Glass,
        Shoulder,
        Head,
        Hip,
    }

    private Modes mode;
    private ItemData current;
    private Action<ItemData> selected;

    /// <summary>
    /// The mode must be assigned before createCellList, because isMatch reads it while the cells
    /// are built.
    /// </summary>
    public void Initialize(Modes mode, SaveInfo.SlotPC slotPC, ItemData current, Action<ItemData> selected, CloseDelegate closeDelegate)
    {
        this.mode = mode;
        this.current = current;
        this.selected = selected;
        this.closeDelegate = closeDelegate;
        addCommonParts(SystemText.CharacterSlot.GetText(), true, true);
        setNoCellLabelText(SystemText.ItemSelectListNoCell.GetText());
        initialize();
        createCellList();
    }

    private bool isMatch(ItemData item)
    {
        switch (mode)
        {
            case Modes.HairColor: return item.IsDye;
            case Modes.Costume: return item.IsCostume;
            case Modes.Glass: return item.IsGlass;
            case Modes.Shoulder: return item.IsShoulder;
            case Modes.Head: return item.IsHead;
            // Hip is the fallback for any mode not named above.
            default: return item.IsHip;
        }
    }

    public override bool IsSelected(ItemData item)
    {
        // The worn item is marked only when it exists and the ids match, so an empty slot marks
        // nothing.
        return current.IsExist && item.Id == current.Id;
    }

    protected override List<ItemData> getItemList()
    {
        return playerData.FindBagItemList(isMatch);
    }

    public override void SelectCell(ItemListCell cell)
    {
        playSE("se_ok");
        // The panel closes before the callback runs, so the callback always sees it already
        // closed.
        Close();
        selected(cell.Item);
    }
}
