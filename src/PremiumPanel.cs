/*
 * Shows premium membership status, its limit and remaining time, and item record 4420 with the
 * player's count of it. Info and Induction modes differ only in the caution text and colour shown
 * to non-members. Animals are paused for alerts from Initialize until Close, and the shop button
 * opens the premium ticket shop with Close as its close delegate.
 */
using System;
using UnityEngine;

public class PremiumPanel : AbstractPanel
{
	public enum Mode
	{
		Info,
		Induction
	}

	public GameObject PremiumObject;

	public GameObject NotPremiumObject;

	public UILabel CautionLabel;

	public UILabel DescriptionLabel;

	public UILabel LimitTimeLabel;

	public UILabel RemainTimeLabel;

	public UIButton ShopButton;

	private Mode mode;

	private bool isInfo => this.mode == Mode.Info;

	private bool isInduction => this.mode == Mode.Induction;

	public void Initialize(Mode mode, AbstractPanel.CloseDelegate closeDelegate = null)
	{
		base.initialize();
		this.mode = mode;
		this.closeDelegate = closeDelegate;
		WorldData.PauseAllAnimals(WorldData.PauseMode.Alert);
		MasterItem itemRecord = Master.GetItemRecord(4420u);
		// Every object and label below is set only when the item record exists.
		if (itemRecord != null)
		{
			bool isPremium = PremiumData.IsPremium;
			if (PremiumObject != null)
			{
				PremiumObject.SetActive(isPremium);
			}
			if (NotPremiumObject != null)
			{
				NotPremiumObject.SetActive(!isPremium);
			}
			ItemInfoDrawer itemInfoDrawer = GetComponent<ItemInfoDrawer>();
			if (itemInfoDrawer != null)
			{
				itemInfoDrawer.Initialize(itemRecord.Id, playerData.CountItem(itemRecord.Id));
			}
			if (CautionLabel != null)
			{
				if (isPremium)
				{
					CautionLabel.text = null;
				}
				else
				{
					// Induction mode uses the warning colour and its own caution text, while Info
					// mode uses the default colour.
					CautionLabel.text = ((!isInfo) ? SystemTextExt.GetText(SystemText.PremiumNotMemberInductionCaution) : SystemTextExt.GetText(SystemText.PremiumNotMemberInfoCaution));
					CautionLabel.color = ((!isInfo) ? AbstractRoot.WarningTextColor : AbstractRoot.DefaultTextColor);
				}
			}
			DateTime limitDate = PremiumData.LimitDate;
			if (LimitTimeLabel != null)
			{
				// The formatted limit date goes through GameSystem.ChangeFormatDateStringJST2EST
				// before display.
				LimitTimeLabel.text = string.Format(SystemTextExt.GetText(SystemText.PremiumLimitTime), GameSystem.ChangeFormatDateStringJST2EST(GameSystem.Date2String(limitDate), false));
			}
			if (DescriptionLabel != null)
			{
				if (isPremium)
				{
					DescriptionLabel.text = SystemTextExt.GetText(SystemText.PremiumMemberDescription);
				}
				else
				{
					DescriptionLabel.text = string.Format(SystemTextExt.GetText(SystemText.PremiumNotMemberDescription), itemRecord.Name);
				}
			}
			if (RemainTimeLabel != null)
			{
				TimeSpan remainTimeSpan = PremiumData.RemainTimeSpan;
				// Only the day, hour and minute parts are shown; e.g. 1 day 2:30:45 shows 1, 2 and
				// 30, dropping the seconds.
				RemainTimeLabel.text = string.Format(SystemTextExt.GetText(SystemText.PremiumRemainTime), remainTimeSpan.Days, remainTimeSpan.Hours, remainTimeSpan.Minutes);
			}
			if (ShopButton != null)
			{
				ShopButton.gameObject.SetActive(PremiumData.IsBuyPremium);
			}
		}
	}

	public override void Close()
	{
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Alert);
		base.Close();
	}

	public void ShopButtonClick()
	{
		playSE("se_ok");
		// Passing Close means this panel closes when the shop runs its close delegate.
		Root.AddShopPanel(ShopData.PremiumTicketChargesShopId, Close);
	}
}
