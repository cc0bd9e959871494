/*
 * Shows a character slot's name plus labels for its costume, each accessory type and its
 * enchantment. Each Reflesh method can be called again to redraw just its own section after a
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>キャラスロットの名前、服、アクセサリ、エンチャの表示</summary>
public partial class CharacterSlotInfoDrawer : MonoBehaviour
{
    private SaveInfo.SlotPC slotPC;

    public void Initialize(SaveInfo.SlotPC slotPC)
    {
        this.slotPC = slotPC;
        // A slot without a profile passes null as the name text.
        AbstractWidget.AddLabel(transform, "NameLabel", slotPC.Prof == null ? null : slotPC.Prof.FullName);
        RefleshCostumeInfo();
        RefleshAccessoryInfo();
        RefleshEnchantInfo();
    }

    public void RefleshCostumeInfo()
    {
        if (slotPC == null)
        {
            return;   // the panel reloads its model before it gives the drawer its slot
        }
        // The id is wrapped in a one-count ItemData only to test IsExist and read the name; a
        // missing item shows "-".
        ItemData item = new ItemData(slotPC.CostumeItemId, 1);
        AbstractWidget.AddLabel(transform, "CostumeLabel", item.IsExist ? item.Name : "-");
    }

    public void RefleshAccessoryInfo()
    {
        foreach (AccessoryType type in AccessoryTypeExt.Types)
        {
            ItemData item = new ItemData(slotPC.Accessory.GetCurrentEquip(type), 1);
            // Each label is named by the type's string form followed by "Label", so every
            // accessory type gets its own label.
            AbstractWidget.AddLabel(transform, type + "Label", item.IsExist ? item.Name : "-");
        }
    }

    public void RefleshEnchantInfo()
    {
        // A slot with no enchantment shows "-".
        AbstractWidget.AddLabel(transform, "EnchantLabel", slotPC.Enchant == null ? "-" : slotPC.Enchant.EffectText);
    }
}
