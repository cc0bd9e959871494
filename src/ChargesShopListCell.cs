/*
 * One purchasable row in the charges shop list: Initialize stores the panel and shop record and
 * passes the record to the required drawer, and a click or button press asks the panel to select
 * this row.
 */
using UnityEngine;

[RequireComponent(typeof(ShopArticleInfoDrawer))]
public class ChargesShopListCell : AbstractListCell
{
	private ChargesShopListPanel parentPanel;

	private MasterShop shop;

	public MasterShop Shop => this.shop;

	public uint ArticleId => this.shop.ArticleId;

	public ArticleType ArticleType => this.shop.ArticleType;

	public void Initialize(ChargesShopListPanel parentPanel, MasterShop shop)
	{
		this.parentPanel = parentPanel;
		this.shop = shop;
		ShopArticleInfoDrawer drawer = base.GetComponent<ShopArticleInfoDrawer>();
		if (drawer != null)
		{
			drawer.Initialize(shop);
		}
	}

	public override void OnClick()
	{
		base.OnClick();
		this.parentPanel.SelectCell(this);
	}

	public void OnClickButton()
	{
		this.OnClick();
	}
}
