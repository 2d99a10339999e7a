/*
 * Builds the makeup category and item scroll lists and marks items as new. Init first works out
 * which semesters count as new, then creates the category buttons and dispatches the first as
 * clicked. OnCategoryClick slides the item grid away, rebuilds it for that category and passes the
 * category to MakeupNewControl. Touch and scrolling stay off during each rebuild, and a store
 * update re-runs the new check and refreshes badges.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
	public class GameMakeupUIControl : TabTale.GameView
	{
		[SerializeField]
		private TallenorScrollControl m_CategoryScroll;
		[SerializeField]
		private TallenorScrollControl m_ItemScroll;

		[SerializeField]
		private MakeupNewControl m_MakeupControl;
		[Inject]
		public MakeupCategoryClickSignal categoryClickSignal{ get; set; }
		[Inject]
		public ITallenorMakeupData MakeupData{ get; set; }

		/// <summary>
		/// Holds only the current category's buttons; cleared on each rebuild and searched by
		/// GetItemButton.
		/// </summary>
		List<MakeupItemButton> m_ButtonList = new List<MakeupItemButton>();
		public List<MakeupItemButton> ButtonList { get { return m_ButtonList; } }

		protected override void AddListeners()
		{
			base.AddListeners();

			storeUpdate.AddListener(RefreshNew);
			categoryClickSignal.AddListener(OnCategoryClick);
		}

		protected override void RemoveListeners()
		{
			categoryClickSignal.RemoveListener(OnCategoryClick);
			storeUpdate.RemoveListener(RefreshNew);
			base.RemoveListeners();
		}

		public void Init()
		{
			CheckNewItems();
			InitCategories();
		}

		IEnumerator UpdateCategoryList()
		{
			TallenorMainController.Instance.TouchEnable = false;
			m_CategoryScroll.ScrollRect.enabled = false;
			// Slides the grid 768 down over 0.3 s; the wait below matches it before the grid is
			// cleared.
			CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, -768f, 0.3f, LeanTweenType.linear);
			yield return new WaitForSeconds(0.3f);
			m_CategoryScroll.Clear();
			yield return new WaitForEndOfFrame();	//等待Grid 销毁
			InitCategories();
			yield return new WaitForEndOfFrame();	//等待Scroll刷新
			m_CategoryScroll.ScrollRect.enabled = true;
			TallenorMainController.Instance.TouchEnable = true;
		}

		void InitCategories()
		{
			List<TallenorMakeupCategoryData> categoryData_List = MakeupData.GetCategoryList();
			MakeupCategoryButton first = null;

			for (int i = 0; i < categoryData_List.Count; i++)
			{
				TallenorMakeupCategoryData data = categoryData_List[i];
				// Eyebrow and Eyecolor never get category buttons.
				if(data.Category == TallenorMakeupCategory.Eyebrow || data.Category == TallenorMakeupCategory.Eyecolor)
					continue;
				MakeupCategoryButton pButton = MakeupCategoryButton.Create(categoryData_List[i],m_CategoryScroll.GridGroup.transform);
				if (first == null)
				{
					first = pButton;
				}
				// Lipgloss, Eyelash, Cheek and Painting buttons start locked; the rest start
				// unlocked.
				bool locked = data.Category == TallenorMakeupCategory.Lipgloss||data.Category == TallenorMakeupCategory.Eyelash||data.Category == TallenorMakeupCategory.Cheek||data.Category == TallenorMakeupCategory.Painting;
				pButton.InitLockState(locked);
			}
			m_CategoryScroll.InitSize();

			// The scene manager also listens to this signal, so this first dispatch turns and
			// zooms the role as well as filling the item list.
			if (first != null)
				categoryClickSignal.Dispatch(first);
		}

		MakeupCategoryButton m_CurCategoryButton;
		void OnCategoryClick(MakeupCategoryButton pButton)
		{
			// Clicking the current category again is ignored, so its list is not rebuilt.
			if (m_CurCategoryButton == pButton) return;
			m_CurCategoryButton = pButton;
			StartCoroutine(UpdateItemList(pButton.CategoryData));
			m_MakeupControl.SetCategoryData(pButton.CategoryData);
		}

		IEnumerator UpdateItemList(TallenorMakeupCategoryData data)
		{
			TallenorMainController.Instance.TouchEnable = false;
			m_ItemScroll.ScrollRect.enabled = false;

			CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768f, 0.3f, LeanTweenType.linear);
			yield return new WaitForSeconds(0.3f);
			m_ItemScroll.Clear();
			yield return new WaitForEndOfFrame();	//等待Grid 销毁
			InitCategoryItems(data.Category);
			yield return new WaitForEndOfFrame();	//等待Scroll刷新
			m_ItemScroll.ScrollRect.enabled = true;
			TallenorMainController.Instance.TouchEnable = true;
		}
		void InitCategoryItems(TallenorMakeupCategory category)
		{
			m_ItemScroll.GridGroup.SetInfo(GameMakeupFaceData.GetGridInfo(category));
			List<TallenorMakeupItemData> itemData_List = MakeupData.GetItemList(category);
			string path = MakeupData.GetCategoryData(category).m_ItemPrefabsPath;
			// The button whose m_Index matches this index becomes selected; all others are set
			// unselected.
			int textureIndex = MakeupRoleData.Instance.GetTextureIndex(category);
			m_ButtonList.Clear();

			if (itemData_List != null)
			{
				for (int i = 0; i < itemData_List.Count; i++)
				{
					TallenorMakeupItemData data = itemData_List[i];
					MakeupItemButton pButton = MakeupItemButton.Create(path,m_ItemScroll.GridGroup.transform);
					pButton.InitInfo(data);
					m_ButtonList.Add(pButton);
					if(data.m_Index == textureIndex)
					{
						m_MakeupControl.SetSelectButton(pButton);
					}
					else
					{
						pButton.SetUnselected();
					}

					// A semester badge needs a real semester, one listed by CheckNewItems, and an
					// item name not yet used.
					if(pButton.selfSemester!=-1&&needNewSemestersList.Contains(pButton.selfSemester)&&!makeupData.newItemsUsedList.Contains(pButton.selfName))
					{
						pButton.ShowNew();
					}

					// With everything purchased, IAP-locked items not yet used also show the
					// badge.
					if(unLockedNeedNew&&pButton.selfPropertyLockType == TallenorLockType.IAP&&!makeupData.newItemsUsedList.Contains(pButton.selfName))
					{
						pButton.ShowNew();
					}
				}
			}

			// Created after the items, so the clear button sits last in the grid.
			MakeupClearButton clearButton = MakeupClearButton.CreateClearButton (m_ItemScroll.GridGroup.transform);
			clearButton.SetData (category);

			m_ItemScroll.InitSize();
			m_ItemScroll.SetGridEnable(true);
		}

		public MakeupItemButton GetItemButton (TallenorMakeupCategory category, int textureIndex)
		{
			// Reads m_CurCategoryButton, so a category must have been clicked first; a different
			// category yields null.
			if (m_CurCategoryButton.CategoryData.Category != category)
			{
            	return null;
			}

			foreach (var button in m_ButtonList)
			{
				if (button.MakeupItemData.m_Index == textureIndex)
				{
					return button;
				}
			}
			return null;
        }

		//newHandle

		[Inject]public GameRecordStateModel recordStateModel {get;set;}
		[Inject]public GameGlobalData gameGlobalData {get;set;}
		[Inject]public MakeupGlobalData makeupData {get;set;}
		[Inject]public TallenorStoreUpdateStateSignal storeUpdate{ get;set; }

		/// <summary>
		/// Grows with each CheckNewItems run that finds the current semester; RefreshNew and item
		/// creation read it.
		/// </summary>
		List<int> needNewSemestersList = new List<int>();
		private List<int> tempSemestersList;
		private int defaultSemester = 1;

		private int curSemester;

		int maxIndex = -1;
		bool unLockedNeedNew=false;

		void CheckNewItems()
		{
			// Returns early once this scene id is recorded, and the id is recorded only in the
			// purchased-everything branch.
			if(recordStateModel.hasShowedNewAfterUnlockedList.Contains(gameGlobalData.CurSceneID.ToString()))
				return;

			maxIndex = -1;
			if (gameGlobalData.IsPurchased(TallenorStoreID.AllItems)) 
			{
				// Purchasing everything looks up semester 18 and turns on IAP badges.
				curSemester = 18;

				unLockedNeedNew = true;
				recordStateModel.hasShowedNewAfterUnlockedList.Add(gameGlobalData.CurSceneID.ToString());
			} 
			else 
			{
				curSemester = recordStateModel.CurSemester;
			}

			tempSemestersList = recordStateModel.MakeupSemesterList;
			if(tempSemestersList.Contains (curSemester))
			{
				// Example: with [1,2,3,4] and current semester 3, maxIndex is 2; semesters 1, 2
				// and 3 are marked new and removed from the front, leaving [4].
				maxIndex = tempSemestersList.FindIndex (t=>t==curSemester);
			}
			Debug.LogError ("maxindex:"+maxIndex);
			if(maxIndex!=-1)
			{
				
				for(int i = 0;i<=maxIndex;i++)
				{
					needNewSemestersList.Add(tempSemestersList[i]);
				}
				for(int i = 0;i<=maxIndex;i++)
				{
					tempSemestersList.RemoveAt (0);
				}

				tempSemestersList = recordStateModel.MakeupSemesterList;
			}
		}

		/// <summary>
		/// Re-runs the check, then badges the existing buttons by GameObject name against the used
		/// list.
		/// </summary>
		void RefreshNew ()
		{
			CheckNewItems ();
			for (int i = 0; i < m_ButtonList.Count; i++) 
			{
				if(unLockedNeedNew&&m_ButtonList[i].selfPropertyLockType == TallenorLockType.IAP&&!makeupData.newItemsUsedList.Contains(m_ButtonList[i].name))
				{
					m_ButtonList[i].ShowNew();
				}
				if (needNewSemestersList.Contains (m_ButtonList [i].selfSemester) && !makeupData.newItemsUsedList.Contains (m_ButtonList [i].name)) {
						m_ButtonList [i].ShowNew ();
				}	
			}
		}
	}
}
