/*
 * Asks whether to use one item. It draws the item, a message and yes/no buttons; on yes it closes
 * itself and then hands the item to the stored callback.
 */
using System;
using UnityEngine;

/// <summary>アイテムを使うかの確認: はいで use(item) を呼ぶ</summary>
[RequireComponent(typeof(ItemInfoDrawer))]
public class ItemUseConfirmPanel : AbstractPanel
{
    private ItemData item;
    private Action<ItemData> use;

    public void Initialize(ItemData item, Action<ItemData> use, string message, string yesText, string noText)
    {
        this.item = item;
        this.use = use;
        GetComponent<ItemInfoDrawer>().Initialize(item);
        AddLabel(transform, "MessageLabel", message);
        // Yes is disabled when the item's count is 0 or less.
        AddButton(transform, "YesButton", yesText, this, "YesButtonClick").isEnabled = item.Count > 0;
        AddButton(transform, "NoButton", noText, this, "NoButtonClick");
        initialize();
    }

    public void YesButtonClick()
    {
        playSE("se_ok");
        // The panel closes before use runs, so whatever use does happens after this panel is gone.
        Close();
        if (use != null)
        {
            use(item);
        }
    }

    public void NoButtonClick()
    {
        CloseButtonClick();
    }
}
