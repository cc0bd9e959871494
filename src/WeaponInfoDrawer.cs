/*
 * Fills the weapon's name, level and attribute labels, using "-" and blanks when no weapon exists,
 * and loads the icon texture asynchronously.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>武器の名前、レベル、属性、アイコンの表示</summary>
public partial class WeaponInfoDrawer : MonoBehaviour
{
    public UITexture Icon;

    public void Initialize(WeaponData weapon)
    {
        AbstractWidget.AddLabel(transform, "WeaponNameLabel", weapon.IsExist ? weapon.Name : "-");
        AbstractWidget.AddLabel(transform, "LevelLabel", weapon.IsExist ? string.Format("Lv.{0}", weapon.Level) : "");
        AbstractWidget.AddLabel(transform, "AttributeLabel", weapon.IsExist ? weapon.Attribute.GetName() : "");
        if (Icon != null)
        {
            // Cleared first so a reused drawer never shows the previous weapon's icon while
            // loading, or when there is none.
            Icon.mainTexture = null;
            if (weapon.IsExist && !string.IsNullOrEmpty(weapon.IconName))
            {
                GameSystem.Instance.AssetBundleManager.LoadWeaponTexture(weapon.IconName, asset => Icon.mainTexture = asset as Texture);
            }
        }
    }
}
