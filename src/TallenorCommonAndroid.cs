using System.Globalization;

/// <summary>What the game asks of the Android device.</summary>
public static class TallenorCommonAndroid
{
	/// <summary>The device locale as language_COUNTRY, e.g. "en_US" (en_US when the device names no country).</summary>
	public static string GetCurrentLanguage()
	{
		string name = CultureInfo.CurrentCulture.Name;
		if (name.IndexOf('-') < 0)
		{
			return "en_US";
		}
		return name.Replace('-', '_');
	}
}
