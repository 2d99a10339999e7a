namespace ZenmeNia
{
	/// <summary>
	/// How an item is locked. Free, Vip and See are the contest names for Non, IAP and RV.
	/// NORMAL marks "keep the item's own lock type" while a caller works it out.
	/// </summary>
	public enum TallenorLockType
	{
		Non = 0,
		IAP = 1,
		RV = 2,
		NORMAL = 3,
		Free = Non,
		Vip = IAP,
		See = RV,
	}
}
