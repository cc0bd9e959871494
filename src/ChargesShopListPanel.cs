/*
 * Lists charges-shop entries under two tabs and opens a buy confirmation for the chosen one.
 * Initialize pauses animals unless a shop pause is already active, sets up the common parts and
 * gem label, and builds cells for tab 1. Tab buttons rebuild the list, cells call SelectCell, and
 * Close resumes animals only when this panel did the pausing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChargesShopListPanel : AbstractListPanel
{
	private ShopData shopData;

	private GameObject confirmPanel;

	public GemCountLabel GemCountLabel;

	/// <summary>
	/// True only when this panel started the shop pause, so Close does not resume a pause that
	/// another panel owns.
	/// </summary>
	private bool isPauseStart;

	private int currentTab;

	public void Initialize(ShopData shop, AbstractPanel.CloseDelegate closeDelegate)
	{
		if (!WorldData.IsPauseShop)
		{
			WorldData.PauseAllAnimals(WorldData.PauseMode.Shop);
			this.isPauseStart = true;
		}
		ValbenixGem.SetReady();
		this.closeDelegate = closeDelegate;
		this.shopData = shop;
		this.addCommonParts(this.shopData.ShopName);
		this.setNoCellLabelText(SystemTextExt.GetText(SystemText.ListNoCell));
		base.initialize();
		// Tab 1 is set without a refresh because the list is built once on the next line;
		// currentTab starts at 0, so this change always applies.
		this.changeTab(1, false);
		this.createCellList();
		if (this.GemCountLabel != null)
		{
			this.GemCountLabel.Initialize(SystemTextExt.GetText(SystemText.HaveGemFormat), gemCountChanged);
		}
		if (this.playerData.IsCompletedQuest(99u) && shop.ShopId == ShopData.DefaultChargesShopId)
		{
			Root.AddShopGuidePanel(MasterLocalNotice.CategoryType.ShopCharges);
		}
	}

	protected override void createCellList()
	{
		List<MasterShop> listShop = new List<MasterShop>(this.shopData.ListShop);
		if (listShop != null)
		{
			foreach (MasterShop shop in listShop)
			{
				// Tab 2 shows every entry; tab 1 shows only entries whose Tab is 1.
				if (shop.Tab == this.currentTab || this.currentTab == 2)
				{
					this.createCell(shop);
				}
			}
		}
		this.updateNoCellLabel();
	}

	private void createCell(MasterShop shop)
	{
		GameObject cellObject = this.createCell();
		if (cellObject != null)
		{
			ChargesShopListCell cell = cellObject.GetComponent<ChargesShopListCell>();
			if (cell != null)
			{
				cell.Initialize(this, shop);
			}
		}
	}

	public override void Close()
	{
		if (this.isPauseStart)
		{
			WorldData.ResumeAllAnimals(WorldData.PauseMode.Shop);
		}
		base.Close();
	}

	private void gemCountChanged()
	{
	}

	public void GemBuyButtonClick()
	{
		Root.AddGemBuyListPanel();
		this.playSE("se_ok");
	}

	public void ItemDetailsButtonClick()
	{
		Root.AddWebPanel(GameSystem.URLType.ItemDetails);
		this.playSE("se_ok");
	}

	public void SelectCell(ChargesShopListCell cell)
	{
		// Taps are ignored while a confirmation is open; confirmPanelClosed clears the field when
		// that panel closes.
		if (this.confirmPanel == null)
		{
			this.confirmPanel = Root.AddShopBuyConfirmPanel(cell.Shop, confirmPanelClosed);
		}
	}

	private void confirmPanelClosed()
	{
		this.confirmPanel = null;
	}

	public void Tab1ButtonClick()
	{
		this.changeTab(1);
	}

	public void Tab2ButtonClick()
	{
		this.changeTab(2);
	}

	private void changeTab(int tab, bool isReflesh = true)
	{
		if (tab != this.currentTab)
		{
			this.currentTab = tab;
			// Toggle indices are zero-based, so tab 1 maps to toggle 0 and tab 2 to toggle 1.
			this.toggleController.SetActiveToggle(tab - 1);
			if (isReflesh)
			{
				this.RefleshCellList();
			}
			this.playSE("se_tab");
		}
	}
}
