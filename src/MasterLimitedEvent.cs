/*
 * One limited-time event with two real-time windows: an announcement window from begin to end and
 * a holding window from hold begin to hold end. Both checks read the game clock on each call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター 期間限定イベント行
/// </summary>
[Serializable]
public partial class MasterLimitedEvent
{
	public enum Kind
	{
		Normal,
		Pvp,
	}

	private uint id;
	private Kind kind;
	private DateTime beginDate;
	private DateTime endDate;
	private DateTime holdBeginDate;
	private DateTime holdEndDate;

	public uint Id { get { return id; } }
	public bool IsPvp { get { return kind == Kind.Pvp; } }

	/// <summary>
	/// 告知期間内か (実時間)
	/// </summary>
	public bool IsActiveDate { get { return isIn(beginDate, endDate); } }

	/// <summary>
	/// 開催期間内か (実時間)
	/// </summary>
	public bool IsHoldingPeriod { get { return isIn(holdBeginDate, holdEndDate); } }

	private static bool isIn(DateTime begin, DateTime end)
	{
		DateTime now = GameSystem.Instance.GetNowDateTime;
		// Begin is inclusive and end is exclusive. Unlike dungeons, a blank date is not treated as
		// open: a blank end becomes DateTime.MinValue, so the check is then always false.
		return begin <= now && now < end;
	}

	public MasterLimitedEvent(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "event_id");
		kind = MasterRow.Enum(json, "kind", Kind.Normal);
		beginDate = MasterRow.Date(json, "begin_date");
		endDate = MasterRow.Date(json, "end_date");
		holdBeginDate = MasterRow.Date(json, "hold_begin_date");
		holdEndDate = MasterRow.Date(json, "hold_end_date");
	}
}
