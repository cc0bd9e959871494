/*
 * Reads typed values out of a row dictionary whose cells are text. Every reader goes through Str,
 * so a missing key, a null cell or an empty cell gives a fixed default. Badly formed text, by
 * contrast, makes the parse throw.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター行の値読み出し (行の値はすべて文字列)
/// </summary>
public static class MasterRow
{
	public static string Str(Dictionary<string, object> json, string key)
	{
		object value;
		if (json.TryGetValue(key, out value) && value != null) {
			// A value that is not a string is turned into text with ToString, so a boxed number
			// also reads correctly.
			return value as string ?? value.ToString();
		}
		return null;
	}

	public static int Int(Dictionary<string, object> json, string key)
	{
		string s = Str(json, key);
		// Non-numeric text makes Int32.Parse throw; for example, "12" gives 12 and "" gives 0.
		return string.IsNullOrEmpty(s) ? 0 : Int32.Parse(s);
	}

	public static uint UInt(Dictionary<string, object> json, string key)
	{
		string s = Str(json, key);
		return string.IsNullOrEmpty(s) ? 0u : UInt32.Parse(s);
	}

	public static float Float(Dictionary<string, object> json, string key)
	{
		string s = Str(json, key);
		return string.IsNullOrEmpty(s) ? 0f : Single.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	public static bool Bool(Dictionary<string, object> json, string key)
	{
		string s = Str(json, key);
		// Any other text, including "TRUE" or "yes", reads as false.
		return s == "1" || s == "true" || s == "True";
	}

	/// <summary>
	/// 列挙値 (空なら既定値)
	/// </summary>
	public static T Enum<T>(Dictionary<string, object> json, string key, T def) where T : struct
	{
		string s = Str(json, key);
		return string.IsNullOrEmpty(s) ? def : EnumUtility.Parse<T>(s);
	}

	/// <summary>
	/// サーバー日時 "yyyy-MM-dd HH:mm:ss" (空なら DateTime.MinValue)
	/// </summary>
	public static DateTime Date(Dictionary<string, object> json, string key)
	{
		string s = Str(json, key);
		// Text not laid out exactly this way, for example with a 'T' separator, makes ParseExact
		// throw.
		return string.IsNullOrEmpty(s) ? DateTime.MinValue : DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
	}
}
