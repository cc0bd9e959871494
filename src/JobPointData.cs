using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>仕事の種類ごとの仕事ポイント（値がポイント）</summary>
public partial class JobPointData
{
	public enum Type
	{
		None = 0,
	}

	public static int Value(Type type)
	{
		return (int)type;
	}
}
