using System.Globalization;

/// <summary>
/// Number formatting for the UI texts.
/// </summary>
public static class Utility
{
	public static string ConvertIntToString(int value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// At most two decimals, and none when the value is whole: 25f gives "25", 15.000001f gives "15"
	/// and 1.25f gives "1.25".
	/// </summary>
	public static string ConvertFloatToString(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
