/*
 * Keeps an in-memory list of scheduled notices instead of registering device notifications; the
 * list is static and shared by all callers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ローカル通知 (端末の通知の代わりに予約を記録する)
/// </summary>
public static partial class NotificateData
{
	public class Notice
	{
		public string Kind;
		public DateTime FireDate;
	}

	private static List<Notice> notices = new List<Notice>();

	public static List<Notice> Notices { get { return notices; } }

	/// <summary>
	/// キャラバンが帰る時の通知 (minutes 分後)。前の予約は置き換える
	/// </summary>
	public static void AddFinishCaravan(int minutes)
	{
		// Only one caravan notice exists at a time: earlier ones are removed, then the new one
		// fires the given number of minutes after the game clock's now.
		notices.RemoveAll(f => f.Kind == "FinishCaravan");
		Notice notice = new Notice();
		notice.Kind = "FinishCaravan";
		notice.FireDate = GameSystem.Instance.GetNowDateTime.AddMinutes(minutes);
		notices.Add(notice);
	}
}
