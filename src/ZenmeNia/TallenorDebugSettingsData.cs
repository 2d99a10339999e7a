namespace ZenmeNia
{
	/// <summary>
	/// Debug switches. Debug store mode is off and nothing turns it on.
	/// </summary>
	public class TallenorDebugSettingsData
	{
		private static readonly TallenorDebugSettingsData s_Instance = new TallenorDebugSettingsData();

		public static TallenorDebugSettingsData Instance
		{
			get { return s_Instance; }
		}

		public bool IsDebugStoreMode
		{
			get { return false; }
		}
	}
}
