namespace ZenmeNia
{
	/// <summary>
	/// Why a mini store was opened.
	/// </summary>
	public enum TallenorMiniStoreOpenType
	{
		ItemClickMiniStore,
	}
}
