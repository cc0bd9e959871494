/*
 * A dialog that offers to end an offline action early for gems. It shows the remaining time, the
 * gem cost, the balance after paying and the reward through the required drawer, and it calls the
 * caller's delegate once when the player can afford the cost. Any change in gem count, including
 * one after the gem shop, reruns updateLabel and updateButton so the cost display and the visible
 * button stay in step.
 */
using UnityEngine;

/// <summary>
/// オフライン時間加速確認ダイアログクラス.
/// </summary>
[RequireComponent(typeof(OfflineActionInfoDrawer))]
public class OfflineActionRemainTimePanel : AbstractPanel
{
	public delegate void ForceEndDelegate(LoginbonusData data);
	protected ForceEndDelegate forceEndDelegate;
	
	/// <summary>残り時間ラベル.</summary>
	public UILabel RemainTimeLabel;

	/// <summary>ジェムの所持数.</summary>
	public GemCountLabel GemCountLabel;

	/// <summary>必要数ラベル.</summary>
	public UILabel NeedGemLabel;

	/// <summary>即表示ボタン.</summary>
	public UIButton ForceEndButton;

	/// <summary>ジェム購入ボタン.</summary>
	public UIButton BuyGemButton;

	/// <summary>購入後のジェム数ラベル.</summary>
	public UILabel AfterGemLabel;

	/// <summary>警告文言ラベル.</summary>
	public UILabel WarningLabel;

	private LoginbonusData data;
	private OfflineData.OfflineInfo info;

	/// <summary>
	/// 所持数.
	/// </summary>
	public int haveCount { get { return ValbenixGem.GetGemCount(); } }

	/// <summary>
	/// 必要数.
	/// </summary>
	private int needCount { get { return data == null ? 0 : data.NeedForceEndGem; } }

	/// <summary>
	/// 購入可能か.
	/// </summary>
	private bool isBuy { get { return haveCount >= needCount; } }
	
	/// <summary>
	/// データ設定.
	/// </summary>
	public void Initialize(LoginbonusData data, ForceEndDelegate forceEndDelegate)
	{
		ValbenixGem.SetReady();
		this.data = data;
		this.forceEndDelegate = forceEndDelegate;
		base.initialize();
		
		// 残り時間ラベル.
		if (RemainTimeLabel != null)
		{
			RemainTimeLabel.text = string.Format(SystemText.RemainTimeFormat.GetText(), data.GetOfflineTimeText);
		}
		
		if (GemCountLabel != null)
		{
			// Registers gemCountChanged so labels and buttons refresh whenever the gem count
			// changes.
			GemCountLabel.Initialize(null, gemCountChanged);
		}

		// 必要数ラベル.
		if (NeedGemLabel != null)
		{
			NeedGemLabel.text = string.Format(SystemText.OfflineActionNeedGem.GetText(), needCount);
		}
		updateLabel();
		updateButton();
		
		// The reward drawn below is built from the bonus data's OfflineGift rather than passed in.
		info = new OfflineData.OfflineInfo(data.OfflineGift);
		OfflineActionInfoDrawer drawer = base.GetComponent<OfflineActionInfoDrawer>();
		if (drawer != null)
		{
			drawer.Initialize(info);
		}
	}

	/// <summary>
	/// ラベル更新.
	/// </summary>
	private void updateLabel()
	{
		// The balance after paying; for example, 10 held and 15 needed gives -5, which sets the
		// warning colour and shortage text, hides the force-end button and shows the buy-gem
		// button.
		int after = ValbenixGem.GetGemCount() - needCount;

		if (AfterGemLabel != null)
		{
			AfterGemLabel.text = after.ToString();
			AfterGemLabel.color = after >= 0 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
		}

		if (WarningLabel != null)
		{
			WarningLabel.text = after >= 0 ? null : SystemText.WarningGemShortage.GetText();
		}
	}

	/// <summary>
	/// ボタン更新.
	/// </summary>
	private void updateButton()
	{
		if (ForceEndButton != null)
		{
			// When both buttons are assigned, exactly one of them is visible, chosen by isBuy.
			ForceEndButton.gameObject.SetActive(isBuy);
		}
		if (BuyGemButton != null)
		{
			BuyGemButton.gameObject.SetActive(!isBuy);
		}
	}

	/// <summary>
	/// ジェム数変更した時.
	/// </summary>
	private void gemCountChanged()
	{
		updateLabel();
		updateButton();
	}

	/// <summary>
	/// 閉じるボタンクリック時.
	/// </summary>
	public override void CloseButtonClick()
	{
		playSE("se_cancel");
		this.Close();
	}

	/// <summary>
	/// 決定ボタンクリック時.
	/// </summary>
	public void ForceEndButtonClick()
	{
		// Rechecked because the gem count may have changed since the buttons were last updated.
		if (isBuy)
		{
			playSE("se_ok");
			if (forceEndDelegate != null)
			{
				forceEndDelegate(data);
				forceEndDelegate = null;
			}
			
			this.Close();
		}
	}

	/// <summary>
	/// 購入ボタンクリック時.
	/// </summary>
	public void BuyGemButtonClick()
	{
		if (!isBuy)
		{
			playSE("se_ok");
			// gemCountChanged is passed on so this dialog refreshes after gems are bought.
			Root.AddGemBuyListPanel(gemCountChanged);
		}
	}
}
