/*
 * A draggable list button for one dance skill inside a scrollable selection UI. It is built from
 * one of two prefabs and shows the skill icon. When the skill is locked and unpurchased, a tap or
 * drag hands off to a child GameButtonStateControl. Otherwise it sets an entry of
 * gameGlobalData.floorRvUse and dispatches the shared GameDanceSkillItemBtnClickSignal. Every item
 * listens to that signal, so all items reset their countdown fill and hide their tip, and the
 * matching item restarts its fill. InitInfo must run before use, because Init and InitStateControl
 * read the skill data and UI control it stores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    public class GameDanceSkillListItemButton : TallenorScrollDragButton
    {
        private const string DanceSkillItemPrefabsPath = "SelectDance/Skill_ItemParent";
        private const string DanceSkillChallengeItemPrefabsPath = "SelectDance/Skill_ItemParent_Challenge";

        [UnityEngine.SerializeField]
        private Image m_Icon;

        [UnityEngine.SerializeField]
        private Image m_DragIcon;

        [UnityEngine.SerializeField]
        private Image m_IconTip;

        private GameSkillsData m_DanceSkillData;

        private GameDanceSelectDanceUIControl m_DanceSelectUIControl;

        public Image m_DragImage;

        [UnityEngine.SerializeField]
        private GameObject m_Tip;

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        /// <summary>
        /// Instantiates the standard prefab and runs InitInfo right away, so the icon and lock
        /// state are set before the caller gets the instance. CreateChallenge differs only in the
        /// prefab path.
        /// </summary>
        public static GameDanceSkillListItemButton Create(GameDanceSelectDanceUIControl uiControl, GameSkillsData skillData, Transform parent)
        {
            GameDanceSkillListItemButton instance = TallenorLoad.Instantiate<GameDanceSkillListItemButton>(DanceSkillItemPrefabsPath, parent);
            instance.InitInfo(uiControl, skillData);
            return instance;
        }
        public static GameDanceSkillListItemButton CreateChallenge(GameDanceSelectDanceUIControl uiControl, GameSkillsData skillData, Transform parent)
        {
            GameDanceSkillListItemButton instance = TallenorLoad.Instantiate<GameDanceSkillListItemButton>(DanceSkillChallengeItemPrefabsPath, parent);
            instance.InitInfo(uiControl, skillData);
            return instance;
        }
        public GameSkillsData DanceSkillData
        {
            get { return m_DanceSkillData; }
        }
        protected override void AddListeners()
        {
            base.AddListeners();
            danceSkillItemBtnClick.AddListener(OnDanceSkillItemBtnClick);
        }
        protected override void RemoveListeners()
        {
            danceSkillItemBtnClick.RemoveListener(OnDanceSkillItemBtnClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// Runs on every listening item, including the sender, each time the signal is dispatched.
        /// </summary>
        void OnDanceSkillItemBtnClick(GameDanceSkillListItemButton button, GameDanceSelectSkillItemButton selectButton)
        {
            StopFillTip();
            if (this.m_Tip)
            {
                this.m_Tip.SetActive(false);
            }
            // Matches by m_Index only, so every item whose skill shares the dispatched index
            // starts the fill.
            if (button.DanceSkillData.m_Index == this.DanceSkillData.m_Index)
            {
                StartFillTip();
            }
        }

        public void ShowTip()
        {
            if (this.m_Tip)
            {
                this.m_Tip.SetActive(true);
            }
        }

        private void InitInfo(GameDanceSelectDanceUIControl uiControl, GameSkillsData skillData)
        {
            m_DanceSkillData = skillData;
            m_DanceSelectUIControl = uiControl;
            Init();
        }

        private void Init()
        {
            m_Icon.SetSprite(m_DanceSkillData.m_IconPath);
            m_Icon.SetNativeSize();

            m_DragIcon.SetSprite(m_DanceSkillData.m_IconPath);
            m_DragIcon.SetNativeSize();

            // The tip starts empty; StartFillTip later animates it from 1 down to 0.
            m_IconTip.fillAmount = 0;
            InitStateControl();
        }

        protected override void OnClick()
        {
            // Locked and unpurchased: the GameFlurry static fields are set before Work so the
            // store flow sees the dance type. It returns without dispatching the signal.
            if (this.m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                GameFlurry.miniStorePrefix = "moves";
                GameFlurry.miniStoreDanceType = this.m_DanceSelectUIControl.curDanceType;
                m_ButtonState.Work();
                return;
            }

            OnWork();
            // The target passed with the signal is the control's last selected skill slot.
            danceSkillItemBtnClick.Dispatch(this, m_DanceSelectUIControl.GetLastSelectSkill());
        }

        protected override void OnStartDarg()
        {
            if (this.m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                GameFlurry.miniStorePrefix = "moves";
                GameFlurry.miniStoreDanceType = this.m_DanceSelectUIControl.curDanceType;
                m_ButtonState.Work();
                // A locked item ends the drag through the base handler with no event data instead
                // of lifting the icon.
                base.OnCCDragEnd(null);
                return;
            }

            OnWork();
            base.OnStartDarg();
        }

        void OnWork()
        {
            // An RV lock sets index 0 and an IAP lock sets index 1. Any other lock type changes
            // nothing, and these flags are only ever set to true here.
            if (m_DanceSkillData.m_LockType == TallenorLockType.RV)
            {
                gameGlobalData.floorRvUse[0] = true;
            }
            else if (m_DanceSkillData.m_LockType == TallenorLockType.IAP)
            {
                gameGlobalData.floorRvUse[1] = true;
            }
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_InDrag) return;

            if (!m_EnableMove && m_ScrollView != null)
            {
                m_ScrollView.OnDrag(eventData);
                return;
            }

            // The first move after the press picks the gesture from the start and current
            // positions. The choice holds for later moves in the drag. The scroll type hands the
            // drag to the scroll view. The default type reparents the drag transform under
            // DragRootObj and then calls OnStartDarg, which may still end it for locked items.
            if (CurMoveType == DragMoveType.None)
            {
                CurMoveType = GetMoveType(DragStartPos, eventData.position);
                if (CurMoveType == m_ScrollView.DragType)
                {
                    OnButtonPress(false);

                    if (m_ScrollView != null)
                    {
                        m_ScrollView.OnDragStart(eventData);
                    }
                }
                else if (CurMoveType == m_DefaultDragType)
                {
                    m_DragTrans.SetSiblingIndex(1000);
                    m_DragTrans.SetParent(this.m_ScrollView.DragRootObj.transform);
                    OnStartDarg();
                }
            }
            else
            {
                // On later moves, a lifted icon follows the pointer only when m_EnableSetPos is
                // set. Any other gesture restores the original sibling index and keeps forwarding
                // to the scroll view.
                if (CurMoveType == m_DefaultDragType)
                {
                    if (m_EnableSetPos)
                    {
                        m_DragTrans.position = (Vector3)CCTool.GetScreenToUIWorldPos(eventData.position);
                    }
                }
                else
                {
                    m_DragTrans.SetSiblingIndex(startSiblingIndex);
                    if (m_ScrollView != null)
                    {
                        m_ScrollView.OnDrag(eventData);
                    }
                }
            }
        }

        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            // Finds the selected-skill slot under the release point. If there is none, the base
            // handler ends the drag at once.
            GameDanceSelectSkillItemButton dir = this.m_DanceSelectUIControl.GetTouchSelectSkillItem(eventData.position);
            if (dir != null)
            {
                danceSkillItemBtnClick.Dispatch(this, dir);
                // The base drag end runs 0.2 seconds after the dispatch rather than immediately.
                StartCoroutine(WaitFlyImage(eventData));
            }
            else
            {
                base.OnCCDragEnd(eventData);
            }
        }

        IEnumerator WaitFlyImage(PointerEventData eventData)
        {
            yield return new WaitForSeconds(0.2f);
            base.OnCCDragEnd(eventData);
        }

        protected override void OnMoveBackFinish()
        {
            base.OnMoveBackFinish();
            // Resets the drag transform's scale to one once the move-back finishes.
            this.m_DragTrans.localScale = Vector3.one;
        }
        /// <summary>
        /// int.MaxValue marks that no fill tween has been started, so StopFillTip skips the cancel.
        /// </summary>
        int m_FillUniqueId = int.MaxValue;

        void StartFillTip()
        {
            // Drives m_IconTip.fillAmount from 1 to 0 over the skill's m_AniTime. The tween id is
            // kept so StopFillTip can cancel it.
            this.m_FillUniqueId = LeanTween.value(base.gameObject, (value) => { this.m_IconTip.fillAmount = value; }, 1, 0, DanceSkillData.m_AniTime).uniqueId;
        }

        public void StopFillTip()
        {
            // The id is not reset after cancelling, so later calls cancel the old id again. The
            // fill is forced to 0 either way.
            if (this.m_FillUniqueId != int.MaxValue)
                LeanTween.cancel(base.gameObject, this.m_FillUniqueId);
            this.m_IconTip.fillAmount = 0;
        }

        protected GameButtonStateControl m_ButtonState;
        [Inject]
        public TallenorDressStateModel dressStateModel { get; set; }
        private void InitStateControl()
        {
            // Class status of 0 or more gives NORMAL, below 0 gives IAP. Challenge dances always
            // use the skill's own lock type, and NORMAL is also replaced by it. Example: a
            // non-challenge dance with status -1 stays IAP whatever the skill data says. With
            // status 0 and a skill marked RV, the lock type becomes RV.
            TallenorLockType lockType = recordStateModel.GetClassStatus(this.m_DanceSelectUIControl.curDanceType, this.m_DanceSkillData.lockCourse) >= 0 ? TallenorLockType.NORMAL : TallenorLockType.IAP;

            if (this.m_DanceSelectUIControl.curDanceType == DanceType.Challenge)
            {
                lockType = this.m_DanceSkillData.m_LockType;
            }

            if (lockType == TallenorLockType.NORMAL)
            {
                lockType = this.m_DanceSkillData.m_LockType;
            }

            // Without a state-control child, no lock data is built. m_ButtonState stays null, so
            // OnClick and OnStartDarg treat the item as usable.
            m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
            if (m_ButtonState == null)
                return;

            TallenorLockableItemData gearLockData = new TallenorLockableItemData();
            // The item id is one-based: m_Index 0 gives "move_1". The flurry key joins dance type,
            // scene name and item id with underscores.
            gearLockData.itemId = "move_" + (m_DanceSkillData.m_Index + 1);
            gearLockData.storeProductId = gameGlobalData.GetStoreIdByDance(this.m_DanceSelectUIControl.curDanceType);
            gearLockData.lockType = lockType;
            gearLockData.flurryKey = string.Format("{0}_{1}_{2}", this.m_DanceSelectUIControl.curDanceType, GameFlurry.GetSceneFlurryName(gameGlobalData.CurSceneID), gearLockData.itemId);
            m_ButtonState.InitState(gearLockData, dressStateModel);
            // Releasing the state control routes back to OnClick, which checks IsPurchased again.
            m_ButtonState.OnReleased = () => OnClick();

            // The lock label is opaque white when the class status is 0 or more. Otherwise it gets
            // alpha 1/255, nearly invisible but still active.
            if (recordStateModel.GetClassStatus(this.m_DanceSelectUIControl.curDanceType, this.m_DanceSkillData.lockCourse) >= 0)
                this.m_ButtonState.LockLabel.GetComponent<Image>().color = Color.white;
            else
                this.m_ButtonState.LockLabel.GetComponent<Image>().color = new Color(1, 1, 1, 1.0f / 255);
        }
    }
}
