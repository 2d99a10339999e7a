using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Dress-up data of a scene: which dance wardrobe it shows, its categories' look, and the
	/// categories and new items the player used.
	/// </summary>
	public class TallenorDressupData
	{
		public List<string> categoryRVIds = new List<string>();
		public List<string> newItemsUsedList = new List<string>();

		/// <summary>
		/// The dance group whose wardrobe the scene shows.
		/// </summary>
		public string GetSceneID(TallenorSceneID sceneID)
		{
			switch (sceneID)
			{
				case TallenorSceneID.DressupHiphop:
					return "hiphop";
				case TallenorSceneID.DressupJazz:
					return "jazz";
				case TallenorSceneID.DressupLatin:
					return "latin";
				default:
					return "ballet";
			}
		}

		/// <summary>
		/// A category's icons, background and the animation the role plays on trying one of its
		/// items ("du_" and the category, with its voice).
		/// </summary>
		public TallenorDressupCategoryData GetCategoryData(string categoryID, string sceneID)
		{
			TallenorDressupCategoryData data = new TallenorDressupCategoryData();
			data.CategoryID = categoryID;
			data.m_IconNormalPath = string.Format("Sprite/Dressup/{0}/icon_{1}_normal", sceneID, categoryID);
			data.m_IconSelectedPath = string.Format("Sprite/Dressup/{0}/icon_{1}_focus", sceneID, categoryID);
			data.m_BGNormalPath = "Sprite/Dressup/category_bg_normal";
			data.m_BGSelectPath = "Sprite/Dressup/category_bg_focus";
			data.m_Animation = new CCAnimationData("du_" + categoryID, "voice/player@du_" + categoryID, WrapMode.Once);
			return data;
		}
	}
}
