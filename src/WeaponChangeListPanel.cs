/*
 * Lists the user's weapons that share the equipped weapon's attribute and marks the equipped one.
 * A cell click passes that weapon to the decision delegate and then closes the panel. Initialize
 * must store the current weapon before createCellList runs, because both the list filter and the
 * selected mark read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>武器を選ぶ一覧: 今の武器と同じ属性の武器を並べ、選んだら決定を呼んで閉じる</summary>
public partial class WeaponChangeListPanel : AbstractListPanel
{
    public delegate void DecisionDelegate(WeaponData weapon);

    /// <summary>表示している属性</summary>
    protected WeaponAttribute currentAttribute;
    /// <summary>今の武器</summary>
    protected uint selectedWeaponId;

    private DecisionDelegate decisionDelegate;

    public void Initialize(WeaponData equipWeapon, string title, DecisionDelegate decisionDelegate, CloseDelegate closeDelegate)
    {
        this.decisionDelegate = decisionDelegate;
        this.closeDelegate = closeDelegate;
        selectedWeaponId = equipWeapon.WeaponId;
        currentAttribute = equipWeapon.Attribute;
        addCommonParts(title, true, true);
        setNoCellLabelText(SystemTextExt.GetText(SystemText.ListNoCell));
        initialize();
        createCellList();
    }

    /// <summary>ユーザーの武器のうち今の属性のもの</summary>
    protected virtual List<WeaponData> getWeaponList()
    {
        // Subclasses can override this to list other weapons; returning null creates no cells.
        return User.Weapon == null ? null : User.Weapon.FindAll(w => w.Attribute == currentAttribute);
    }

    protected override void createCellList()
    {
        List<WeaponData> list = getWeaponList();
        if (list != null)
        {
            foreach (WeaponData weapon in list)
            {
                // Compares by id, so every weapon carrying the equipped id gets the mark.
                createCell().GetComponent<WeaponChangeListCell>().Initialize(this, weapon, weapon.WeaponId == selectedWeaponId);
            }
        }
        // Runs even when the list is null, so the empty-list text can show.
        updateNoCellLabel();
    }

    public void SelectCell(WeaponChangeListCell cell)
    {
        if (decisionDelegate != null)
        {
            decisionDelegate(cell.Weapon);
        }
        // Closes even when no decision delegate was given.
        Close();
    }
}
