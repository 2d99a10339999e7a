namespace ZenmeNia
{
	/// <summary>
	/// A dress category ("hair", "top", "shoes", ...), the parent of its item holders.
	/// </summary>
	public class TallenorDressCategoryHolder
	{
		public string id;
		public TallenorDressCoverLayer coverLayer;
	}
}
