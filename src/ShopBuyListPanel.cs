/*
 * Builds one ShopBuyListCell per entry in the parent ShopPanel's shop list, skipping weapons and
 * skills the player already owns, and opens a confirm panel when a cell is chosen. The first
 * OnEnable builds the list; later ones only refresh held counts. Closing the confirm panel
 * refreshes the parent's money label and every cell's held count.
 */
using UnityEngine;

/// <summary>ジェム購入リストパネル</summary>
public class ShopBuyListPanel : AbstractListPanel {
    public ShopPanel ParentPanel;
    GameObject confirmPanel;

    private void OnEnable() {
        if (!IsInitialize) {
            initialize();
        } else {
            refleshHaveCount();
        }
    }
    protected override void initialize() {
        IsInitializedDepth = true;
        base.initialize();
        createCellList();
    }
    /// <summary>
    /// Left empty, so no mask collider is added for this list.
    /// </summary>
    protected override void addMaskCollider() {
    }

    protected override void createCellList() {
        var listShop = ParentPanel.ShopData.ListShop;
        if (listShop != null && listShop.Count > 0) {
            foreach (MasterShop shop in listShop) {
                switch (shop.ArticleType) {
                    case ArticleType.Weapon: {
                            // Owned weapons and skills are left out of the list, while items
                            // always get a cell.
                            if (playerData.IsHaveWeapon(shop.ArticleId) == true) {
                                continue;
                            }
                        }
                        break;
                    case ArticleType.Skill: {
                            if (playerData.IsHaveSkill(shop.ArticleId) == true) {
                                continue;
                            }
                        }
                        break;
                }
                createCell(shop);
            }
        }
    }

    /// <summary>セル作成</summary>
    /// <param name="master">マスタ</param>
    private void createCell( MasterShop master ) {
        GameObject cellObject = createCell();
        if (cellObject != null) {
            var listCell = cellObject.GetComponentInChildren<ShopBuyListCell>();
            if (listCell != null) {
                listCell.Initialize( this, master );
            }
        }
    }
    public override void Close() {
        base.Close();
    }

    /// <summary>選択</summary>
    /// <param name="cell">セル</param>
    public void SelectCell( ShopBuyListCell cell ) {
        // 購入確認パネル
        if (confirmPanel == null) {
            // Only one confirm panel at a time; further selections are ignored until
            // confirmPanelClosed clears the reference.
            confirmPanel = Root.AddShopBuyConfirmPanel( cell.Shop, confirmPanelClosed );
        }
    }
    /// <summary>確認パネルを閉じた</summary>	
    private void confirmPanelClosed() {
        confirmPanel = null;

        ParentPanel.RefleshMoneyLabel();
        refleshHaveCount();
    }
    private void refleshHaveCount() {
        foreach (var cell in cellList) {
            var listCell = cell.GetComponent<ShopBuyListCell>();
            if (listCell != null) {
                listCell.RefleshHaveCount();
            }
        }
    }
}
