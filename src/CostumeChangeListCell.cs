using UnityEngine;

/// <summary>
/// 服変更リストセル.
/// </summary>
public class CostumeChangeListCell : ItemListCell {
    /// <summary>
    /// 親のパネル.
    /// </summary>
    private CostumeChangePanel costumeChangePanel { get { return this.parentPanel as CostumeChangePanel; } }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="parentPanel">Parent panel.</param>
    /// <param name="item">Item.</param>
    public override void Initialize(ItemListPanel parentPanel, ItemData item) {
        base.Initialize(parentPanel, item);
        // Cells in this list label the selected mark "Equipped" instead of using the base text.
        SetSelectedMarkLabel(SystemTextExt.GetText(SystemText.Equipped));
    }
}
