/*
 * One selectable outfit button in a scrolling list. In Start it loads its outfit from the club
 * data and builds the lock state of its GameButtonStateControl child, and it rebuilds that state
 * whenever the store signals a change. A click on a locked item goes to the state control. A click
 * on an unlocked, unselected item broadcasts the outfit on the shared click signal, and every
 * dress button, this one included, shows its selection frame only if the outfit is its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
 
namespace Game
{
    public class GameClubDressButton : TallenorScrollDragButton
    {
        [Inject]
        public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData{ get; set; }

        [Inject]
        public GameClubData clubData { get; set; }

        [Inject]
        public GameClubItemBtnClickSignal clubItemBtnClickSignal { get; set; }

        [SerializeField]
        ClubDressItemID m_ItemID;
        protected GameButtonStateControl m_ButtonState;

        GameClubDressItemData m_ClubDressItemData;

        [SerializeField]
        Image m_Select;

        bool m_CanClick = true;

        protected override void Start()
        {
            base.Start();
            // Must run before InitStateControl, which reads the lock type from this data.
            m_ClubDressItemData = clubData.GetClubDressItemData(m_ItemID);
            m_Select.gameObject.SetActive(false);
            InitStateControl();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            storeUpdateSignal.AddListener(StoreUpdateEvent);
            clubItemBtnClickSignal.AddListener(OnClubDressItemBtnClick);
        }

        protected override void RemoveListeners()
        {
            storeUpdateSignal.RemoveListener(StoreUpdateEvent);
            clubItemBtnClickSignal.RemoveListener(OnClubDressItemBtnClick);
            base.RemoveListeners();
        }

        void StoreUpdateEvent()
        {
            InitStateControl();
        }
         
        [Inject]
        public TallenorDressStateModel dressStateModel { get; set; }

        public void InitStateControl()
        {
            m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
            if (m_ButtonState == null)
            {
                return;
            }

            var buttonStateData = new TallenorLockableItemData();
            // The GameObject name is the item id and also the second half of the key formatted
            // below: scene name, underscore, object name.
            buttonStateData.itemId = gameObject.name;
            buttonStateData.storeProductId = TallenorStoreID.AllItems;
            buttonStateData.price = 0;
            buttonStateData.lockType = m_ClubDressItemData.m_LockType;
            // Owning the all-items product unlocks every outfit whatever its own lock type. The
            // store signal re-runs this method, so a purchase takes effect at once.
            if (gameGlobalData.IsPurchased(TallenorStoreID.AllItems))
            {
                buttonStateData.lockType = TallenorLockType.Non;
            }
            buttonStateData.flurryKey = string.Format("{0}_{1}", GameFlurry.GetSceneFlurryName(gameGlobalData.CurSceneID), gameObject.name);
            m_ButtonState.InitState(buttonStateData, dressStateModel);
            m_ButtonState.OnReleased = OnReleased;
        }

        void OnClubDressItemBtnClick(GameClubDressItemData itemData)
        {
            ChangeStatus(itemData);
        }

        void ChangeStatus(GameClubDressItemData itemData)
        {
            // Compares by reference, so only the exact instance this button got from
            // GetClubDressItemData matches.
            if (itemData == m_ClubDressItemData)
            {
                m_Select.gameObject.SetActive(true);
            }
            else
            {
                m_Select.gameObject.SetActive(false);
            }
        }

        void OnReleased()
        {
            Debug.LogError("GameClubDressButton -> OnReleased");
            StartCoroutine(ProcessRelease());
        }

        IEnumerator ProcessRelease()
        {
            // Clicks are blocked for 0.1 s after a release; then the release itself is turned into
            // a single click once the flag is back on.
            m_CanClick = false;
            yield return new WaitForSeconds(0.1f);
            m_CanClick = true;
            OnClick();
        }

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        protected override void OnClick()
        {
            if (!m_CanClick)
            {
                return;
            }

            if (m_ButtonState != null)
            {
                // Unpurchased or semester-locked items hand the click to the state control and
                // never become selected.
                if (!m_ButtonState.IsPurchased || m_ButtonState.IsSemesterLock)
                {
                    m_ButtonState.Work();
                    return;
                }
            }

            // A button that is already selected does nothing, so tapping it again neither
            // re-broadcasts nor replays the sound.
            if (!m_Select.gameObject.activeInHierarchy)
            {
                clubItemBtnClickSignal.Dispatch(m_ClubDressItemData);
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15);
            }
        }
    }
}
