using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Maps a product to the key it is sold and kept in the inventory under.
	/// </summary>
	public interface ITallenorStoreConfigData
	{
		string GetStoreKey(TallenorStoreID storeID);
	}
}
