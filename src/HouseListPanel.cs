/*
 * Lists the homes and farms the player does not already have, with their prices. Picking a row
 * either explains why it cannot be bought or asks for confirmation. On Yes the price is checked
 * again, paid, and the player's family moves. Animals are paused while the panel is open and
 * resumed in Close.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 家の一覧：住まいと畑ごとの値段（買えない家はその訳）。選んで買うと代金を払い、家族ごと移り住む
/// </summary>
public class HouseListPanel : AbstractListPanel
{
	private AreaName selectedHome;

	private void Start()
	{
		this.playSE("se_winopen");
	}

	public void Initialize()
	{
		WorldData.PauseAllAnimals(WorldData.PauseMode.Etc);
		addCommonParts(SystemTextExt.GetText(SystemText.TitleHouseList), true, true);
		base.initialize();
		createCellList();
	}

	/// <summary>
	/// 今の住まいのほかの住まいと畑
	/// </summary>
	protected override void createCellList()
	{
		List<AreaName> homes = AreaData.HomeAreas;
		homes.AddRange(AreaData.Farms);
		foreach (AreaName home in homes)
		{
			// Areas that TestHome accepts for the player are left out of the list.
			if (!playerData.TestHome(home))
			{
				createCell().GetComponent<HouseListCell>().Initialize(this, home);
			}
		}
	}

	/// <summary>
	/// 買えない家は訳を、お金が足りなければそれを知らせ、買えるなら確かめる
	/// </summary>
	public void SelectCell(HouseListCell cell)
	{
		int price = AreaData.HomePrice(cell.Home, playerData);
		string message;
		if (price < 0)
		{
			// The row's own lock text is reused as the message.
			message = cell.PriceLabel.text;
		}
		else if (playerData.Money < price)
		{
			message = SystemTextExt.GetText(SystemText.WarningMoneyShortage);
		}
		else
		{
			selectedHome = cell.Home;
			// The Yes button names buyButtonClick by string on this game object, so the string and
			// the method name must stay in step.
			Root.AddAlertPanel(AbstractRoot.AlertType.Normal, string.Format(SystemTextExt.GetText(SystemText.HouseBuyConfirmFormat), AreaData.GetAreaName(cell.Home), price),
				new AlertPanel.ButtonParam[] {
					new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.No)),
					new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Yes), gameObject, "buyButtonClick")
				});
			return;
		}
		Root.AddAlertPanel(AbstractRoot.AlertType.Normal, message, new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.OK)));
	}

	private void buyButtonClick()
	{
		int price = AreaData.HomePrice(selectedHome, playerData);
		// Price and money are read again because they may have changed while the dialog was open.
		// For example, price 500 with 499 money does nothing.
		if (0 <= price && price <= playerData.Money)
		{
			playSE("se_buy");
			playerData.AddMoney(-price);
			playerData.ChangeNewHouse(selectedHome, true, true);
			refleshCellList();
		}
	}

	public override void Close()
	{
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Etc);
		base.Close();
	}
}
