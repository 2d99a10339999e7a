namespace TabTale
{
	/// <summary>
	/// Saved player settings.
	/// </summary>
	public class SettingsStateModel : StateModel<SettingsStateData>
	{
		public void SetNoAds(bool noAds)
		{
			_data.noAds = noAds;
			Save();
		}
	}
}
