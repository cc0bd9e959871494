/*
 * Shows one row of the house list: an area's name and either its price or, when the price is
 * negative, why it cannot be bought. A click is passed on to the owning panel.
 */
using UnityEngine;

public class HouseListCell : AbstractListCell
{
	public UILabel NameLabel;

	public UILabel PriceLabel;

	private HouseListPanel parentPanel;

	private AreaName home;

	public AreaName Home { get { return home; } }

	/// <summary>
	/// 名前と値段。買えない家（値段 -2）は、どの家だから買えないかを出す
	/// </summary>
	public void Initialize(HouseListPanel parentPanel, AreaName home)
	{
		this.parentPanel = parentPanel;
		this.home = home;
		NameLabel.text = AreaData.GetAreaName(home);
		int price = AreaData.HomePrice(home, playerData);
		if (price < 0)
		{
			// The lock reason is a category label chosen by IsUnlockedHouse for this player and
			// home.
			PriceLabel.text = string.Format(SystemTextExt.GetText(SystemText.HouseLockedFormat), AreaData.GetHomeCategoryLabel(AreaData.IsUnlockedHouse(playerData, home)));
		}
		else
		{
			PriceLabel.text = string.Format(SystemTextExt.GetText(SystemText.MoneyFormat), price);
		}
	}

	public override void OnClick()
	{
		base.OnClick();
		parentPanel.SelectCell(this);
	}
}
