/*
 * Drives the dance-move selection screen, made of a scrolling list of skill items for the current
 * dance type and a row of slot buttons found under m_SelectSkillTrans. Clicking a list item
 * dispatches showSkillSignal to preview the skill. When a target slot is given, it also animates
 * the item's drag image into that slot, and the slot's IsFill setter then calls back to update the
 * next button and the show-skill button. Contest step signals show or hide the panel, and
 * ShowSkillUI and HideSkillUI tween the four panel pieces between on-screen positions and the
 * off-screen ones that Start also sets. InitSkillSelectItem must run before any method that walks
 * m_SelectSkills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenmeNia;
using TabTale;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceSelectDanceUIControl : GameView
    {
        /// <summary>
        /// Dispatched with the skill to preview, both when a list item is clicked and for each
        /// filled slot during ShowCurSkill playback.
        /// </summary>
        public Signal<GameSkillsData> showSkillSignal = new Signal<GameSkillsData>();

        [SerializeField]
        protected TallenorScrollControl m_SkillItemScroll;
        [SerializeField]
        protected GameDanceShowSkillButton m_ShowSkillBtn;
        private Dictionary<string, List<TallenorRoleDressItemHolder>> m_CategoryItemDic;
        [SerializeField]
        protected GameObject m_Mask;
        [SerializeField]
        private GameObject m_Parent;

        /// <summary>
        /// Slot buttons collected once from m_SelectSkillTrans's children by InitSkillSelectItem;
        /// null until then, and only StopCurSelectSkill checks for that.
        /// </summary>
        private GameDanceSelectSkillItemButton[] m_SelectSkills;

        [SerializeField]
        private GameDanceNextButton m_NextBtn;


        private List<GameDanceSkillListItemButton> m_ButtonList = new List<GameDanceSkillListItemButton>();

        /// <summary>
        /// The first list item created by InitSkill, which ShowTip highlights.
        /// </summary>
        private GameDanceSkillListItemButton m_FirstSkillButton;
        private bool scrollShowed;
        public DanceType curDanceType = DanceType.Ballet;
        /// <summary>
        /// Handle for the running ShowCurSkill playback, kept so StopCurSelectSkill can stop it
        /// before a new playback or fly animation starts.
        /// </summary>
        private Coroutine m_ShowCurSelectCoroutine;

        [SerializeField]
        protected GameObject m_SelectSkillTrans;
        [SerializeField]
        protected GameObject m_SkillsTrans;
        [SerializeField]
        private GameObject m_BackToStage;
        [SerializeField]
        private GameObject m_SelectDone;

        [Inject]
        public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClickSignal { get; set; }

        [Inject]
        public ContestStepControlSignal stepSignal { get; set; }

        [Inject]
        public GameGlobalData globalData { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        /// <summary>
        /// Subscribes to skill-item clicks, store state updates and contest step changes;
        /// RemoveListeners detaches the same three before calling the base.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            danceSkillItemBtnClickSignal.AddListener(OnDanceSkillBtnClick);
            m_UpdateStoreStateSingal.AddListener(HideButtonAfterStore);
            stepSignal.AddListener(ContstStepCommond);
        }

        protected override void RemoveListeners()
        {
            danceSkillItemBtnClickSignal.RemoveListener(OnDanceSkillBtnClick);
            m_UpdateStoreStateSingal.RemoveListener(HideButtonAfterStore);
            stepSignal.RemoveListener(ContstStepCommond);
            base.RemoveListeners();
        }

        /// <summary>
        /// PlayDance hides the parent and DesignDance shows it; every step other than DesignDance,
        /// PlayDance included, also runs HideSkillUI to slide the panels off-screen.
        /// </summary>
        private void ContstStepCommond(ContestStep step)
        {
            if (step == ContestStep.PlayDance && m_Parent != null)
            {
                m_Parent.SetActive(false);
            }
            bool isDesign = step == ContestStep.DesignDance;
            if (isDesign)
            {
                if (m_Parent != null)
                {
                    m_Parent.SetActive(true);
                }
            } else
            {
                HideSkillUI();
            }
        }
        /// <summary>
        /// Init collects the slots first; the pieces are then placed at the same off-screen offsets
        /// HideSkillUI tweens to, so ShowSkillUI slides them in from there.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Init();
            m_SelectSkillTrans.transform.SetLocal_Y(100);
            m_SkillsTrans.transform.SetLocal_Y(-120);
            m_BackToStage.transform.SetLocal_X(-165f);
            m_SelectDone.transform.SetLocal_X(165f);
            m_NextBtn.gameObject.SetActive( false );
            if (m_Parent != null)
            {
                m_Parent.SetActive(false);
            }
        }

        public virtual void Init()
        {
            InitSkillSelectItem();
            InitBackButton();
        }

        /// <summary>
        /// With no completed shows yet and the show scene active, swaps the back button's first
        /// child for its second; m_BackToStage needs at least two children.
        /// </summary>
        private void InitBackButton()
        {
            if (recordStateModel.ShowCompleteTimes == 0 && globalData.CurSceneID == TallenorSceneID.Show)
            {
                m_BackToStage.transform.GetChild(0).gameObject.SetActive(false);
                m_BackToStage.transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The lookup happens only once; later calls keep the cached array, so slots added
        /// afterwards are not picked up.
        /// </summary>
        public virtual void InitSkillSelectItem()
        {
            if (m_SelectSkills == null)
            {
                m_SelectSkills = m_SelectSkillTrans.GetComponentsInChildren<GameDanceSelectSkillItemButton>();
            }
        }

        public void CleanSelectedSkills()
        {
            for (int i = 0; i < m_SelectSkills.Length; i++)
            {
                m_SelectSkills[i].RemoveSkill();
            }
        }

        /// <summary>
        /// Hit-tests a screen point against each unlocked slot with a 1×2 world-unit box centred on
        /// the slot, e.g. a slot at (3, 0) covers x 2.5–3.5 and y −1–1; returns the first match in
        /// slot order, or null when nothing matches.
        /// </summary>
        public GameDanceSelectSkillItemButton GetTouchSelectSkillItem(Vector3 position)
        {
            Vector3 pos = TallenorMainController.UICamera.ScreenToWorldPoint(position);
            for (int i = 0; i < m_SelectSkills.Length; i++)
            {
                if (m_SelectSkills[i].IsLock == false)
                {
                    Rect rect = new Rect(m_SelectSkills[i].transform.position.x - 0.5f, m_SelectSkills[i].transform.position.y - 1f, 1f, 2f);
                    if (rect.Contains(pos))
                    {
                        return m_SelectSkills[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first slot in order that is not filled, locked ones included, or null when
        /// all are filled.
        /// </summary>
        public GameDanceSelectSkillItemButton GetLastSelectSkill()
        {
            for (int i = 0; i < m_SelectSkills.Length; i++)
            {
                if (m_SelectSkills[i].IsFill == false)
                {
                    return m_SelectSkills[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the global selection from scratch in slot order, including unlocked slots whose
        /// SkillData is still null.
        /// </summary>
        public void SaveSelectSkill()
        {
            globalData.ClearSelectSkill();
            for (int i = 0; i < m_SelectSkills.Length; i++)
            {
                if (m_SelectSkills[i].IsLock == false)
                {
                    globalData.AddSelectSkill(m_SelectSkills[i].SkillData);
                }
            }
        }

        /// <summary>
        /// True when every unlocked slot is filled; locked slots are skipped, so with every slot
        /// locked the result is true.
        /// </summary>
        public bool IsFillOver()
        {
            bool result = true;
            for (int i = 0; i < m_SelectSkills.Length; i++)
            {
                if (m_SelectSkills[i].IsFill == false && m_SelectSkills[i].IsLock == false)
                {
                    result = false;
                }
            }
            return result;
        }

		[Inject]
		public TallenorStoreUpdateStateSignal m_UpdateStoreStateSingal { get; set; }

        /// <summary>
        /// Called from each slot's IsFill setter, so the next button and the show-skill button's
        /// grey state follow every fill or removal.
        /// </summary>
        public void ShowPlayDanceButton()
        {
            m_ShowSkillBtn.ChangeButtonStatus(IsFillOver());
            if (IsFillOver())
            {
                m_NextBtn.Show();
            }
            else
            {
                m_NextBtn.Hide();
            }
        }
        /// <summary>
        /// On any store state change the show-skill button is greyed and next is hidden, whatever
        /// the slots currently hold.
        /// </summary>
        private void HideButtonAfterStore()
        {
            if(m_ShowSkillBtn!=null)
            {
                m_ShowSkillBtn.ChangeButtonStatus(false);
            }
            m_NextBtn.Hide();
        }

        /// <summary>
        /// Stops playback and all fill bars first so no tip keeps animating while the image flies.
        /// </summary>
        private void FlyToSkillParent(GameSkillsData skillData, Image image, GameDanceSelectSkillItemButton button)
        {
            StopCurSelectSkill();
            StartCoroutine(ShowFlyToSkillParent(skillData, image, button));
        }

        /// <summary>
        /// Touch is off for the 0.2 s flight; the drag image is then snapped back to its local
        /// origin and scale, so the list item looks unchanged, before the slot takes the skill. A
        /// locked slot opens the store instead.
        /// </summary>
        IEnumerator ShowFlyToSkillParent(GameSkillsData skillData, Image image, GameDanceSelectSkillItemButton button)
        {
            TallenorMainController.Instance.TouchEnable = false;
            LeanTween.move(image.gameObject, button.GetIconPos(), 0.2f);
            LeanTween.scale(image.gameObject, Vector3.one * 0.75f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            image.transform.localPosition = Vector3.zero;
            image.transform.localScale = Vector3.one;
            button.AddSkill(skillData, image.sprite);
            SetCurSelectTip(button);
            TallenorMainController.Instance.TouchEnable = true;
        }

        /// <summary>
        /// Only the given slot keeps its tip, and only if it ended up filled; when a locked slot
        /// refused the skill, every tip is turned off.
        /// </summary>
        private void SetCurSelectTip(GameDanceSelectSkillItemButton button)
        {
            for (int i = 0; i < m_SelectSkills.Length; i++)
            {
                if (m_SelectSkills[i].IsFill && m_SelectSkills[i] == button)
                {
                    m_SelectSkills[i].SetTipActive(true);
                }
                else
                {
                    m_SelectSkills[i].SetTipActive(false);
                }
            }
        }

        #region Init Skill

        /// <summary>
        /// pInitCount caps how many sorted items get buttons; pInitLock adds lock overlays for
        /// matching class data.
        /// </summary>
        public virtual void InitSkillItems(DanceType pType = DanceType.Ballet, int pInitCount = 1000, bool pInitLock = true)
        {  
            StartCoroutine(InitSkill(pType, pInitCount, pInitLock));
        }

        protected virtual GameDanceSkillListItemButton CreateSkillItem(GameSkillsData skillData)
        {
            return GameDanceSkillListItemButton.Create(this, skillData, m_SkillItemScroll.GridGroup.transform);
        }

        /// <summary>
        /// Re-initializes every slot for the new dance type and waits two frames before reading the
        /// canvas landscape ratio.
        /// </summary>
        public IEnumerator InitSkill(DanceType pType = DanceType.Ballet, int pInitCount = 1000, bool pInitLock = true)
        {
            curDanceType = pType;
            m_SelectSkills.ForEach(f =>
            {
                f.Init();
            });
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // The scroll width becomes the panel width times that ratio, e.g. a 1000-wide panel
            // with ratio 0.8 gives an 800-wide scroll.
            float tatioLandscape = gameObject.GetComponentInChildren<SetCanvasBounds>().GetLandscapeRatio();
            Debug.LogError("!!!!!!!!!! tatioLandscape : " + tatioLandscape);
            m_SkillItemScroll.GetComponent<RectTransform>().SetWidth(this.gameObject.GetComponent<RectTransform>().GetWidth() * tatioLandscape);
            // Scrolling stays off while the list is cleared and rebuilt, and comes back on after
            // the grid is sized.
            m_SkillItemScroll.ScrollRect.enabled = false;
            m_SkillItemScroll.Clear();
            yield return new WaitForEndOfFrame();

            List<GameSkillsData> itemDataList = globalData.GetSkillItemList(curDanceType);
            

            // Items are created in orderIndex order, not in the order the global data returns
            // them.
            itemDataList = itemDataList.OrderBy(f => f.orderIndex).ToList();

            // Clamped to the item count, so the default 1000 with 12 items creates 12, and a
            // negative count creates none.
            pInitCount = Mathf.Clamp(pInitCount, 0, itemDataList.Count);
            m_ButtonList.Clear();
            if (itemDataList != null)
            {
                for (int i = 0; i < pInitCount; i++)
                {
                    GameDanceSkillListItemButton listItem = CreateSkillItem(itemDataList[i]);
                    if (i == 0)
                    {
                        m_FirstSkillButton = listItem;
                    }
                    m_ButtonList.Add(listItem);
                }
            }
            m_SkillItemScroll.InitSize();
            m_SkillItemScroll.SetGridEnable(true);
            m_SkillItemScroll.ScrollRect.enabled = true;
            // One lock overlay per episode class data whose dance type matches, parented into the
            // same grid as the items.
            if (pInitLock)
            {
                GameGLDData gameData = TallenorRoot.GetInstance<GameGLDData>();
                gameData.m_EpisodePlanData.m_ClassDatas.ForEach(f =>
                {
                    if (f.m_DanceType == curDanceType)
                    {
                        MovesLockControl l_Control = TallenorLoad.Instantiate<MovesLockControl>("MovesLockParent", m_SkillItemScroll.GridGroup.transform);
                        l_Control.InitLockControl(curDanceType, f);
                    }
                });
            }
            // In the show scene, or in a contest with a non-Challenge dance, the list starts at
            // its right end and eases back to the left end over 1.5 s.
            if (!scrollShowed && (globalData.CurSceneID == TallenorSceneID.Show ||
                    (globalData.CurSceneID == TallenorSceneID.Contest && curDanceType != DanceType.Challenge)))
            {
                m_SkillItemScroll.ScrollRect.horizontalNormalizedPosition = 1;
                LeanTween.value(gameObject, 1, 0, 1.5f).setEase(LeanTweenType.easeOutQuad).setOnUpdate(f =>
               m_SkillItemScroll.ScrollRect.horizontalNormalizedPosition = f);
            }
        }
        
        #endregion

        /// <summary>
        /// Any earlier playback and fill bars are stopped first; the new coroutine is stored so it
        /// can be stopped later.
        /// </summary>
        public void ShowCurSelectSkill()
        {
            StopCurSelectSkill();
            m_ShowCurSelectCoroutine = StartCoroutine(ShowCurSkill());
        }

        /// <summary>
        /// Plays filled slots in order: each is previewed, its fill bar started, and the loop waits
        /// that skill's m_AniTime before the next; empty slots are skipped with no delay.
        /// </summary>
        public IEnumerator ShowCurSkill()
        {
            for (int i = 0; i < m_SelectSkills.Length; i++)
            {
                if (m_SelectSkills[i].IsFill)
                {
                    showSkillSignal.Dispatch(m_SelectSkills[i].SkillData);
                    m_SelectSkills[i].StartFillTip();

                    yield return new WaitForSeconds(m_SelectSkills[i].SkillData.m_AniTime);
                }
            }
        }

        public void ShowTip()
        {
            m_FirstSkillButton.ShowTip();
        }

        /// <summary>
        /// Also resets the fill bar of every list item under the scroll, so all progress indicators
        /// return to empty.
        /// </summary>
        public void StopCurSelectSkill()
        {
            if (m_ShowCurSelectCoroutine != null)
            {
                StopCoroutine(m_ShowCurSelectCoroutine);
            }
            if (m_SelectSkills != null)
            {
                for (int i = 0; i < m_SelectSkills.Length; i++)
                {
                    m_SelectSkills[i].StopFillTip();
                }
            }
            GameDanceSkillListItemButton[] gameDanceSkillListItems = m_SkillItemScroll.GetComponentsInChildren<GameDanceSkillListItemButton>();
            for (int i = 0; i < gameDanceSkillListItems.Length; i++)
            {
                gameDanceSkillListItems[i].StopFillTip();
            }
        }

        /// <summary>
        /// Tweens the four pieces from the off-screen offsets to their on-screen positions over 0.5
        /// s.
        /// </summary>
        public void ShowSkillUI()
        { gameObject.SetActive(true);
            LeanTween.moveLocalY(m_SelectSkillTrans, -55f, 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalY(m_SkillsTrans, 72f, 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalX(m_BackToStage, 65f, 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalX(m_SelectDone, -65f, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    /// <summary>
    /// The mask blocks input during the 0.5 s slide-out; when the last tween completes it is
    /// removed and touch re-enabled. Nothing happens when m_SelectSkillTrans is null.
    /// </summary>
    public void HideSkillUI()
        {
            if (m_SelectSkillTrans != null)
            {
                StopCurSelectSkill();
                m_Mask.SetActive(true);
                LeanTween.moveLocalY(m_SelectSkillTrans, 100f, 0.5f).setEase(LeanTweenType.easeOutBack);
                LeanTween.moveLocalY(m_SkillsTrans, -120f, 0.5f).setEase(LeanTweenType.easeOutBack);
                LeanTween.moveLocalX(m_BackToStage, -165f, 0.5f).setEase(LeanTweenType.easeOutBack);
                LeanTween.moveLocalX(m_SelectDone, 165f, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(()=> {
                    m_Mask.SetActive(false);
                    TallenorMainController.Instance.TouchEnable = true;
                });
            }
        }
#region Signal resp

        /// <summary>
        /// The clicked skill is always previewed; only with a target slot does the item's drag
        /// image fly into it.
        /// </summary>
        private void OnDanceSkillBtnClick(GameDanceSkillListItemButton button, GameDanceSelectSkillItemButton selectButton)
        {
            showSkillSignal.Dispatch(button.DanceSkillData);
            if (selectButton != null)
            {
                FlyToSkillParent(button.DanceSkillData, button.m_DragImage, selectButton);                
            }
        }

#endregion
    }
}
