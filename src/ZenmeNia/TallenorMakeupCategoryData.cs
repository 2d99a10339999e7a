/*
 * Ties a makeup category to its paint rules, face layer and resource paths.
 */
namespace ZenmeNia
{
	public class TallenorMakeupCategoryData
	{
		public TallenorMakeupCategory Category;
		public TallenorMakeupCategoryPaintData PaintData;
		public TallenorMakeupPaintLayer PaintLayer;
		public string m_IconNormalPath;
		public string m_IconSelectedPath;
		public string m_ItemPrefabsPath;
	}
}
