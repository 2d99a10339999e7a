/*
 * Builds one makeup-category button in a scrollable list and keeps its look in step with a shared
 * click signal. Create loads the prefab and fills it from the category data. Every button listens
 * to the same injected signal, so a click dispatched by one button reaches all of them: each one
 * marks itself selected or not by comparing categories and swaps its sprites to match.
 * InitLockState can attach a lock control. While that control is present and not purchased, clicks
 * go to it instead of to the signal.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
namespace Game
{
    public class MakeupCategoryButton : TallenorScrollDragButton
    {
        /// <summary>
        /// Resource path of the prefab that Create instantiates for every category button.
        /// </summary>
        private const string DefaultMakeupCategoryPath = "prefabs/Makeup_Category";

        private TallenorMakeupCategoryData m_CategoryData;

        /// <summary>
        /// Changed only by the click-signal handler. While it is true, IsTouchEnabled is false and
        /// OnClick returns before dispatching, so a selected button cannot fire again.
        /// </summary>
        private bool m_IsSelect = false;

        [SerializeField]
        private Image m_CategoryIcon;

        [SerializeField]
        private Image m_CategoryBG;

		/// <summary>
		/// Null when no lock control is found in the children, or after InitLockState(false). When
		/// it is not null and not purchased, it takes over clicks.
		/// </summary>
		protected GameButtonStateControl m_ButtonState;

        [Inject]
        public MakeupCategoryClickSignal makeupCategoryBtnClick { set; get; }

        protected override void AddListeners()
        {
            base.AddListeners();
            // The signal is shared, so this handler runs for every dispatch, including the one
            // this button sends itself.
            makeupCategoryBtnClick.AddListener(OnMakeupCategoryBtnClick);
        }

        protected override void RemoveListeners()
        {
            makeupCategoryBtnClick.RemoveListener(OnMakeupCategoryBtnClick);
            base.RemoveListeners();
        }

        public static MakeupCategoryButton Create(TallenorMakeupCategoryData data, Transform parent)
        {
            // InitInfo runs before the caller gets the item. InitLockState reads m_CategoryData,
            // so it must be called after Create.
            var item = TallenorLoad.Instantiate<MakeupCategoryButton>(DefaultMakeupCategoryPath, parent,
                TallenorLoad.TransStayOption.Non);
            item.InitInfo(data);
            return item;
        }

        private void InitInfo(TallenorMakeupCategoryData data)
        {
            m_CategoryData = data;
            // The object is renamed to the category value. The same string becomes the lock itemId
            // in InitLockState.
            this.name = m_CategoryData.Category.ToString();
            TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath);
            // m_IsSelect is still false at this point, so this sets the normal icon and the normal
            // background.
            ChangeStatus();
        }
        public TallenorMakeupCategoryData CategoryData 
        {
            get
            {
                return m_CategoryData;
            }
        }

        private void OnMakeupCategoryBtnClick(MakeupCategoryButton pBtn)
        {
            // Selection is decided by category value, not by object identity. If two buttons
            // shared a category, both would turn selected.
            if (pBtn.CategoryData.Category == this.CategoryData.Category)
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
                TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconSelectedPath);
                TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_item_focus");
            }
            else
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath);
                TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_item_normal");
            }
        }

        protected override bool IsTouchEnabled
        {
            get
            {
                // Touch is refused while the base class reports a drag or while this button is
                // selected.
                if (m_InDrag || m_IsSelect)
                {
                    return false;
                }
                return base.IsTouchEnabled;
            }
        }

        protected override void OnClick()
        {

			// A locked button runs the lock flow instead of dispatching. The lock control's
			// OnReleased is set to this method, so when it fires this check runs again.
			if (m_ButtonState != null && !m_ButtonState.IsPurchased)
			{
				m_ButtonState.Work();
			}
			else
			{
				if(m_IsSelect)
	                return;
	            makeupCategoryBtnClick.Dispatch(this);
			}
        }
        [Inject]
        public NailStateModel nailStateModel { set; get; }
        [Inject]
        public GameGlobalData globalData { set; get; }

        /// <summary>
        /// With needLock true, it builds rewarded-video lock data with price 0, keyed by the
        /// category name. With false, it hides the lock child and drops the reference, so clicks
        /// dispatch directly.
        /// </summary>
        public void InitLockState(bool needLock)
        {
			m_ButtonState = GetComponentInChildren<GameButtonStateControl>();

            if (m_ButtonState == null)
            {
                return;
            }
			TallenorGlobalRecordModel m_RecordModel = TallenorRoot.GetInstance<TallenorGlobalRecordModel>(null);
			if (needLock)
			{
				TallenorLockableItemData lockData = new TallenorLockableItemData();
				lockData.itemId = m_CategoryData.Category.ToString();
				lockData.storeProductId = TallenorStoreID.AllItems;
				lockData.price = 0;
				lockData.lockType = TallenorLockType.RV;
				var itemId = lockData.itemId;


				// Builds the scene name and the item id joined by an underscore; for example,
				// scene name "A" and category "Lips" give "A_Lips".
				lockData.flurryKey = string.Format("{0}_{1}", global::Game.GameFlurry.GetSceneFlurryName(globalData.CurSceneID), itemId);

				m_ButtonState.InitState(lockData, nailStateModel);
				m_ButtonState.OnReleased = OnClick;
			}else
			{
				m_ButtonState.gameObject.SetActive(false);
				m_ButtonState = null;
			}
        }

        /// <summary>
        /// Only hides the lock child. m_ButtonState keeps its reference, so OnClick still routes to
        /// it while it reports not purchased.
        /// </summary>
        public void ClearButtonState(){
			var customState = GetComponentInChildren<GameButtonStateControl>();
            if(customState != null){
                customState.gameObject.SetActive(false);
            }
        }
    }
}
