/*
 * Caches the server's answer about offline caravan trips and derives the running trip and the list
 * of orderable trips from it. Check must complete before the other members return anything, since
 * they all read the cached dictionary. Clean drops the cache so the next use must ask again. Times
 * are kept in server time: the server's clock is stored with the local time it arrived, and the
 * local time elapsed since then is added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// オフラインアクション (キャラバン)。サーバーの gift.php OfflineCheck の答えを持つ
/// </summary>
public partial class OfflineData
{
	/// <summary>
	/// Used both to parse server dates and to format GetFinishedTime, so the two stay in the same
	/// format.
	/// </summary>
	private const string dateFormat = "yyyy-MM-dd HH:mm:ss";

	private static Dictionary<string, object> cache;
	private static DateTime serverDate;
	private static DateTime checkedAt;

	private static DateTime now { get { return GameSystem.Instance.GetNowDateTime; } }

	/// <summary>
	/// サーバー時刻で今
	/// </summary>
	private static DateTime serverNow { get { return serverDate + (now - checkedAt); } }

	public static DateTime ParseDate(string text)
	{
		// Null or empty text becomes DateTime.MaxValue, so a missing date behaves as never
		// reached. Text not in this format throws a FormatException.
		return string.IsNullOrEmpty(text) ? DateTime.MaxValue : DateTime.ParseExact(text, dateFormat, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// サーバーに問い合わせる (答えが来たら done)
	/// </summary>
	public static void Check(Action done)
	{
		new BonusRequest(BonusRequest.GiftMode.OfflineCheck, (HttpRequest req) => {
			cache = req.Response;
			serverDate = ParseDate(MasterRow.Str(cache, "server_date"));
			// Stored together with serverDate so that serverNow can add the local time elapsed. A
			// server date of 12:00:00 received at local 10:00:00 gives 12:05:00 at local 10:05:00.
			checkedAt = now;
			if (done != null) {
				done();
			}
		}, null);
	}

	/// <summary>
	/// 持っている答えを捨てる (次は問い合わせ直す)
	/// </summary>
	public static void Clean()
	{
		// Only the cached answer is dropped; serverDate and checkedAt keep their last values.
		cache = null;
	}

	public static bool IsCheckEnable { get { return cache != null; } }

	/// <summary>
	/// The running trip is the "active" entry of the answer; without that entry IsOfflineActive is
	/// false.
	/// </summary>
	private static Dictionary<string, object> active { get { return cache != null && cache.ContainsKey("active") ? (Dictionary<string, object>)cache["active"] : null; } }

	public static bool IsOfflineActive { get { return active != null; } }

	/// <summary>
	/// 実行中の旅の全体秒数
	/// </summary>
	public static double GetFinishMaxSec
	{
		// Measures the running trip from start to end: 10:00:00 to 11:30:00 gives 5400 seconds.
		get { return IsOfflineActive ? (ParseDate(MasterRow.Str(active, "end_date")) - ParseDate(MasterRow.Str(active, "start_date"))).TotalSeconds : 0; }
	}

	/// <summary>
	/// 実行中の旅の残り秒数
	/// </summary>
	public static double LeftFinishSec
	{
		// Counted from serverNow to the trip's end, and never below 0 once the end has passed.
		get { return IsOfflineActive ? Math.Max(0, (ParseDate(MasterRow.Str(active, "end_date")) - serverNow).TotalSeconds) : 0; }
	}

	/// <summary>
	/// 実行中の旅 (なければ null)
	/// </summary>
	public static LoginbonusData Active
	{
		// Builds a new LoginbonusData on every read, using the seconds remaining at that moment.
		get { return IsOfflineActive ? new LoginbonusData(active, LeftFinishSec) : null; }
	}

	/// <summary>
	/// 注文できる旅の一覧
	/// </summary>
	public static List<OfflineInfo> ListALL
	{
		get {
			List<OfflineInfo> list = new List<OfflineInfo>();
			if (cache != null && cache.ContainsKey("offline")) {
				// Each value of the "offline" dictionary becomes one OfflineInfo.
				foreach (object row in ((Dictionary<string, object>)cache["offline"]).Values) {
					list.Add(new OfflineInfo(row));
				}
			}
			return list;
		}
	}

	/// <summary>
	/// 旅一つ
	/// </summary>
	public partial class OfflineInfo
	{
		private uint id;
		private ArticleType kind;
		private uint itemId;
		private int count;
		private int gold;
		private int minutes;
		private ItemData materialItem1;
		private ItemData materialItem2;
		private DateTime endDate;
		private string warningText;

		public OfflineInfo(object data)
		{
			Dictionary<string, object> json = (Dictionary<string, object>)data;
			id = MasterRow.UInt(json, "offline_id");
			kind = MasterRow.Enum(json, "kind", ArticleType.Item);
			itemId = MasterRow.UInt(json, "item");
			// A count of 0 or less is raised to 1.
			count = Math.Max(1, MasterRow.Int(json, "count"));
			gold = MasterRow.Int(json, "gold");
			minutes = MasterRow.Int(json, "minutes");
			materialItem1 = new ItemData(MasterRow.UInt(json, "material_item_id_1"), MasterRow.Int(json, "material_num_1"));
			materialItem2 = new ItemData(MasterRow.UInt(json, "material_item_id_2"), MasterRow.Int(json, "material_num_2"));
			endDate = ParseDate(MasterRow.Str(json, "end_date"));
			warningText = MasterRow.Str(json, "warning");
			// An empty warning becomes null, so callers can test for a warning with a single null
			// check.
			if (string.IsNullOrEmpty(warningText)) {
				warningText = null;
			}
		}

		public uint ID { get { return id; } }
		public ArticleType Kind { get { return kind; } }
		public uint ItemId { get { return itemId; } }
		public int Count { get { return count; } }
		public int Gold { get { return gold; } }
		public int Minutes { get { return minutes; } }
		/// <summary>
		/// Shows minutes as hours and two-digit minutes: 125 gives "2:05" and 45 gives "0:45".
		/// </summary>
		public string Time { get { return string.Format("{0}:{1:00}", minutes / 60, minutes % 60); } }
		public DateTime EndDate { get { return endDate; } }
		public string WarningText { get { return warningText; } }

		/// <summary>
		/// 今注文すると終わる時刻 (サーバー時刻)
		/// </summary>
		public string GetFinishedTime { get { return serverNow.AddMinutes(minutes).ToString(dateFormat, CultureInfo.InvariantCulture); } }

		public ItemData MaterialItem1 { get { return materialItem1; } }
		public ItemData MaterialItem2 { get { return materialItem2; } }
		/// <summary>
		/// A material slot with no item counts as held: its count reads 0 and its IsHaveMaterial
		/// check is true.
		/// </summary>
		public int HaveMaterialNum1 { get { return materialItem1.IsExist ? WorldData.PlayerData.CountItem(materialItem1.Id) : 0; } }
		public int HaveMaterialNum2 { get { return materialItem2.IsExist ? WorldData.PlayerData.CountItem(materialItem2.Id) : 0; } }
		public bool IsHaveMaterialItem1 { get { return !materialItem1.IsExist || HaveMaterialNum1 >= materialItem1.Count; } }
		public bool IsHaveMaterialItem2 { get { return !materialItem2.IsExist || HaveMaterialNum2 >= materialItem2.Count; } }

		/// <summary>
		/// 注文できるか (お金と素材が足り、期限内で、旅の最中でない)
		/// </summary>
		public bool IsBuy
		{
			get {
				// Every condition must hold: no trip running, server time before the trip's end
				// date, enough money for the gold cost, and both materials in hand. A missing end
				// date parses to MaxValue and never blocks an order.
				return !IsOfflineActive && serverNow < endDate && WorldData.PlayerData.Money >= gold && IsHaveMaterialItem1 && IsHaveMaterialItem2;
			}
		}
	}
}
