/*
 * Lists every gem pack from Unity5Purchase.ListGems and drives a yes/no purchase prompt.
 * SelectCell remembers the tapped row and opens an alert whose buttons call cancelBuyGem or
 * yesBuyGem by name, and both handlers clear the remembered row. The pause panel stays disabled
 * from Initialize until Close.
 */
using System;
using UnityEngine;

public class GemBuyListPanel : AbstractListPanel
{
	public GemCountLabel GemCountLabel;

	private GemBuyListCell currentGem;

	public void Initialize(AbstractPanel.CloseDelegate closeDelegate = null)
	{
		GameSystem.SetDisablePausePanel();
		this.closeDelegate = closeDelegate;
		this.addCommonParts(SystemTextExt.GetText(SystemText.BuyGem));
		base.initialize();
		this.createCellList();
		if (this.GemCountLabel != null)
		{
			this.GemCountLabel.Initialize(SystemTextExt.GetText(SystemText.HaveGemFormat), gemCountChanged);
		}
	}

	protected override void createCellList()
	{
		foreach (Unity5Purchase.GemPack gem in Unity5Purchase.ListGems)
		{
			GameObject cellObject = this.createCell();
			if (cellObject != null)
			{
				GemBuyListCell cell = cellObject.GetComponent<GemBuyListCell>();
				if (cell != null)
				{
					cell.Initialize(this, gem);
				}
			}
		}
	}

	public void SelectCell(GemBuyListCell cell)
	{
		this.currentGem = cell;
		string text = string.Format(SystemTextExt.GetText(SystemText.GemBuySureMessage5), cell.VirtualGem.Name, cell.VirtualGem.StringPrice);
		// The method names in these button parameters must match the private handlers below.
		Root.AddAlertPanel(AbstractRoot.AlertType.Normal, text, new AlertPanel.ButtonParam[] { new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.No), base.gameObject, "cancelBuyGem", true, AtlasImage.button_foot_green), new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Yes), base.gameObject, "yesBuyGem", true, AtlasImage.button_foot_green) }, SystemTextExt.GetText(SystemText.GemBuySureTitle), true);
	}

	private void cancelBuyGem()
	{
		this.currentGem = null;
		this.playSE("se_cancel");
	}

	private void yesBuyGem()
	{
		// Exceptions from starting the purchase are caught, so the row is still cleared and the
		// sound still plays; the loading panel is added only after OnBuy returns, with auto
		// loading turned off.
		try
		{
			this.currentGem.VirtualGem.OnBuy();
			Root.AddNowLoadingPanel();
			Root.AutoNowLoading = false;
		}
		catch (Exception)
		{
		}
		this.currentGem = null;
		this.playSE("se_ok");
	}

	public void LegalButtonClick()
	{
		Root.AddWebPanel(GameSystem.URLType.Regal);
		this.playSE("se_ok");
	}

	private void gemCountChanged()
	{
	}

	public override void Close()
	{
		// The pause panel is re-enabled only after the base close has run.
		base.Close();
		GameSystem.SetEnablePausePanel();
	}
}
