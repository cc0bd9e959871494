using System;
using System.Collections.Generic;

/// <summary>
/// 実行中のオフラインアクション (サーバーの答えの active)
/// </summary>
public partial class LoginbonusData
{
	/// <summary>
	/// 早く終わらせるのに要るジェム (残り 10 分ごとに 1)
	/// </summary>
	public const int MinutesPerGem = 10;

	private Dictionary<string, object> json;
	private double leftSec;

	public LoginbonusData(Dictionary<string, object> json, double leftSec)
	{
		this.json = json;
		this.leftSec = leftSec;
	}

	public string GetOfflineTimeText
	{
		get {
			TimeSpan left = TimeSpan.FromSeconds(leftSec);
			return string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
	}

	public int NeedForceEndGem { get { return (int)Math.Ceiling(leftSec / 60.0 / MinutesPerGem); } }

	/// <summary>
	/// 残り (分)
	/// </summary>
	public int LeftMinute { get { return (int)Math.Ceiling(leftSec / 60.0); } }

	/// <summary>
	/// 旅の中身 (OfflineData.OfflineInfo の元)
	/// </summary>
	public object OfflineGift { get { return json.ContainsKey("gift") ? json["gift"] : null; } }
}
