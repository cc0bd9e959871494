/*
 * Confirms a visit to a target and shows the item to be used. Yes is enabled only while the item's
 * count is above zero.
 */
using System;
using UnityEngine;

/// <summary>人に会いに行くかの確認: アイテムがあれば、はいで use(item) を呼ぶ</summary>
[RequireComponent(typeof(ItemInfoDrawer))]
public class GoMeetConfirmPanel : AbstractPanel
{
    private ItemData item;
    private Action<ItemData> use;

    public void Initialize(AnimalData target, ItemData item, Action<ItemData> use)
    {
        this.item = item;
        this.use = use;
        GetComponent<ItemInfoDrawer>().Initialize(item);
        AddLabel(transform, "TargetLabel", target.PlateName);
        AddButton(transform, "GoButton", SystemText.Yes.GetText(), this, "GoButtonClick").isEnabled = item.Count > 0;
        initialize();
    }

    public void GoButtonClick()
    {
        // The count is checked again at click time, and the panel is closed before use is called.
        if (item.Count > 0)
        {
            playSE("se_ok");
            Close();
            use(item);
        }
    }
}
