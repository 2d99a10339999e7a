/*
 * Saved settings, stored under the name SettingsState: only the flag for ads switched off.
 */
namespace TabTale
{
	public class SettingsStateData : IStateData
	{
		public bool noAds;

		public string GetStateName()
		{
			return "SettingsState";
		}

		public string ToLogString()
		{
			return string.Format("[SettingsState noAds: {0}]", noAds);
		}
	}
}
