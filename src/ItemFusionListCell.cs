/*
 * List cell for one fusion recipe. It wraps the ItemFusionInfoDrawer on the same object and dims
 * itself when materials are short. Taps are passed to the owning ItemFusionListPanel unless that
 * panel is read-only.
 */
using UnityEngine;

/// <summary>
/// ListCell
/// </summary>
[RequireComponent(typeof(ItemFusionInfoDrawer))]
public class ItemFusionListCell : AbstractListCell
{
    // 親パネル
    private ItemFusionListPanel parentPanel;

    private ItemFusionInfoDrawer infoDrawer;

	public MasterItemFusion ItemFusion {
		get { return infoDrawer.ItemFusion; }
	}

    public bool IsHaveMaterialItem
    {
        get { return infoDrawer.IsHaveMaterialItem; }
    }

    void Awake()
    {
        // Cached in Awake, so Initialize must not run before the component has awakened.
        infoDrawer = base.GetComponent<ItemFusionInfoDrawer>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(ItemFusionListPanel parentPanel, MasterItemFusion itemFusion)
    {
        this.parentPanel = parentPanel;

        // The drawer starts at count 1, so the material check below is for making a single unit.
        infoDrawer.Initialize(itemFusion, parentPanel.IsReadOnly);

        // Read-only panels never dim; otherwise cells short of materials for one unit drop to half
        // alpha.
        var alpha = !parentPanel.IsReadOnly && !infoDrawer.IsHaveMaterialItem ? 0.5f : 1.0f;

        // Iconとタップのcolliderの子以外は暗くする
        var widgets = gameObject.GetComponentsInChildren<UIWidget>();

        foreach (var widget in widgets)
        {
            // Widgets are matched by name, so the cell's own widget and any widget sharing the
            // icon's name keep full alpha.
            if (widget.name == base.name || widget.name == infoDrawer.Icon.name) { continue; }
            widget.alpha = alpha;
        }
    }

    /// <summary>
    /// タップ時の処理
    /// </summary>
    public override void OnClick()
    {
        // Returns before base.OnClick, so read-only cells skip the base click handling too, not
        // only the selection.
        if (parentPanel.IsReadOnly) { return; }

        base.OnClick();

        parentPanel.SelectCell(this);
    }
}
