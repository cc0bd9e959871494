using System.Collections.Generic;

public static class SystemTextExt
{
	private static Dictionary<SystemText, string> texts;

	/// <summary>
	/// The table is read once from the text file of the current language: one "Key<TAB>Text" a
	/// line, where "\n" in a text stands for a line break.
	/// </summary>
	public static string GetText(this SystemText self)
	{
		if (texts == null)
		{
			Dictionary<SystemText, string> table = new Dictionary<SystemText, string>();
			foreach (string line in ResourceLoad.Textlines("SystemText" + LanguageSettings.ResourceFooter))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
				{
					SystemText key = EnumUtility.Parse<SystemText>(line.Substring(0, tab));
					table[key] = line.Substring(tab + 1).Replace("\\n", "\n");
				}
			}
			texts = table;
		}
		return texts[self];
	}
}
