/*
 * One gem pack row: Initialize shows the pack's name and store price string, and the buy button
 * hands this row to the panel's SelectCell and plays the OK sound.
 */
using System;
using UnityEngine;

public class GemBuyListCell : AbstractListCell
{
	public UILabel NameLabel;

	public UILabel PriceLabel;

	private GemBuyListPanel parentPanel;

	private Unity5Purchase.GemPack virtualGem;

	public Unity5Purchase.GemPack VirtualGem => this.virtualGem;

	public void Initialize(GemBuyListPanel parentPanel, Unity5Purchase.GemPack gem)
	{
		this.parentPanel = parentPanel;
		this.virtualGem = gem;
		if (this.NameLabel != null)
		{
			this.NameLabel.text = string.Format("{0}", gem.Name);
		}
		if (this.PriceLabel != null)
		{
			this.PriceLabel.text = string.Format(gem.StringPrice, new object[0]);
		}
	}

	public void BuyButtonClick()
	{
		this.parentPanel.SelectCell(this);
		this.playSE("se_ok");
	}
}
