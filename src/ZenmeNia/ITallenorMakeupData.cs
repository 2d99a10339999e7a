using System.Collections.Generic;

namespace ZenmeNia
{
	/// <summary>
	/// The makeup categories and shades a scene offers.
	/// </summary>
	public interface ITallenorMakeupData
	{
		List<TallenorMakeupCategoryData> GetCategoryList();
		TallenorMakeupCategoryData GetCategoryData(TallenorMakeupCategory category);
		List<TallenorMakeupItemData> GetItemList(TallenorMakeupCategory category);
		string GetMaterialProperty(TallenorMakeupPaintLayer layer);
	}
}
