/*
 * Displays one weapon through the required WeaponInfoDrawer, shows the selected mark for the
 * current weapon, and passes a click on to the owning panel.
 */
using UnityEngine;

/// <summary>武器一覧のセル</summary>
[RequireComponent(typeof(WeaponInfoDrawer))]
public class WeaponChangeListCell : AbstractListCell
{
    public GameObject SelectedMark;

    private WeaponChangeListPanel parentPanel;
    private WeaponData weapon;

    public WeaponData Weapon
    {
        get { return weapon; }
    }

    public void Initialize(WeaponChangeListPanel parentPanel, WeaponData weapon, bool isSelected)
    {
        this.parentPanel = parentPanel;
        this.weapon = weapon;
        GetComponent<WeaponInfoDrawer>().Initialize(weapon);
        if (SelectedMark != null)
        {
            SelectedMark.SetActive(isSelected);
        }
    }

    public override void OnClick()
    {
        base.OnClick();
        // Depends on Initialize having set parentPanel.
        parentPanel.SelectCell(this);
    }
}
