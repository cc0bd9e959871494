/*
 * Keeps state for judging transition conditions: a shared table of bool delegates and per-instance
 * histories of calls and results.
 */
using UnityEngine;

public partial class TalkCondition
{
	//遷移の条件を判定するためのテーブル
	private static funcDelegate[] funcTables;
	/// <summary>
	/// 32 matches the bit width of each uint in the flag arrays.
	/// </summary>
	private const int bitsPerWord = 32;
	private uint[] flagCall;//一度呼び出した関数の履歴
	private uint[] flagResult;//関数の実行結果の履歴

	private AnimalData speaker;
	private AnimalData listener;

	private static AreaName[] zone_temples;

	private static int[] battleDays;
	public const int GoldArena = 120;
	public const int GoldTraining = 60;

	public delegate bool funcDelegate();
}
