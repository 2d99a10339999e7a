namespace ZenmeNia
{
	/// <summary>
	/// Store popup paths and store text keys.
	/// </summary>
	public static class TallenorStoreKey
	{
		public const string MiniStorePopupPath_ATest = "Popup/MiniStorePopup_A";
		public const string MiniStorePopupPath_Btest = "Popup/MiniStorePopup_B";
		public const string Store_Name_NoAds = "store_name_noads";
		public const string Store_Name_Ads_Removed = "store_name_ads_removed";
	}
}
