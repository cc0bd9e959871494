/*
 * Opens a shop window for one ShopData. It stores the data and close callback, adds the shared
 * frame titled with the shop name, and shows the player's money. It then creates a
 * ShopBuyListPanel child that reaches back to this panel through ParentPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>ショップ: 所持金と、商品一覧（ShopBuyListPanel）</summary>
public partial class ShopPanel : AbstractPanel
{
    public UILabel MoneyLabel;

    private ShopData shopData;
    private ShopBuyListPanel buyListPanel;

    public ShopData ShopData
    {
        get { return shopData; }
    }

    public void Initialize(ShopData shopData, CloseDelegate closeDelegate)
    {
        this.shopData = shopData;
        this.closeDelegate = closeDelegate;
        addCommonParts(shopData.ShopName, true, true);
        initialize();
        RefleshMoneyLabel();

        // 一覧は親を知ってから有効にする（OnEnable で一覧を作るため）
        GameObject listObject = new GameObject("ShopBuyListPanel");
        listObject.SetActive(false);
        listObject.transform.parent = transform;
        buyListPanel = listObject.AddComponent<ShopBuyListPanel>();
        buyListPanel.ParentPanel = this;
        listObject.SetActive(true);
        playSE("se_winopen");
    }

    public void RefleshMoneyLabel()
    {
        // Call again after the money changes; each call goes through AddLabel with the same name
        // and keeps the returned label in MoneyLabel.
        MoneyLabel = AddLabel(transform, "MoneyLabel", string.Format(SystemText.HaveMoneyFormat.GetText(), playerData.Money));
    }
}
