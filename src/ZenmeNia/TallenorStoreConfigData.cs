using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Each product is kept under its own id.
	/// </summary>
	public class TallenorStoreConfigData : ITallenorStoreConfigData
	{
		public string GetStoreKey(TallenorStoreID storeID)
		{
			return storeID.ToString();
		}
	}
}
