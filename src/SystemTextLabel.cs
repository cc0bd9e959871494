using System;
using UnityEngine;

/// <summary>
/// A label whose inspector text names a SystemText key.
/// </summary>
public class SystemTextLabel : MonoBehaviour
{
	/// <summary>
	/// A string that is the name of a SystemText key gives that key's text; any other string is
	/// already the text itself and comes back as it is.
	/// </summary>
	public static string ParseText(string text)
	{
		SystemText key;
		if (Enum.TryParse<SystemText>(text, out key) && Enum.IsDefined(typeof(SystemText), key))
		{
			return key.GetText();
		}
		return text;
	}
}
