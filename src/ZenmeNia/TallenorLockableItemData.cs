using Game;

namespace ZenmeNia
{
	/// <summary>
	/// One lockable item: its id, how it is locked and the product that unlocks it.
	/// </summary>
	public class TallenorLockableItemData
	{
		public string itemId;
		public TallenorLockType lockType;
		public TallenorStoreID storeProductId;
		public int price;
		public string flurryKey;
	}
}
