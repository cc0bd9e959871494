/*
 * Shows the report screen for one finished quest: Initialize hands the quest and playerData to the
 * required QuestInfoDrawer, Start plays a sound, and Close refreshes the area main panel's buttons
 * for the warp-unlock quest.
 */
using UnityEngine;

/// <summary>
/// クエスト報告
/// </summary>
[RequireComponent(typeof(QuestInfoDrawer))]
public class MissionReportPanel : AbstractPanel
{

	/// <summary>
	/// 起動
	/// </summary>
	void Start()
	{
		playSE("se_get");
	}

	/// <summary>対象クエスト</summary>
	QuestData.Current quest;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="quest"></param>
	/// <param name="closeDelegate"></param>
	public void Initialize(QuestData.Current quest, CloseDelegate closeDelegate)
	{
		this.quest = quest;
		this.closeDelegate = closeDelegate;

		// 各情報の表示
		QuestInfoDrawer drawer = GetComponent<QuestInfoDrawer>();
		if (drawer != null)
		{
			drawer.Initialize(playerData, quest);
		}

		// 親の初期化
		base.initialize();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public override void Close()
	{
		if (quest != null)
		{
			// Only for that quest id; the cast to AreaRoot throws InvalidCastException if Root is
			// another root type.
			if (quest.QuestID == QuestData.UnlockWarpButtonQuestId)
			{
				((AreaRoot)Root).MainPanel.RefleshButton();
			}
		}

		// 閉じる
		base.Close();
	}

	/// <summary>
	/// 会話の見栄えを調整
	/// </summary>
	public void AdjustTalk()
	{
		Transform maskTransform = transform.FindChild("MaskCollider");
		if (maskTransform != null)
		{
			UISprite sprite = maskTransform.GetComponent<UISprite>();
			if (sprite != null)
			{
				// 1/255 is the smallest step above zero in an 8-bit alpha.
				sprite.alpha = 1.0f / (byte)255;
			}
		}

		Transform windowTransform = transform.FindChild("Window");
		if (windowTransform != null)
		{
			Vector3 pos = windowTransform.localPosition;
			pos.y = -115;
			windowTransform.localPosition = pos;
		}

		// パネルを一時的に閉じて文章送りのクリック対策
		PanelEnabled = false;
		// Invoke finds delayPanelEnable by name, so renaming it stops the panel from re-enabling
		// after half a second.
		Invoke("delayPanelEnable", 0.5f);
	}

	void delayPanelEnable()
	{
		PanelEnabled = true;
	}
}
