/*
 * Shows one offline entry through the required OfflineActionInfoDrawer and, when the player
 * confirms, passes that entry to the caller's delegate and closes; Initialize must run first so
 * the entry and delegate are set.
 */
using UnityEngine;

/// <summary>
/// オフライン狩の購入確認ダイアログクラス.
/// </summary>
[RequireComponent(typeof(OfflineActionInfoDrawer))]
public class OfflineActionConfirmPanel : AbstractPanel
{
	public delegate void DecisionDelegate(OfflineData.OfflineInfo info);
	protected DecisionDelegate decisionDelegate;

	public UIButton DecisionButton;

	/// <summary>★設定すべきデータ.</summary>
	private OfflineData.OfflineInfo info;
	
	/// <summary>
	/// データ設定.
	/// </summary>
	public void Initialize(OfflineData.OfflineInfo info, DecisionDelegate decisionDelegate)
	{
		base.initialize();
		this.info = info;
		this.decisionDelegate = decisionDelegate;

		OfflineActionInfoDrawer drawer = base.GetComponent<OfflineActionInfoDrawer>();
		if (drawer != null)
		{
			drawer.Initialize(info);
		}

		if (DecisionButton != null)
		{
			// The decision button is clickable only when info.IsBuy is true.
			DecisionButton.isEnabled = info.IsBuy;
		}
	}

	/// <summary>
	/// 決定ボタンクリック時.
	/// </summary>
	public void DecisionButtonClick()
	{
		playSE("se_ok");
		if (decisionDelegate != null)
		{
			decisionDelegate(info);
			// Cleared after the call so a repeated click cannot fire the purchase twice.
			decisionDelegate = null;
		}

		this.Close();
	}
}
