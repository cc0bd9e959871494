/*
 * Holds happiness changes as enum values: Value returns the number itself, so BrokenHeart means
 * -10.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>幸福度の増減</summary>
public partial class HappyData
{
	/// <summary>値が幸福度の増減になる</summary>
	public enum Type
	{
		BrokenHeart = -10,
	}

	public static int Value(Type type)
	{
		return (int)type;
	}
}
