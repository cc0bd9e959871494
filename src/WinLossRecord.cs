/*
 * Counts wins and games over all tournaments and tracks how far the current tournament went. Entry
 * or Seed starts a tournament, and each IncWin or IncLoss then moves the result on by one stage.
 * Save5792 and Load5792 write and read the two counters and the result, the result as a byte.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>試合の成績。Result は勝ち進んだ段階（数値が大きいほど上）</summary>
[Serializable]
public partial class WinLossRecord
{
	/// <summary>
	/// Order matters: a larger value means a further stage, and the value is saved as a byte.
	/// </summary>
	public enum ResultCode
	{
		None,
		FirstLose,
		FirstWin,
		SecondLose,
		SecondWin,
		SemifinalLose,
		SemifinalWin,
		FinishSecond,
		Champion,
	}

	private int win = 0;
	private int all = 0;
	private ResultCode result = ResultCode.None;

	public int Win { get { return win; } }
	public int All { get { return all; } }
	public ResultCode Result { get { return result; } }

	/// <summary>大会に出る</summary>
	public void Entry()
	{
		// Only the result resets; Win and All keep counting across every tournament.
		result = ResultCode.None;
	}

	/// <summary>シード：一回戦は勝ったことにする</summary>
	public void Seed()
	{
		result = ResultCode.FirstWin;
	}

	public void IncWin()
	{
		win++;
		all++;
		// The loss stages, FinishSecond and Champion have no case, so once one is reached only the
		// counters change. After Seed, a win gives SecondWin and a following loss gives
		// SemifinalLose, with Win 1 and All 2.
		switch (result) {
		case ResultCode.None:			result = ResultCode.FirstWin; break;
		case ResultCode.FirstWin:		result = ResultCode.SecondWin; break;
		case ResultCode.SecondWin:		result = ResultCode.SemifinalWin; break;
		case ResultCode.SemifinalWin:	result = ResultCode.Champion; break;
		}
	}

	public void IncLoss()
	{
		all++;
		switch (result) {
		case ResultCode.None:			result = ResultCode.FirstLose; break;
		case ResultCode.FirstWin:		result = ResultCode.SecondLose; break;
		case ResultCode.SecondWin:		result = ResultCode.SemifinalLose; break;
		case ResultCode.SemifinalWin:	result = ResultCode.FinishSecond; break;
		}
	}

	public void Save5792()
	{
		SaveManager.Write(win);
		SaveManager.Write(all);
		SaveManager.Write((byte)result);
	}

	public static WinLossRecord Load5792()
	{
		WinLossRecord r = new WinLossRecord();
		r.win = SaveManager.ReadInt();
		r.all = SaveManager.ReadInt();
		r.result = (ResultCode)SaveManager.ReadByte();
		return r;
	}
}
