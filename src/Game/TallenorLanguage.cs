/*
 * Languages the game knows: English, Simplified and Traditional Chinese.
 */
namespace Game
{
	public enum TallenorLanguage
	{
		English,
		ChineseSimplified,
		ChineseTraditional
	}
}
