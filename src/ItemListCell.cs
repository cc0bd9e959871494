/*
 * List cell for one item in an ItemListPanel. Initialize stores the parent panel and item, fills
 * the ItemInfoDrawer on the same object, and syncs the selection frame. Clicks go to the parent's
 * SelectCell. The parent's IsSelected decides the frame, while the order text comes only from
 * SetSelectedMarkLabel.
 */
using UnityEngine;

/// <summary>
/// ListCell
/// </summary>
[RequireComponent(typeof(ItemInfoDrawer))]
public class ItemListCell : AbstractListCell
{
    // 親パネル
    protected ItemListPanel parentPanel;

    // インフォメーションドローワー
    protected ItemInfoDrawer itemInfo;

    // 親パネルで保持しているアイテム一覧の一つのインデックス
    protected ItemData item;

    // 選択枠
    public GameObject SelectedMark;

    // 選択された順番を表示するラベル
    public UILabel SelectedMarkLabel;

    public ItemInfoDrawer ItemInfo
    {
        get 
        {
            // Found on first use, so Initialize works even when it runs before any other setup.
            if (itemInfo == null)
            {
                itemInfo = GetComponent<ItemInfoDrawer>();
            }
            return itemInfo;
        }
    }

    public ItemData Item
    {
        get { return item; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public virtual void Initialize(ItemListPanel parentPanel, ItemData item)
    {
        // Must be set before UpdateSelectedMark, which asks this parent whether the item is
        // selected.
        this.parentPanel = parentPanel;
        this.item = item;

        ItemInfo.Initialize(item);

        UpdateSelectedMark();
    }

    /// <summary>
    /// Cellタップ時の処理
    /// </summary>
    public override void OnClick()
    {
        base.OnClick();
        // The base click handling runs first, then the parent panel handles the selection.
        parentPanel.SelectCell(this);
    }

    /// <summary>
    /// 選択された順番を表示するラベルを変更
    /// </summary>
    public void SetSelectedMarkLabel(string text)
    {
        if (SelectedMarkLabel != null)
        {
            SelectedMarkLabel.text = text;
        }
    }

    /// <summary>
    /// 選択枠の表示更新
    /// </summary>
    public void UpdateSelectedMark()
    {
        if (SelectedMark != null)
        {
            // The order label is shown or hidden together with the frame; its text is left
            // unchanged, and SetSelectedMarkLabel sets it.
            bool isSelected = parentPanel.IsSelected(item);
            SelectedMark.SetActive(isSelected);
            if (SelectedMarkLabel != null)
            {
                SelectedMarkLabel.gameObject.SetActive(isSelected);
            }
        }
    }
}
