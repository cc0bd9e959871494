/*
 * Ranks compare by value. Fiance is set to 8, leaving a gap after OldLover, so Fiance and Husband
 * rank highest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>友達ランク（数値が大きいほど親しい）</summary>
public enum FriendRank
{
	DontLike,
	Know,
	Friend,
	GoodFriend,
	BestFriend,
	Lover,
	OldLover,
	Fiance = 8,
	Husband,
}
