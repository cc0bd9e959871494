/*
 * Shows the offline button and its background while OfflineData allows checking, and fills a gauge
 * with elapsed time while an offline action is active; procUpdate limits the refresh to once every
 * half second.
 */
using UnityEngine;

/// <summary>
/// オフラインのボタンと残り時間ゲージ表示.
/// </summary>
public class OfflineActionTimeDrawer : MonoBehaviour
{
	/// <summary>ゲージ背景.</summary>
	public UISprite BackGround;

	/// <summary>ボタン.</summary>
	public UIButton Button;

	/// <summary>残り時間ゲージ.</summary>
	public AbstractGauge TimeGauge;

	private const float waitTimerMax = 0.5f;
	/// <summary>
	/// Starts full so the call from Start refreshes at once instead of after half a second.
	/// </summary>
	private float waitTimer = waitTimerMax;

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
		procUpdate();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// 負荷軽減のため、処理を間引く.
		procUpdate();
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	private void procUpdate()
	{
		waitTimer += Time.deltaTime;
		if (waitTimer >= waitTimerMax)
		{
			updateButton();
			updateTimeGauge();
			waitTimer = 0;
		}
	}

	/// <summary>
	/// ボタン更新.
	/// </summary>
	private void updateButton()
	{
		bool enable = OfflineData.IsCheckEnable;
		if (Button != null)
		{
			Button.gameObject.SetActive(enable);
		}

		if (BackGround != null)
		{
			BackGround.gameObject.SetActive(enable);
		}
	}
	
	/// <summary>
	/// ゲージ更新.
	/// </summary>
	private void updateTimeGauge()
	{
		if (OfflineData.IsCheckEnable && OfflineData.IsOfflineActive)
		{
			TimeGauge.gameObject.SetActive(true);
			double max = OfflineData.GetFinishMaxSec;
			// Elapsed seconds are derived from the total and the remaining time; for example, 3600
			// total with 900 left fills 2700 of 3600.
			double elapsed = max - OfflineData.LeftFinishSec;
			TimeGauge.SetValue((float)elapsed, (float)max, false);
		}
		else
		{
			TimeGauge.gameObject.SetActive(false);
		}
	}
}
