/*
 * Shows the price and stock checks for buying one dropped Bazaar or Seed item and, on Buy, runs
 * the caller's delegate and closes. Initialize pauses animals for the shop and Close resumes them.
 */
using UnityEngine;

[RequireComponent(typeof(ItemInfoDrawer))]
public class DropItemBuyPanel : AbstractPanel
{
	public delegate void BuyDelegate();

	public UILabel PriceLabel;

	public UILabel CountLabel;

	public UILabel WarningLabel;

	public UIButton BuyButton;

	private int price;

	private BuyDelegate buyDelegate;

	private int getPrice(DropData.DropInfo info)
	{
		int valueDay = WorldData.SaveData.Today.ValueDay;
		// When the day value is 24 the price comes from the wheat seed routine; otherwise it comes
		// from the bazaar routine.
		if (valueDay == 24)
		{
			return WorldData.DropData.BuyWheatSeed(this.playerData, info.Point, false);
		}
		return WorldData.DropData.BuyBazaar(this.playerData, info.Point, false);
	}

	public void Initialize(DropData.DropInfo info, BuyDelegate func)
	{
		base.initialize();
		if (info.Kind != DropData.Kind.Bazaar && info.Kind != DropData.Kind.Seed)
		{
			return;
		}
		WorldData.PauseAllAnimals(WorldData.PauseMode.Shop);
		this.buyDelegate = func;
		this.price = this.getPrice(info);
		base.GetComponent<ItemInfoDrawer>().Initialize(info.Item);
		if (this.PriceLabel != null)
		{
			this.PriceLabel.text = string.Format(SystemTextExt.GetText(SystemText.MoneyFormat), this.price);
		}
		string warning = null;
		// The stack limit is checked before money, so at most one warning shows, and the Buy
		// button is enabled only when neither applies.
		if (this.playerData.IsLimitStackItem(info.ItemId, 1))
		{
			warning = SystemTextExt.GetText(SystemText.WarningItemLimit);
		}
		else if (this.playerData.Money < this.price)
		{
			warning = SystemTextExt.GetText(SystemText.WarningMoneyShortage);
		}
		else
		{
			warning = null;
		}
		if (this.WarningLabel != null)
		{
			this.WarningLabel.text = warning;
		}
		if (this.CountLabel != null)
		{
			// The amount is fixed at one item, matching the single-item stack check above.
			this.CountLabel.text = string.Format(SystemTextExt.GetText(SystemText.AmountFormat), 1);
		}
		if (this.BuyButton != null)
		{
			NGUIUtility.UIButtonSetEnabled(this.BuyButton, warning == null);
		}
	}

	public override void Close()
	{
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Shop);
		base.Close();
	}

	/// <summary>
	/// A null delegate still closes the panel; a set delegate runs before Close.
	/// </summary>
	public void BuyButtonClick()
	{
		if (this.buyDelegate != null)
		{
			this.buyDelegate();
		}
		this.Close();
	}
}
