/*
 * Narrows the shared weapon change list to what a character slot may equip. Initialize stores the
 * slot before handing off to the base list with the weapon-change title. getWeaponList then takes
 * the base list and drops the player's weapon and every weapon held by a non-player slot human.
 * Finally it appends the slot's own default weapon when it applies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// キャラスロットに装備させる武器を選ぶパネル.
/// </summary>
public class CharacterSlotWeaponChangeListPanel : WeaponChangeListPanel {
    /// <summary>
    /// キャラスロット情報.
    /// </summary>
    private SaveInfo.SlotPC slotPC;

    /// <summary>
    /// パネルを初期化.
    /// </summary>
    /// <param name="equipWeapon">Equip weapon.</param>
    /// <param name="decisionDelegate">Decision delegate.</param>
    /// <param name="closeDelegate">Close delegate.</param>
    public void Initialize(SaveInfo.SlotPC slotPC, WeaponData equipWeapon, DecisionDelegate decisionDelegate = null, CloseDelegate closeDelegate = null) {
        // Stored first, because createDefaultWeapon, reached through getWeaponList, reads the
        // slot's default weapon id.
        this.slotPC = slotPC;

        base.Initialize(equipWeapon, SystemTextExt.GetText(SystemText.WeaponChange), decisionDelegate, closeDelegate);
    }

    /// <summary>
    /// ホームパネル用武器リスト取得.
    /// </summary>
    protected override List<WeaponData> getWeaponList() {
        List<WeaponData> weaponList = base.getWeaponList();
        if (weaponList != null) {
            // 今のプレイヤーの武器は表示させない
            weaponList.RemoveAll(delegate (WeaponData weapon) {
                return weapon.WeaponId == playerData.WeaponId;
            });
            // 他のキャラスロットNPCの武器は表示しない
            for (int i = 1; i <= WorldData.SaveData.LimitSlot; i++) {
                HumanData slotHuman = WorldData.SaveData.GetSlotWrapHuman(i);
                if (slotHuman != null && !slotHuman.IsPlayer) {
                    weaponList.RemoveAll(delegate (WeaponData weapon) {
                        return weapon.WeaponId == slotHuman.WeaponId;
                    });
                }
            }
        } else {
            // A null base list becomes an empty one, so the default weapon can still be offered.
            weaponList = new List<WeaponData>();
        }

        // デフォルト武器
        WeaponData defaultWeapon = this.createDefaultWeapon();
        if (defaultWeapon.IsExist) {
            weaponList.Add(defaultWeapon);
        }

        return weaponList;
    }

    /// <summary>
    /// デフォルト武器を作る.
    /// </summary>
    /// <returns>The default weapon.</returns>
    private WeaponData createDefaultWeapon() {
        uint weaponId = this.slotPC.DefaultWeaponId;
        // A default weapon is offered only when the id is nonzero, is not already the selected
        // weapon, exists and has currentAttribute. For example, if the selected weapon id equals
        // the default id, None is returned and nothing is appended.
        if (weaponId != 0 && this.selectedWeaponId != weaponId) {
            WeaponData defaultWeapon = new WeaponData(weaponId, 0, 0);
            if (defaultWeapon.IsExist && defaultWeapon.Attribute == this.currentAttribute) {
                defaultWeapon.DefaultMark = true;
                return defaultWeapon;
            }
        }
        return WeaponData.None;
    }
}
