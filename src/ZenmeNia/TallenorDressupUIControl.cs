/*
 * Init builds a category button for each category the current role's wardrobe offers, using the
 * scene id as the dance group. It then dispatches a click on the first button so that group's
 * items appear. Each category click, arriving through the shared signal, replaces the item
 * buttons. Hiding and showing slide the panel from wherever it is.
 */
using System.Collections;
using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The dress-up panel: a button per category of the player's wardrobe for the scene's dance,
	/// and the items of the category picked, locked until their semester. The panel slides out of
	/// sight while the role talks.
	/// </summary>
	public class TallenorDressupUIControl : GameView
	{
		private const string ItemPrefabPath = "prefabs/Dressup_Item";
		private const float SlideTime = 0.3f;

		[SerializeField]
		private Transform m_CategoryParent;
		[SerializeField]
		private Transform m_ItemParent;
		[SerializeField]
		private Transform m_Panel;
		/// <summary>
		/// The hidden spot is the position recorded in Init plus this offset; the default drops the
		/// panel 400 units.
		/// </summary>
		[SerializeField]
		private Vector3 m_HiddenOffset = new Vector3(0f, -400f, 0f);

		[Inject]
		public TallenorRoleControl roleControl { get; set; }

		[Inject]
		public TallenorAssetControl assetControl { get; set; }

		[Inject]
		public GameRecordStateModel recordStateModel { get; set; }

		[Inject]
		public TallenorDressupCategoryBtnClickSignal categoryBtnClickSignal { get; set; }

		private string m_SceneID;
		private Vector3 m_ShownPosition;

		protected override void AddListeners()
		{
			base.AddListeners();
			categoryBtnClickSignal.AddListener(OnCategoryBtnClick);
		}

		protected override void RemoveListeners()
		{
			categoryBtnClickSignal.RemoveListener(OnCategoryBtnClick);
			base.RemoveListeners();
		}

		public void Init(string sceneID)
		{
			m_SceneID = sceneID;
			// Both slide targets are measured from this position, so Init must run while the panel
			// is shown.
			m_ShownPosition = m_Panel.localPosition;
			string dressId = roleControl.CurRole.RoleHolder.dressId;
			TallenorDressupCategoryButton first = null;
			foreach (string categoryId in assetControl.ConfigHolder.GetRoleCategoryIds(dressId, sceneID))
			{
				TallenorDressupCategoryButton button = TallenorDressupCategoryButton.Create(categoryId, m_CategoryParent);
				if (first == null)
				{
					first = button;
				}
			}
			// No categories means no click, leaving the item list empty.
			if (first != null)
			{
				categoryBtnClickSignal.Dispatch(first);
			}
		}

		public IEnumerator HideUIPanel()
		{
			yield return Slide(m_ShownPosition + m_HiddenOffset);
		}

		public IEnumerator ShowUIPanel()
		{
			yield return Slide(m_ShownPosition);
		}

		private IEnumerator Slide(Vector3 target)
		{
			Vector3 start = m_Panel.localPosition;
			// At 0.3 s and 60 fps about 18 frames pass; the last fraction stays below 1, hence the
			// snap to target afterwards.
			for (float time = 0f; time < SlideTime; time += Time.deltaTime)
			{
				m_Panel.localPosition = Vector3.Lerp(start, target, time / SlideTime);
				yield return null;
			}
			m_Panel.localPosition = target;
		}

		private void OnCategoryBtnClick(TallenorDressupCategoryButton categoryButton)
		{
			for (int i = m_ItemParent.childCount - 1; i >= 0; i--)
			{
				// Destroy is deferred to frame end, so childCount holds steady through this loop.
				Destroy(m_ItemParent.GetChild(i).gameObject);
			}
			string dressId = roleControl.CurRole.RoleHolder.dressId;
			string categoryId = categoryButton.DressupCategoryData.CategoryID;
			foreach (TallenorRoleDressItemHolder item in assetControl.ConfigHolder.GetRoleItemHolders(dressId, m_SceneID, categoryId))
			{
				TallenorDressupItemButton itemButton = TallenorDressupItemButton.Create(ItemPrefabPath, item, m_ItemParent);
				// Locked while the item's semester is past the player's; items without a semester
				// hold 0 and never lock.
				itemButton.IsSemesterLock = item.semester > recordStateModel.CurSemester;
				itemButton.SemesterNum = item.semester;
				itemButton.InitStateControl();
			}
		}
	}
}
