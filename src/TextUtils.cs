/*
 * Formats chip amounts and player names for display. AbbreviateNumber and DeAbbreviateNumber use
 * the same K/M/B table in opposite directions. FormatMoneyWithAbbreviateNumber chooses grouped
 * digits from 0 up to one million and the abbreviated form otherwise. The "n" formats use the
 * current culture's separators, while FormatMoneySpace forces spaces.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class TextUtils : MonoBehaviour
{
	/// <summary>
	/// SortedDictionary keeps the keys ascending, so walking from the last index tests the largest
	/// unit first.
	/// </summary>
	static readonly SortedDictionary<long, string> abbrevations = new SortedDictionary<long, string>
	{ 
		{ 1000, "K" }, 
		{ 1000000, "M" },
		{ 1000000000, "B" }
	};

	public static string AbbreviateNumber(float number)
	{
		for (int i = abbrevations.Count - 1; i >= 0; i--)
		{
			var pair = abbrevations.ElementAt(i);
			if (Mathf.Abs(number) >= pair.Key)
			{
				// FloorToInt rounds down; for example, 1,550,000 gives "1M", and -2500 gives
				// floor(-2.5) = -3, so "-3K".
				return Mathf.FloorToInt(number / pair.Key) + pair.Value;
			}
		}
		// Values whose magnitude is below 1000 use float ToString; for example, 999 gives "999".
		return number.ToString();
	}

	public static string DeAbbreviateNumber(string strNumber)
	{
		for (int i = abbrevations.Count - 1; i >= 0; i--)
		{
			var pair = abbrevations.ElementAt(i);
			// Only the last character is compared with each suffix; for example, "15K" gives 15 ×
			// 1000, returned as "15000", while "750" is returned unchanged.
			if(strNumber.ElementAt(strNumber.Length - 1) == pair.Value.ElementAt(0))
			{
				long number = long.Parse(strNumber.Substring(0, strNumber.Length - 1)) * pair.Key;
				return number.ToString();
			}
		}
		return strNumber;
	}

	public static string FormatMoneyWithAbbreviateNumber(float money) {
		// Negative amounts also go to AbbreviateNumber; for example, -500 gives "-500".
		if (money >= 0 && money < 1000000) {
			return FormatChips (money);
		}
		return AbbreviateNumber (money);
	}

	public static string FormatChips(double chips) {
		// "n0" rounds to whole numbers with culture grouping; for example, 1234567 gives
		// "1,234,567" under en-US.
		return string.Format ("{0:n0}", chips);
	}

	public static string FormatMoney(long money) {
		return string.Format ("{0:n0}", money);
	}

	public static string FormatPrice(double value) {
		// "n" uses the culture's default decimal count.
		return string.Format("{0:n}", value);
	}

	public static string FormatMoneySpace(long money)
	{
		NumberFormatInfo format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
		format.NumberGroupSeparator = " ";
		// The cloned invariant format with a space separator turns 1234567 into "1 234 567".
		return money.ToString("#,0", format);
	}
	
	public static string FormatMoneySpace(float money)
	{
		NumberFormatInfo format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
		format.NumberGroupSeparator = " ";
		return money.ToString("#,0", format);
	}

	public static string FormatName(string name, int maxLength) {
		if (string.IsNullOrEmpty (name) || maxLength < 0)
			return string.Empty;
		if (maxLength >= name.Length) {
			return name;
		}
		// Keeps maxLength - 3 characters plus "...", so the result is exactly maxLength long; for
		// example, "Alexander" with 6 gives "Ale...".
		return name.Substring (0, maxLength - 3) + "...";
	}

	public static string FormatNameInGame(string name, int maxLength) {
		if (string.IsNullOrEmpty (name) || maxLength < 0)
			return string.Empty;
		if (maxLength >= name.Length) {
			return name;
		}
		// Keeps maxLength - 2 characters, so the result is one longer than maxLength; for example,
		// "Alexander" with 6 gives "Alex...".
		return name.Substring (0, maxLength - 2) + "...";
	}
}
