using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class UnityUtility
{
	/// <summary>
	/// value held within min..max.
	/// </summary>
	public static int Range(int min, int max, int value)
	{
		return value < min ? min : (value > max ? max : value);
	}

	public static float Range(float min, float max, float value)
	{
		return value < min ? min : (value > max ? max : value);
	}

	/// <summary>
	/// A random number from min up to, but not including, max.
	/// </summary>
	public static int RangeRandom(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static int Random()
	{
		return UnityEngine.Random.Range(0, int.MaxValue);
	}

	/// <summary>
	/// Draws an index, each one with the chance of its weight among all weights.
	/// </summary>
	public static int Lottery(int[] weights)
	{
		int total = 0;
		foreach (int weight in weights)
		{
			total += weight;
		}
		int roll = RangeRandom(0, total);
		for (int i = 0; i < weights.Length; i++)
		{
			roll -= weights[i];
			if (roll < 0)
			{
				return i;
			}
		}
		return weights.Length - 1;
	}

	/// <summary>
	/// 0 for a text that is not a whole number.
	/// </summary>
	public static int ParseInt(string text)
	{
		int value;
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static float ParseFloat(string text)
	{
		float value;
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
	}

	/// <summary>
	/// "true" (any case) or a number other than 0 is true; anything else, null too, is false.
	/// </summary>
	public static bool ParseBool(string text)
	{
		bool value;
		if (bool.TryParse(text, out value))
		{
			return value;
		}
		return ParseInt(text) != 0;
	}

	/// <summary>
	/// Products and quotients go through decimal so that e.g. 0.7 * 10 is 7 and not 6.9999.
	/// </summary>
	public static float MultipleFloat(float value, int count)
	{
		return (float)((decimal)value * count);
	}

	public static float DivisionFloat(int value, float divisor)
	{
		return (float)(value / (decimal)divisor);
	}

	public static int FloatToInt(float value)
	{
		return (int)value;
	}

	public static Color MakeColor(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// Breaks text at spaces so that no line is longer than length, into at most lines lines
	/// (the last line keeps the rest).
	/// </summary>
	public static string SetBreakLine(string text, int length, int lines)
	{
		StringBuilder result = new StringBuilder();
		int lineLength = 0;
		int lineCount = 1;
		foreach (string word in text.Split(' '))
		{
			if (lineLength > 0 && lineLength + 1 + word.Length > length && lineCount < lines)
			{
				result.Append('\n');
				lineCount++;
				lineLength = 0;
			}
			else if (lineLength > 0)
			{
				result.Append(' ');
				lineLength++;
			}
			result.Append(word);
			lineLength += word.Length;
		}
		return result.ToString();
	}

	/// <summary>
	/// Server dates are "yyyy-MM-dd HH:mm:ss" (or with '/'); each reads one part, 0 when absent.
	/// </summary>
	public static int ConvertServerDateYear(string date)
	{
		return serverDatePart(date, 0);
	}

	public static int ConvertServerDateMonth(string date)
	{
		return serverDatePart(date, 1);
	}

	public static int ConvertServerDateDay(string date)
	{
		return serverDatePart(date, 2);
	}

	public static int ConvertServerDateHour(string date)
	{
		return serverDatePart(date, 3);
	}

	public static int ConvertServerDateMinute(string date)
	{
		return serverDatePart(date, 4);
	}

	private static int serverDatePart(string date, int index)
	{
		string[] parts = date.Split(new char[] { '-', '/', ' ', ':', 'T' }, StringSplitOptions.RemoveEmptyEntries);
		return index < parts.Length ? ParseInt(parts[index]) : 0;
	}

	/// <summary>
	/// The end date when it falls within the given years, months and days from now, so a limit
	/// is worth showing; DateTime.MaxValue (no limit to show) otherwise.
	/// </summary>
	public static DateTime TestLimitDate(this DateTime endDate, int years, int months = 0, int days = 0)
	{
		DateTime border = GameSystem.Instance.GetNowDateTime.AddYears(years).AddMonths(months).AddDays(days);
		return endDate <= border ? endDate : DateTime.MaxValue;
	}
}
