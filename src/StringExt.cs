/*
 * Adds string-to-enum parsing; Enum.Parse throws on an unknown name, null text or a non-enum T.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>文字列の拡張</summary>
public static partial class StringExt
{
	/// <summary>列挙型の名前として解釈する</summary>
	public static T Parse<T>(this string text)
	{
		return (T)Enum.Parse(typeof(T), text);
	}
}
