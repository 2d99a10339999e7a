/*
 * One slot in the selected-moves row. A slot is locked when its store item for the current dance
 * type is not purchased and its serialized lock flag is set; locked slots show the lock overlay
 * and open the mini store on click or when a skill is dropped on them. Filling or clearing a slot
 * updates its icon and makes the owning panel refresh its buttons. Dragging a slot's content away
 * from its start clears it, while a short drag moves it back. After InitDanceSkillUI the slot
 * ignores drag, click and press.
 */
using System.Collections;
using ZenmeNia;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceSelectSkillItemButton : TallenorUINormalButton, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private GameObject m_Lock;
        /// <summary>
        /// Serialized starting lock, also overwritten by IsLock; once a purchase sets it false,
        /// later ChangeStatus calls keep it false.
        /// </summary>
        [SerializeField]
        private bool m_IsLock;
        [SerializeField]
        private GameObject m_Tip;
        [SerializeField]
        private GameDanceSelectDanceUIControl m_SelectDanceUIControl;
        [SerializeField]
        private Image m_FillImage;
        [SerializeField]
        private GameObject m_FillMask;

        [SerializeField]
        private GameObject m_DeleteBtn;

        private bool m_IsTip;
        private bool m_IsFill;
        private GameSkillsData m_SkillData;

        /// <summary>
        /// Store item for the panel's current dance type, set in Init; ChangeStatus checks purchase
        /// against it.
        /// </summary>
        private TallenorStoreID skillButtonStoreID;

        [Inject]
        public TallenorStoreUpdateStateSignal storeUpdateStateSignal { get; set; }
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        protected bool m_InDrag = false;
        [SerializeField]
        private bool m_EnableBackAnimation;
        [SerializeField]
        protected Transform m_DragTrans;
        /// <summary>
        /// World start of the drag transform, refreshed at each drag start and used as the centre
        /// of the move-back box.
        /// </summary>
        protected Vector3 m_StartPos;
        protected Vector3 m_StartLocalPos;
        [SerializeField]
        private Transform m_DragParent;

        private bool m_TipStatus = false;
        private bool m_IsDanceSkillUI = false;
        /// <summary>
        /// int.MaxValue means no fill tween has been started.
        /// </summary>
        private int m_FillUniqueId = int.MaxValue;

        protected override void Start()
        {
            base.Start();
        }

        private void InitStoreID()
        {
            skillButtonStoreID = gameGlobalData.GetStoreIdByDance(m_SelectDanceUIControl.curDanceType);
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            storeUpdateStateSignal.AddListener(OnStoreUpdateState);
        }
        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            storeUpdateStateSignal.RemoveListener(OnStoreUpdateState);
        }

        private void OnStoreUpdateState()
        {
            ChangeStatus();
        }

        public GameSkillsData SkillData
        {
            get
            {
                return m_SkillData;
            }
        }

        /// <summary>
        /// The panel calls this from InitSkill. The panel reference is resolved first because
        /// InitStoreID reads its dance type; then the drag start position is recorded and the lock
        /// state applied.
        /// </summary>
        public void Init()
        {
            if (m_SelectDanceUIControl == null)
            {
                m_SelectDanceUIControl = GetComponentInParent<GameDanceSelectDanceUIControl>();
            }
            InitStoreID();
            m_StartPos = m_DragTrans.position;
            m_StartLocalPos = m_DragTrans.localPosition;
            m_Icon.gameObject.SetActive(IsFill);
            m_Tip.SetActive(m_IsTip);
            ChangeStatus();
        }

        public void SetTipActive(bool isActive)
        {
            m_IsTip = isActive;
            m_Tip.gameObject.SetActive(m_IsTip);
        }

        [Inject]
        public TallenorStoreControl m_StoreControl { get; set; }

        /// <summary>
        /// A purchase unlocks the slot; otherwise it keeps its current lock flag.
        /// </summary>
        private void ChangeStatus()
        {
            if (m_StoreControl.IsPurchased(skillButtonStoreID))
            {
                IsLock = false;
            }
            else
            {
                IsLock = m_IsLock;
            }
        }

        /// <summary>
        /// Setting this toggles the icon and refreshes the panel's buttons, so every fill or clear
        /// reruns the panel's fill check.
        /// </summary>
        public bool IsFill
        {
            get
            {
                return m_IsFill;
            }
            set
            {
                m_IsFill = value;
                m_Icon.gameObject.SetActive(IsFill);
                m_SelectDanceUIControl.ShowPlayDanceButton();
            }
        }

        public bool IsLock
        {
            get
            {
                return m_IsLock;
            }

            set
            {
                m_IsLock = value;
                m_FillMask.SetActive(m_IsLock);
                m_Lock.SetActive(m_IsLock);
            }
        }

        public Vector3 GetIconPos()
        {
            return m_Icon.transform.position;
        }

        /// <summary>
        /// A locked slot plays a sound and opens the mini store instead of taking the skill,
        /// leaving IsFill unchanged.
        /// </summary>
        public void AddSkill(GameSkillsData skillData, Sprite sprite)
        {
            if(IsLock == true)
            {
                TallenorAudio.PlaySound("sound_effect/shake_pop", false);
                ShowStorePopup();
            }
            else
            {
                m_SkillData = skillData;
                m_Icon.sprite = sprite;
                IsFill = true;
            }
        }

        /// <summary>
        /// Sets the static analytics fields before opening the mini store for this slot's store id.
        /// </summary>
        private void ShowStorePopup()
        {
            GameFlurry.miniStorePrefix = "slot";
            GameFlurry.miniStoreDanceType = m_SelectDanceUIControl.curDanceType;
            GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
            GameFlurry.m_CurStoreItem = "Performance slot";
            TallenorMainController.Instance.ShowMiniStorePopup(skillButtonStoreID, TallenorMiniStoreOpenType.ItemClickMiniStore);
        }

        /// <summary>
        /// The panel refresh inside the IsFill setter runs before SkillData is cleared; it reads
        /// only IsFill.
        /// </summary>
        public void RemoveSkill()
        {
            m_Icon.sprite = null;
            IsFill = false;
            m_SkillData = null;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            m_StartPos = m_DragTrans.position;
            OnCCDragStart(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            OnCCDragMove(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            OnCCDragEnd(eventData);
        }

        /// <summary>
        /// A second begin-drag while dragging is ignored. The drag transform moves under
        /// m_DragParent, and the tip and delete button are hidden with the tip state remembered.
        /// </summary>
        private void OnCCDragStart(PointerEventData eventData)
        {
            if (m_InDrag)
            {
                return;
            }
            m_InDrag = true;

            OnButtonPress(false);
            m_DragTrans.parent = m_DragParent;
            SaveDragStatus();
        }

        private void SaveDragStatus()
        {
            m_TipStatus = m_IsTip;
            m_Tip.SetActive(false);
            m_DeleteBtn.SetActive(false);
        }

        private void ResetDragStatus()
        {
            m_Tip.SetActive(m_TipStatus);
            m_DeleteBtn.SetActive(true);
        }

        private void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }

            m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
        }

        private void OnCCDragEnd(PointerEventData eventData)
        {
            StopDrag(eventData);
        }

        /// <summary>
        /// Drop test with a 2×2 world-unit box centred on the drag start, e.g. start (4, 1) covers
        /// x 3–5 and y 0–2. Inside, the content moves back; outside, the slot is cleared and the
        /// content snaps back at once, with the delete button shown and the tip left hidden.
        /// </summary>
        private void StopDrag(PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }
            Rect rect = new Rect(m_StartPos.x - 1, m_StartPos.y - 1, 2, 2);
            if (rect.Contains(m_DragTrans.position))
            {
                StartCoroutine(IMoveBack());
            }
            else
            {
                RemoveSkill();
                m_DragTrans.parent = this.transform;
                m_DragTrans.localPosition = m_StartLocalPos;
                m_DeleteBtn.SetActive(true);
                m_InDrag = false;
            }
        }

        /// <summary>
        /// Touch is disabled and later restored only if it was enabled at the start. The move lasts
        /// distance / 30 seconds, e.g. 3 units take 0.1 s.
        /// </summary>
        private IEnumerator IMoveBack()
        {
            bool _MainTouchEnable = TallenorMainController.Instance.TouchEnable;
            m_DragTrans.parent = this.transform;
            if (_MainTouchEnable)
            {
                TallenorMainController.Instance.TouchEnable = false;
            }
            if (m_EnableBackAnimation)
            {
                float time = Vector3.Distance(m_DragTrans.position, m_StartPos) / 30f;
                CCAction.MoveLocal(m_DragTrans.gameObject, m_StartLocalPos, time, LeanTweenType.linear);
                yield return new WaitForSeconds(time);
            }
            else
            {
                m_DragTrans.localPosition = m_StartLocalPos;
            }
            if (_MainTouchEnable)
            {
                TallenorMainController.Instance.TouchEnable = true;
            }
            OnMoveBackFinish();
        }

        /// <summary>
        /// m_InDrag clears only here, so new drags are ignored until the move back ends.
        /// </summary>
        private void OnMoveBackFinish()
        {
            ResetDragStatus();
            m_InDrag = false;
            OnButtonPress(false);
        }

        /// <summary>
        /// In normal mode only locked slots react to a click, by opening the store.
        /// </summary>
        protected override void OnClick()
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            if (IsLock)
            {
                ShowStorePopup();
            }
        }

        /// <summary>
        /// Press feedback is shown only for locked slots; unlocked ones react only to dragging.
        /// </summary>
        protected override void OnButtonPress(bool press)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            if (IsLock)
            {
                base.OnButtonPress(press);
            }
        }

        /// <summary>
        /// Fills the bar from 0 to 1 over the skill's m_AniTime, so SkillData must be set; the
        /// tween id is kept so StopFillTip cancels only this tween.
        /// </summary>
        public void StartFillTip()
        {
            m_FillUniqueId = LeanTween.value(gameObject, (value) => { m_FillImage.fillAmount = value; }, 0, 1, m_SkillData.m_AniTime).uniqueId;
        }

        /// <summary>
        /// The bar is emptied even when no tween was started.
        /// </summary>
        public void StopFillTip()
        {
            if (m_FillUniqueId != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_FillUniqueId);
            }
            m_FillImage.fillAmount = 0;

        }

        /// <summary>
        /// Switches the slot to display-only: drag, click and press are ignored from now on, and
        /// tip and delete button are hidden.
        /// </summary>
        public void InitDanceSkillUI()
        {
            m_IsDanceSkillUI = true;
            m_DeleteBtn.SetActive(false);
            m_Tip.SetActive(false);
        }
    }
}
