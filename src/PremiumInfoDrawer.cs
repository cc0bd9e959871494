/*
 * Shows premium membership objects and the remaining days, rechecking PremiumData every second
 * through an Invoke that reschedules itself and first runs from Start.
 */
using UnityEngine;
using System;

/// <summary>
/// プレミアム会員情報描画クラス.
/// </summary>
public class PremiumInfoDrawer : MonoBehaviour
{
	/// <summary>プレミアム会員時に表示するオブジェクト.</summary>
	public GameObject[] PremiumObjects;

	/// <summary>残り日数ラベル.</summary>
	public UILabel DaysLabel;

	/// <summary>残り日数ゲージ.</summary>
	public SpriteGauge DaysGauge;

	/// <summary>残り日数キャッシュ.</summary>
	private int cacheLeftDays = -1;

	/// <summary>
	/// 起動.
	/// </summary>
	private void Start()
	{
		this.updateInfo();
	}

	/// <summary>
	/// 情報更新.
	/// </summary>
	private void updateInfo()
	{
		// ★残り日数更新.
		int remainDays = PremiumData.RemainTotalDays;
		if (PremiumData.IsPremium)
		{
			// An active membership counts one extra day; for example, 0 remaining total days still
			// shows 1.
			remainDays++;
		}

		// The UI is touched only when the day count changes; while hidden, the labels keep their
		// old values.
		if (cacheLeftDays != remainDays)
		{
			cacheLeftDays = remainDays;
			bool isEnable = remainDays > 0;
			if (PremiumObjects != null)
			{
				foreach (GameObject premiumObject in PremiumObjects)
				{
					if (premiumObject != null)
					{
						premiumObject.SetActive(isEnable);
					}
				}
			}

			if (isEnable)
			{
				if (DaysLabel != null)
				{
					DaysLabel.text = remainDays.ToString();
				}
				if (DaysGauge != null)
				{
					// The gauge is capped at DaysPerItem; for example, 45 days with 30 per item
					// shows a full 30/30.
					DaysGauge.SetValue(Math.Min(remainDays, PremiumData.DaysPerItem), PremiumData.DaysPerItem);
				}
			}
		}
		Invoke("updateInfo", 1);
	}
}
