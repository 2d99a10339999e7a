/*
 * Data of one dress-up category button: its category id, animation, icon and background paths.
 */
namespace ZenmeNia
{
	public class TallenorDressupCategoryData
	{
		public string CategoryID;
		public CCAnimationData m_Animation;
		public string m_IconNormalPath;
		public string m_IconSelectedPath;
		public string m_BGNormalPath;
		public string m_BGSelectPath;
	}
}
