using System.Globalization;
using Game;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>The device-facing services the game asks for: its language and local notifications.</summary>
	public class TallenorPluginManager
	{
		/// <summary>The device's language as the game knows it (English for any it has no own value for).</summary>
		public TallenorLanguage Language
		{
			get
			{
				string culture = CultureInfo.CurrentUICulture.Name;
				if (culture == "zh-TW" || culture == "zh-HK" || culture == "zh-MO" || culture.StartsWith("zh-Hant"))
				{
					return TallenorLanguage.ChineseTraditional;
				}
				if (culture.StartsWith("zh"))
				{
					return TallenorLanguage.ChineseSimplified;
				}
				return TallenorLanguage.English;
			}
		}

		public void RegisterNotifications()
		{
			Debug.Log("PluginManager: RegisterNotifications (local notifications are not sent here)");
		}
	}
}
