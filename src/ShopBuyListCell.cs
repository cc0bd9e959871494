/*
 * List cell for one shop entry: Initialize passes the entry to the ShopArticleInfoDrawer on the
 * same GameObject, RefleshHaveCount forwards a holdings refresh to it, and a click reports the
 * cell to its ShopBuyListPanel.
 */
using UnityEngine;

/// <summary>ジェム購入リスト表示セル</summary>
[RequireComponent( typeof( ShopArticleInfoDrawer ) )]
public class ShopBuyListCell : AbstractListCell {
	/// <summary>親パネル</summary>
	private ShopBuyListPanel parentPanel;
	/// <summary>ショップ情報</summary>
	private MasterShop shop;

	/// <summary>商品情報</summary>
	public MasterShop Shop { get { return shop; } }

	/// <summary>商品情報表示</summary>
	private ShopArticleInfoDrawer infoDrawer
	{
		// Fetched with GetComponent on each access rather than stored.
		get { return GetComponent<ShopArticleInfoDrawer>(); }
	}

	/// <summary>初期化</summary>
	/// <param name="parentPanel">親パネル</param>
	/// <param name="shop">ショップ情報</param>
	public void Initialize( ShopBuyListPanel parentPanel, MasterShop shop )
	{
		this.parentPanel = parentPanel;
		this.shop = shop;

		if (infoDrawer != null)
		{
			infoDrawer.Initialize( shop );
		}
	}

	/// <summary>所持数ラベルを更新する</summary>
	public void RefleshHaveCount()
	{
		if (infoDrawer != null)
		{
			infoDrawer.RefleshHaveCount();
		}
	}

	/// <summary>選択イベント</summary>
	public override void OnClick()
	{
		base.OnClick();

		parentPanel.SelectCell( this );
	}
}
