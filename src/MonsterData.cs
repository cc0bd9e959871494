/*
 * Creates non-human creatures: one constructor starts a new creature from a date and sets its
 * tribe, and the other passes the tribe to the base for loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>人間以外の生き物</summary>
[Serializable]
public partial class MonsterData : AnimalData
{
	public MonsterData(TribeCode tribe, GameDate today) : base(today)
	{
		Tribe = tribe;
	}

	/// <summary>ロード</summary>
	public MonsterData(TribeCode tribe) : base(tribe)
	{
	}
}
