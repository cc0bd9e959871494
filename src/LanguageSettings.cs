using UnityEngine;

/// <summary>
/// The language of texts and resources, kept in PlayerPrefs "Language" ("en" or "ja"); English
/// when nothing is set.
/// </summary>
public static class LanguageSettings
{
	private static string Language
	{
		get
		{
			string language = PlayerPrefs.GetString("Language");
			return string.IsNullOrEmpty(language) ? "en" : language;
		}
	}

	public static bool IsEnglish { get { return Language == "en"; } }

	public static bool IsJapanese { get { return Language == "ja"; } }

	/// <summary>
	/// Suffix of the language's resource files, e.g. "AreaData" + "_en".
	/// </summary>
	public static string ResourceFooter { get { return "_" + Language; } }
}
