/*
 * Each Type's numeric value is its job point award, so Value(Type.Gather) gives 10 and None gives
 * 0. Renumbering a member changes its points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>仕事の種類ごとの仕事ポイント（値がポイント）</summary>
public partial class JobPointData
{
	public enum Type
	{
		None = 0,
		/// <summary>いらない物を売った</summary>
		Sale = 5,
		/// <summary>植物を採った</summary>
		Gather = 10,
		/// <summary>魚を釣った</summary>
		Fishing = 20,
	}

	public static int Value(Type type)
	{
		return (int)type;
	}
}
