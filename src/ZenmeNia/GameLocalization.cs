namespace ZenmeNia
{
	/// <summary>The game's texts by key. No translation table ships, so a text shows as its key.</summary>
	public class GameLocalization
	{
		public static string Get(string key)
		{
			return key;
		}
	}
}
