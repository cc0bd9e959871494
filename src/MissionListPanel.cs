using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// クエスト一覧
/// </summary>
public class MissionListPanel : AbstractListPanel
{
	/// <summary>PullDownリスト</summary>
	public UIPopupList PullDown;

	/// <summary>ソートの基準</summary>
	private pullDownCategory pullDownValue = pullDownCategory.OrderNew;

	/// <summary>ソート対象種別（PullDown変更を先読みする）</summary>
	private enum pullDownCategory
	{
		/// <summary>受注が遅い順</summary>
		OrderNew,
		/// <summary>受注が早い順</summary>
		OrderOld,
		/// <summary>期日が遅い順</summary>
		FinishFast,
		/// <summary>期日が早い順</summary>
		FinishSlow
	}
	/// <summary>一度目のPullDown変更は読み捨てる</summary>
	private bool isFirstValueChangePullDown = true;

	/// <summary>
	/// MissionListPanel
	/// </summary>
	public MissionListPanel()
		: base()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="closeDelegate"></param>
	public void Initialize(CloseDelegate closeDelegate)
	{
		this.closeDelegate = closeDelegate;

		WorldData.PauseAllAnimals(WorldData.PauseMode.Mission);

		initializePullDown();

		// 共通パーツの追加
		addCommonParts(SystemTextExt.GetText(SystemText.TitleMission), true);

		// キャプション
		setNoCellLabelText(SystemTextExt.GetText(SystemText.MissionListNoCell));

		// 親の初期化
		base.initialize();

		// セルリストの作成
		createCellList();
	}

	/// <summary>
	/// クエスト リストを取得
	/// </summary>
	/// <returns></returns>
	List<QuestData.Current> getQuests()
	{
		// Sorting works on a copy so the player's quest list keeps its acceptance order.
		List<QuestData.Current> quests = playerData.ListCurrentQuest == null ?
			null : new List<QuestData.Current>(playerData.ListCurrentQuest);

		if (quests != null)
		{
			// ソート
			switch (pullDownValue)
			{
				// The stored list is kept in acceptance order, oldest first, so reversing a copy
				// gives newest first without touching the player's own list.
				case pullDownCategory.OrderNew: quests.Reverse(); break;
				case pullDownCategory.OrderOld: /* Do Nothing */ break;
				// FinishFast lists the latest deadline first, FinishSlow the earliest, as the enum
				// comments have them.
				case pullDownCategory.FinishFast: quests.Sort(finishFastSortFunc); break;
				case pullDownCategory.FinishSlow: quests.Sort(finishSlowSortFunc); break;
			}
			return quests;
		}
		return null;
	}

	/// <summary>
	/// 期日が早い順 ソート関数
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <returns></returns>
	static int finishSlowSortFunc(QuestData.Current x, QuestData.Current y)
	{
		// Unlimited quests go after every dated quest; two unlimited quests compare equal.
		if (x.Unlimited)
		{
			return y.Unlimited ? 0 : +1;
		}
		else if (y.Unlimited)
		{
			return -1;
		}
		else
		{
			// Gives ascending LeftDay, e.g. 3 and 7 give -4, so the quest with 3 days left comes
			// first.
			return x.LeftDay - y.LeftDay;
		}
	}

	/// <summary>
	/// 期日が遅い順 ソート関数
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <returns></returns>
	static int finishFastSortFunc(QuestData.Current x, QuestData.Current y)
	{
		// Unlimited quests go before every dated quest, the mirror of finishSlowSortFunc.
		if (x.Unlimited)
		{
			return y.Unlimited ? 0 : -1;
		}
		else if (y.Unlimited)
		{
			return +1;
		}
		else
		{
			// Gives descending LeftDay, e.g. 3 and 7 give 4, so the quest with 7 days left comes
			// first.
			return y.LeftDay - x.LeftDay;
		}
	}

	/// <summary>
	/// セルリストの作成
	/// </summary>
	protected override void createCellList()
	{
		List<QuestData.Current> quests = getQuests();
		if (quests != null)
		{
			for (int i = 0; i < quests.Count; i++)
			{
				QuestData.Current quest = quests[i];
				if (quest != null)
				{
					// Existing cells are reused by index and only missing ones are created. A null
					// quest leaves its slot's old cell showing old data.
					GameObject cellObject = getCell(i);
					if (cellObject == null)
					{
						cellObject = createCell();
					}

					if (cellObject != null)
					{
						MissionListCell cell = cellObject.GetComponent<MissionListCell>();
						if (cell != null)
						{
							cell.Initialize(this, quest);
						}
					}
				}
			}

			// 使われていないセルを削除する
			removeOverCells(quests.Count);
		}

		// キャプションラベルの更新
		updateNoCellLabel();
	}

	/// <summary>
	/// セル リストのリフレッシュ
	/// </summary>
	public override void RefleshCellList()
	{
		// The scroll position is restored a moment later with Invoke, so the new cell layout is in
		// place first.
		createCellList();

		// 位置を復旧する
		Invoke("updateScrollViewPosition", 0.01f);
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public override void Close()
	{
		// Must mirror the PauseAllAnimals call in Initialize with the same PauseMode, or the
		// animals stay paused.
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Mission);

		// デイリー初期化
		WorldData.PlayerData.CancelDailyQuest();

		// 閉じる
		base.Close();
	}

	/// <summary>
	/// 選択
	/// </summary>
	/// <param name="selectCell"></param>
	public void SelectCell(MissionListCell selectCell)
	{
		// クエスト報告
		Root.AddMissionDetailsPanel(selectCell.Quest, reportFinished, startAutoMove);
	}
	
	/// <summary>
	/// クエスト報告終了
	/// </summary>
	void reportFinished()
	{
		RefleshCellList();
		// Saves after every report, because reporting changes the player's quests and rewards.
		WorldData.SavePC(false, true);
	}

	/// <summary>
	/// 自動移動を開始させる
	/// </summary>
	void startAutoMove()
	{
		// クエスト一覧を閉じる
		Close();
	}

	/// <summary>
	/// Button Update クリック
	/// </summary>
	public void UpdateButtonClick()
	{
		playSE("se_ok");

		// 新規クエスト開始
		int newQuestCount = QuestData.StartNewSystemQuest(playerData);
		string script;
		if (newQuestCount>0)
		{
			script = string.Format(SystemTextExt.GetText(SystemText.DailyBegMission), newQuestCount);
			// The list is rebuilt only when new quests were added; otherwise just the alert is
			// shown.
			createCellList();
			refleshScrollView();
		}
		else
		{
			script = SystemTextExt.GetText(SystemText.MissionNoUpdate);
		}
		Root.AddAlertPanel(AbstractRoot.AlertType.Normal, script, new AlertPanel.ButtonParam("OK", gameObject, "alertOKButtonClick", true, AtlasImage.button_foot_green));
	}

	/// <summary>
	/// カテゴリからPullDown表記を取得する
	/// </summary>
	/// <param name="category"></param>
	/// <returns></returns>
	string getPullDownText(pullDownCategory category)
	{
		switch (category)
		{
			case pullDownCategory.OrderNew:
				return SystemTextExt.GetText(SystemText.MissionSortOrderNew);
			case pullDownCategory.OrderOld:
				return SystemTextExt.GetText(SystemText.MissionSortOrderOld);
			case pullDownCategory.FinishFast:
				return SystemTextExt.GetText(SystemText.MissionSortFinishFast);
			case pullDownCategory.FinishSlow:
				return SystemTextExt.GetText(SystemText.MissionSortFinishSlow);
			default:
				return null;
		}
	}

	/// <summary>
	/// PullDownを更新した時の関数
	/// </summary>
	void updatePullDownValue()
	{
		if (PullDown != null && PullDown.value != null)
		{
			string value = PullDown.value.ToString();
			foreach (pullDownCategory category in Enum.GetValues(typeof(pullDownCategory)))
			{
				// The category is found by matching display text, so two categories with the same
				// localized text would always resolve to the first.
				if (value.Equals(getPullDownText(category)))
				{
					pullDownValue = category;
					break;
				}
			}
		}
	}

	/// <summary>
	/// PullDown選択肢を初期化する
	/// </summary>
	void initializePullDown()
	{
		if (PullDown != null)
		{
			PullDown.Clear();
			foreach (pullDownCategory category in Enum.GetValues(typeof(pullDownCategory)))
			{
				PullDown.AddItem(getPullDownText(category));
			}
			// Selects the first item, OrderNew, so the list matches the default pullDownValue.
			PullDown.value = PullDown.items[0];

			updatePullDownValue();
		}
	}

	/// <summary>
	/// PullDownの項目を変更した際に呼び出される関数
	/// </summary>
	public void OnValueChangePullDown()
	{
		// Setting the value in initializePullDown raises one change event. That first event is
		// skipped so the list is not rebuilt twice and no sound plays at open.
		if (isFirstValueChangePullDown)
		{
			isFirstValueChangePullDown = false;
		}
		else
		{
			updatePullDownValue();
			RefleshCellList();
			playSE("se_input");
		}
	}

	/// <summary>
	/// PullDownがクリックされた際に鳴らすSE
	/// </summary>
	public void PullDownButtonClick()
	{
		playSE("se_node");
	}
}
