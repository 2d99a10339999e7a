/*
 * A dressup category tab, built from a prefab by Create, which loads the category's data for the
 * current scene and names the object after the category ID. Every tab listens to the same category
 * click signal. The clicked tab marks itself selected and the others unselected, and each one
 * swaps its icon and background sprites to match. A selected tab refuses touch. When InitLockState
 * locks a tab, clicks go to the lock control until it reports purchased; only after that is the
 * use recorded and the click dispatched.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNiaM31;

namespace Game
{
    public class TallenorDressupCategoryButton : TallenorScrollDragButton
    {
        private const string DefaultDressupCategoryPath = "prefabs/Dressup_Category";

		[Inject]
		public TallenorDressupCategoryBtnClickSignal dressupCategoryBtnClick { get; set; }

		[Inject]
		public TallenorSceneModuleBase sceneModule { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public TallenorDressupData dressupData { get; set;}

        private TallenorDressupCategoryData m_DressupCategoryData;

        [SerializeField]
        private Image m_CategoryIcon;
        [SerializeField]
        private Image m_CategoryBG;

        private bool m_IsSelect;
        public TallenorLockType selfPropertyLockType;

		protected override void AddListeners ()
		{
			base.AddListeners ();
			this.dressupCategoryBtnClick.AddListener (OnDressupCategoryBtnClick);
		}

		protected override void RemoveListeners ()
		{
			this.dressupCategoryBtnClick.RemoveListener (OnDressupCategoryBtnClick);
			base.RemoveListeners ();
		}
        
        public static TallenorDressupCategoryButton Create(string catergoryID, Transform parent)
        {
            TallenorDressupCategoryButton dressupCategoryBtn = TallenorLoad.Instantiate<TallenorDressupCategoryButton>(DefaultDressupCategoryPath, parent, TallenorLoad.TransStayOption.Non);
			// The data and the object name are both set before the caller receives the button.
			dressupCategoryBtn.InitInfo (catergoryID);
            return dressupCategoryBtn;
        }

        [Inject]
        public TallenorDressupData DressupData { get; set; }

        private void InitInfo(string catergoryID)
		{
			m_DressupCategoryData = this.DressupData.GetCategoryData(catergoryID, this.DressupData.GetSceneID(sceneModule.Data.sceneId));
            this.name = m_DressupCategoryData.CategoryID;
            ChangeStatus();
        }

        public TallenorDressupCategoryData DressupCategoryData
        {
            get
            {
                return m_DressupCategoryData;
            }
        }

		private void OnDressupCategoryBtnClick(TallenorDressupCategoryButton pBtn)
        {
			// Tabs are matched by category ID, so the tab that receives the signal does not need
			// to be the same object that sent it.
			if (pBtn.DressupCategoryData.CategoryID == this.DressupCategoryData.CategoryID)
            {
                m_IsSelect = true;
            }
            else
            {
                m_IsSelect = false;
            }
            ChangeStatus();
        }

        private void ChangeStatus()
        {
            if (m_IsSelect)
            {
				TallenorSprite.SetSprite (m_CategoryIcon, DressupCategoryData.m_IconSelectedPath, true);
				TallenorSprite.SetSprite (m_CategoryBG, DressupCategoryData.m_BGSelectPath, true);
            }
            else
            {
				TallenorSprite.SetSprite (m_CategoryIcon, DressupCategoryData.m_IconNormalPath, true);
				TallenorSprite.SetSprite (m_CategoryBG, DressupCategoryData.m_BGNormalPath, true);
            }
        }

		protected override bool IsTouchEnabled
		{
			get
			{
				// Stops the tab that is already selected from being clicked again.
				if (m_IsSelect)
				{
					return false;
				}
				return base.IsTouchEnabled;
			}
		}

        protected override void OnClick()
        {
            // While a lock control is present and not yet purchased, the click goes to that
            // control instead. m_ButtonState is null for unlocked tabs.
            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                return;
            }
            gameGlobalData.AddUsedItems(m_DressupCategoryData.CategoryID, m_DressupCategoryData.CategoryID, selfPropertyLockType);
            dressupCategoryBtnClick.Dispatch(this);
        }

        protected GameButtonStateControl m_ButtonState;

        [Inject]
	    public TallenorDressStateModel dressStateModel{ get; set; }

		[Inject]
		public NailStateModel nailStateModel{ get; set;}

        [Inject]
        public GameGlobalData globalData { get; set; }

        public void InitLockState(bool needLock)
        {
            m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
            if (m_ButtonState == null)
                return;
            TallenorGlobalRecordModel global = TallenorRoot.GetInstance<TallenorGlobalRecordModel>();
            if (needLock)
            {
                TallenorLockableItemData item = new TallenorLockableItemData();
                item.itemId = m_DressupCategoryData.CategoryID;
                // The category ID is also added to dressupData.categoryRVIds.
                dressupData.categoryRVIds.Add(item.itemId);
                item.storeProductId = TallenorStoreID.AllItems;
                item.price = 0;
                item.lockType = TallenorLockType.RV;
                // The Flurry key joins the scene's Flurry name and the category with an
                // underscore, and suittop is reported as outfit instead.
                string key = m_DressupCategoryData.CategoryID == "suittop" ? "outfit" : m_DressupCategoryData.CategoryID;
                item.flurryKey = string.Format("{0}_{1}", GameFlurry.GetSceneFlurryName(globalData.CurSceneID), key);
                m_ButtonState.InitState(item, nailStateModel);
                // Releasing the lock control leads back into OnClick, which dispatches the click
                // once the item counts as purchased.
                m_ButtonState.OnReleased = OnClick;
            }
            else
            {
                m_ButtonState.gameObject.SetActive(false);
                // Clearing the field makes OnClick skip the lock check for this tab.
                m_ButtonState = null;
            }
        }

        public void ClearButtonState()
        {
            // Hides the lock control without changing m_ButtonState.
            GameButtonStateControl state = GetComponentInChildren<GameButtonStateControl>();
            if (state != null)
                state.gameObject.SetActive(false);
        }
    }
}
