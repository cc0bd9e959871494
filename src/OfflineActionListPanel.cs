/*
 * Lists the offline entries the player can buy and runs the purchase. Initialize pauses world
 * animals and builds one cell per entry, sorted by ID and skipping weapons and skills already
 * owned; Close resumes the animals. A cell click opens the confirm dialog, and its decision sends
 * a BonusRequest. On success the price and materials are subtracted locally, caches and
 * notifications are updated, and a server save runs before the panel closes and reopens the list.
 * A failed request shows an alert whose button closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// オフラインミッションリストパネル.
/// </summary>
public class OfflineActionListPanel : AbstractListPanel
{
	/// <summary>所持金表示.</summary>
	public UILabel MoneyLabel;
	
	/// <summary>
	/// Holds the open confirm dialog so SelectCell opens at most one; Unity's overloaded null
	/// comparison also reports a destroyed GameObject as null.
	/// </summary>
	private GameObject confirmPanel;
	/// <summary>
	/// The entry being bought, kept from the start of the request until its success callback.
	/// </summary>
	private OfflineData.OfflineInfo currentInfo;

	/// <summary>
	/// パネル有効時の処理.
	/// </summary>
	protected override void setPanelEnabled(bool enabled)
	{
		base.setPanelEnabled(enabled);
		if (enabled)
		{
			if (ScrollView != null)
			{
				// Re-enabling the panel resets the scroll view position.
				ScrollView.ResetPosition();
			}
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(AbstractPanel.CloseDelegate closeDelegate = null)
	{
		this.closeDelegate = closeDelegate;
		this.addCommonParts(SystemText.Shop6.GetText(), true, true);

		base.initialize();

		if (MoneyLabel != null)
		{
			MoneyLabel.text = string.Format(SystemText.HaveMoneyFormat.GetText(), this.playerData.Money);
		}

		WorldData.PauseAllAnimals(WorldData.PauseMode.Shop);
		createCellList();

		if (playerData.IsCompletedQuest(QuestData.UnlockShopGuideQuestId))
		{
			Root.AddShopGuidePanel(MasterLocalNotice.CategoryType.Shop6);
		}
	}

	/// <summary>
	/// 破棄時処理.
	/// </summary>
	public override void Close()
	{
		// Balances the Shop pause made in Initialize.
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Shop);
		base.Close();
	}

	/// <summary>
	/// エラーアラートを閉じた時.
	/// </summary>
	protected void errorAlertCloseButtonClick()
	{
		playSE("se_cancel");
		Close();
	}

	/// <summary>
	/// セルリスト作成.
	/// </summary>
	protected override void createCellList()
	{
		List<OfflineData.OfflineInfo> infoList = OfflineData.ListALL;

		if (infoList != null && infoList.Count > 0)
		{
			// ★追加順目でソート.
			infoList.Sort(delegate(OfflineData.OfflineInfo x, OfflineData.OfflineInfo y)
			{
				// Ascending by ID; for example, IDs 7, 2, 5 become 2, 5, 7.
				return (int)(x.ID - y.ID);
			});

			// リストセル作成.
			foreach (OfflineData.OfflineInfo info in infoList)
			{
				// 武器と能力だけ、所持していたらリストに出さない.
				bool isOwned = false;
				// Only weapons and skills are filtered by ownership; entries of other kinds are
				// always listed.
				if (info.Kind == ArticleType.Weapon && playerData.IsHaveWeapon(info.ItemId))
				{
					isOwned = true;
				}
				else if (info.Kind == ArticleType.Skill && playerData.IsHaveSkill(info.ItemId))
				{
					isOwned = true;
				}
				if (isOwned)
				{
					continue;
				}

				// セル作成.
				GameObject cellObject = createCell();
				if (cellObject != null)
				{
					OfflineActionListCell cell = cellObject.GetComponent<OfflineActionListCell>();
					if (cell != null)
					{
						cell.Initialize(this, info);
					}
				}
			}
		}
	}

	/// <summary>
	/// セルが選択された時.
	/// </summary>
	public void SelectCell(OfflineActionListCell cell)
	{
		if (confirmPanel == null)
		{
			OfflineData.OfflineInfo info = cell.Info;
			if (info != null)
			{
				confirmPanel = Root.AddOfflineActionConfirmPanel(info, startBonusRequest);
				playSE("se_winopen");
			}
		}
	}

	/// <summary>
	/// ボーナス取得リクエスト開始.
	/// </summary>
	public void startBonusRequest(OfflineData.OfflineInfo info)
	{
		currentInfo = info;
		// Stays disabled while the request is in flight; on success it remains disabled through
		// the save, which then closes the panel.
		this.PanelEnabled = false;

		HttpRequest.SuccessDelegate successCallback = this.successBonusRequest;
		HttpRequest.ErrorDelegate errorCallback = this.errorBonusRequest;

		new BonusRequest(info.ID, currentInfo.GetFinishedTime, successCallback, errorCallback);
		playSE("se_ok");
	}

	/// <summary>
	/// ボーナス取得リクエスト成功時.
	/// </summary>
	private void successBonusRequest(HttpRequest req)
	{
		OfflineData.OfflineInfo info = currentInfo;
		if (info != null)
		{
			// The price and any used materials are deducted locally only after the server accepts
			// the request, and startServerSave then persists the change.
			this.playerData.AddMoney(-info.Gold);
			if (info.MaterialItem1.IsExist)
			{
				this.playerData.AddItem(info.MaterialItem1.Id, -info.MaterialItem1.Count);
			}
			if (info.MaterialItem2.IsExist)
			{
				this.playerData.AddItem(info.MaterialItem2.Id, -info.MaterialItem2.Count);
			}
			if (playerData.IsView)
			{
				playerData.HumanObject.UpdateHandItem();
			}
			WorldData.CleanOfflineCache();
			ValbenixKPI.SendOrderCaravan(info.ID);
			NotificateData.AddFinishCaravan(info.Minutes);
			startServerSave();
		}
	}
	
	/// <summary>
	/// ボーナス取得リクエスト失敗時.
	/// </summary>
	private void errorBonusRequest(HttpRequest req)
	{
		Root.AddAlertPanel(
			AbstractRoot.AlertType.Normal,
			SystemText.OfflineActionError.GetText(),
			new AlertPanel.ButtonParam[] { new AlertPanel.ButtonParam(SystemText.OK.GetText(), this.gameObject, "errorAlertCloseButtonClick", true, AtlasImage.button_foot_green) },
			null, true);
	}

	/// <summary>
	/// サーバーセーブ開始.
	/// </summary>
	private void startServerSave()
	{
		this.PanelEnabled = false;
		GameSystem.Instance.StartSaveProc(this.cbSaveOk, this.cbSaveNg, true, true) ;
	}
	
	/// <summary>
	/// サーバーセーブ完了後処理.
	/// </summary>
	private void cbSaveOk()
	{
		this.Close();
		// Closes this panel and asks Root to open the list again; a failed save only closes it.
		Root.OpenOfflineActionList(false);
	}
	
	/// <summary>
	/// サーバーセーブ失敗後処理.
	/// </summary>
	private void cbSaveNg()
	{
		this.Close();
	}
}
