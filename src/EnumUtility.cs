using System;

public static class EnumUtility
{
	/// <summary>
	/// Set once any Parse meets a name that is not a value of its enum (e.g. a master table newer
	/// than the code); it stays set.
	/// </summary>
	public static bool IsEnumError { get; set; }

	/// <summary>
	/// The value named by text (a number is taken as the value itself). A text that names no
	/// value gives the enum's default and sets IsEnumError.
	/// </summary>
	public static T Parse<T>(string text) where T : struct
	{
		T value;
		if (Enum.TryParse<T>(text, out value))
		{
			return value;
		}
		IsEnumError = true;
		return default(T);
	}

	public static int Length<T>() where T : struct
	{
		return Enum.GetValues(typeof(T)).Length;
	}
}
