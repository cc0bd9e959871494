/*
 * Accumulates points in two counters: local for the current period and total across the whole
 * existence. Both move together on each add. Nothing shown here resets local.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>ポイント（今の期間と存在通算）</summary>
[Serializable]
public partial class EarnedPoints
{
	private int local = 0;
	private int total = 0;

	public int Local { get { return local; } }
	public int Total { get { return total; } }

	/// <summary>加算する。0 なら何もしない</summary>
	public bool AddPoint(int add)
	{
		// Returns false for 0 so callers can tell nothing changed. Negative values are applied to
		// both counters.
		if (add == 0) {
			return false;
		}
		local += add;
		total += add;
		return true;
	}

	public void Save5792()
	{
		SaveManager.Write(local);
		SaveManager.Write(total);
	}

	public static EarnedPoints Load5792()
	{
		EarnedPoints p = new EarnedPoints();
		p.local = SaveManager.ReadInt();
		p.total = SaveManager.ReadInt();
		return p;
	}
}
