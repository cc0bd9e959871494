/*
 * Tracks premium membership as an expiry time stored as text in PlayerPrefs and compared with the
 * game's current time. Buy extends the expiry by DaysPerItem for each item. It counts from the
 * existing expiry while the player is still a member, and from now otherwise. All remaining-time
 * values are read back from the same stored string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// プレミアム会員 (アイテム 4420 をジェムで買うと 1 個につき 30 日。期限は実時間)
/// </summary>
public static partial class PremiumData
{
	public const int DaysPerItem = 30;

	private const string prefsKey = "premium_limit_date";
	private const string dateFormat = "yyyy-MM-dd HH:mm:ss";

	private static DateTime now { get { return GameSystem.Instance.GetNowDateTime; } }

	/// <summary>
	/// 会員期限
	/// </summary>
	public static DateTime LimitDate
	{
		get {
			string text = PlayerPrefs.GetString(prefsKey);
			DateTime date;
			if (!string.IsNullOrEmpty(text) && DateTime.TryParseExact(text, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) {
				return date;
			}
			// Missing or unparsable text counts as DateTime.MinValue, which is never later than
			// now, so the player is treated as not a member.
			return DateTime.MinValue;
		}
		private set {
			// Written with the invariant culture and the same format the getter parses, so the
			// round trip does not depend on the device locale.
			PlayerPrefs.SetString(prefsKey, value.ToString(dateFormat, CultureInfo.InvariantCulture));
		}
	}

	public static bool IsPremium { get { return now < LimitDate; } }

	/// <summary>
	/// 会員権を買えるか (会員でない時)
	/// </summary>
	public static bool IsBuyPremium { get { return !IsPremium; } }

	public static TimeSpan RemainTimeSpan { get { return IsPremium ? LimitDate - now : TimeSpan.Zero; } }

	/// <summary>
	/// The cast truncates toward zero: 2 days 23 hours reports 2.
	/// </summary>
	public static int RemainTotalDays { get { return (int)RemainTimeSpan.TotalDays; } }

	/// <summary>
	/// 会員権を count 個買った (期限を延ばす)
	/// </summary>
	public static void Buy(int count)
	{
		// Example: with the expiry 10 days ahead, count 2 sets it 70 days ahead; once it has
		// lapsed, count 1 sets it 30 days from now.
		DateTime from = IsPremium ? LimitDate : now;
		LimitDate = from.AddDays(DaysPerItem * count);
	}
}
