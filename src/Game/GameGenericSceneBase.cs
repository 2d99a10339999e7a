using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Base of every scene manager. Set-up runs in Start: initScene, initCharacter, initUI,
    /// PlayStart; one frame later OnLoadingFinished starts the entry checks of CheckPreSceneStart
    /// (scene lock, checks before the scene, tasks, story dialogue), which end in OnSceneStart.
    /// While playing, UI button clicks arrive as OnButtonClickWithButtonName/Id, closed popups as
    /// OnPopupClose, the device back key as OnBackButtonPress, store changes as
    /// OnStoreUpdateEvent/OnPurchased. The first FinishedStarCompleteSignal of a visit completes
    /// the scene (SceneComplete); when the scene lets stars fly, its XP flies into the semester bar
    /// and the finished-star popup plays, whose own completion signal (or its absence from the
    /// loaded popup) leads to SceneCompleteFinished; otherwise SceneCompleteFinished follows at
    /// once. Leaving the scene (its objects end, before the next scene's module is set up) runs
    /// PlayEnd.
    /// </summary>
    public class GameGenericSceneBase : GameView, IBackButtonListener
    {
        private const string SceneLockPopupPath = "Popup/SceneLockPopup";
        private const string FinishedStarPopupPath = "FinishedStarPrefab";

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [Inject]
        public GameTaskStateModel taskStateModel { get; set; }

        [Inject]
        public GameGLDData gameGLDData { get; set; }

        [Inject]
        public TallenorRoleControl roleControl { get; set; }

        [Inject]
        public ShapingRoleData shapingRoleData { get; set; }

        [Inject]
        public TallenorGlobalRecordModel GlobalRecordModel { get; set; }

        [Inject]
        public GameVideoRecordModel baseVideoRecordModel { get; set; }

        [Inject]
        public MusicManager musicManager { get; set; }

        [Inject]
        public FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }

        [Inject]
        public TallenorRemovePopupSignal removePopupSignal { get; set; }

        [Inject]
        public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

        [Inject]
        public TallenorPopupClosedSignal popupClosedSignal { get; set; }

        [Inject]
        public TallenorStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

        [Inject]
        public IBackButtonService backButtonService { get; set; }

        /// <summary>
        /// Blocks the input of the scene while the XP of the completed scene flies in.
        /// </summary>
        [SerializeField]
        protected GameObject m_XPMask;

        protected TallenorSceneID m_SceneID;
        protected TallenorRoleEntity m_CurRole;
        protected bool m_SceneLock;
        protected DeltaDNAEntryType m_CurDeltaDNAEntryType;

        private bool m_IsSceneComplete;
        private bool m_IsWaitFinishedStar;
        private bool m_IsSceneCompleteFinished;
        private bool m_IsPlayEnded;

        /// <summary>The same global data as gameGlobalData, under the name some scenes use.</summary>
        public GameGlobalData GlobalData
        {
            get { return gameGlobalData; }
        }

        protected TallenorMainController m_MainController
        {
            get { return TallenorMainController.Instance; }
        }

        protected TallenorSceneID curSceneId
        {
            get { return m_SceneID; }
        }

        /// <summary>
        /// Where the player goes after this scene: the Contest once the star meter is full and
        /// tickets are not unlimited, otherwise the Map.
        /// </summary>
        protected TallenorSceneID nextSceneId
        {
            get
            {
                if (recordStateModel.currentStar >= recordStateModel.maxStar && !gameGlobalData.IsPurchased(TallenorStoreID.UnlimitedTickets))
                {
                    return TallenorSceneID.Contest;
                }
                return TallenorSceneID.Map;
            }
        }

        #region set-up

        protected override void Start()
        {
            base.Start();
            m_SceneID = gameGlobalData.CurSceneID;
            m_CurDeltaDNAEntryType = GameFlurry.m_CurDeltaDNAEntryType;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;
            gameGlobalData.SetEnterSceneCounts(m_SceneID);
            // Waits from here, so the entry checks (the scene lock first) run whatever the set-up does.
            StartCoroutine(WaitLoadingFinished());

            initScene();
            initCharacter();
            initUI();
            PlayStart();
        }

        private IEnumerator WaitLoadingFinished()
        {
            yield return null;
            OnLoadingFinished();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            uiButtonClickSignal.AddListener(OnButtonClick);
            popupClosedSignal.AddListener(OnPopupClose);
            storeUpdateStateSignal.AddListener(OnStoreUpdateEvent);
            finishedStarCompleteSignal.AddListener(OnFinishedStarComplete);
            backButtonService.AddListener(this);
        }

        protected override void RemoveListeners()
        {
            backButtonService.RemoveListener(this);
            finishedStarCompleteSignal.RemoveListener(OnFinishedStarComplete);
            storeUpdateStateSignal.RemoveListener(OnStoreUpdateEvent);
            popupClosedSignal.RemoveListener(OnPopupClose);
            uiButtonClickSignal.RemoveListener(OnButtonClick);
            base.RemoveListeners();
        }

        protected override void OnUnRegister()
        {
            if (!m_IsPlayEnded)
            {
                m_IsPlayEnded = true;
                PlayEnd();
            }
            base.OnUnRegister();
        }

        protected virtual void initScene()
        {
        }

        /// <summary>
        /// The scene's main character is the player's role, kept by the role control across scenes.
        /// </summary>
        protected virtual void initCharacter()
        {
            m_CurRole = roleControl.CurRole;
        }

        protected virtual void cleanCharacter()
        {
        }

        protected virtual void initUI()
        {
        }

        protected virtual void OnLoadingFinished()
        {
            StartCoroutine(CheckPreSceneStart());
        }

        #endregion

        #region entry checks

        protected virtual IEnumerator CheckPreSceneStart()
        {
            AddSceneLock();
            while (m_SceneLock)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return StartCoroutine(ProcessBeforeSceneCheck());
            yield return StartCoroutine(CheckTaskStatus());
            yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_SceneEnter));
            OnSceneStart();
        }

        /// <summary>
        /// A scene that still needs a purchase puts up the lock popup, which offers the scene's
        /// store; the entry checks wait until the purchase lifts the lock.
        /// </summary>
        protected virtual void AddSceneLock()
        {
            if (!gameGlobalData.IsSceneLock(m_SceneID))
            {
                m_SceneLock = false;
                return;
            }
            m_SceneLock = true;
            SceneLockManager.OpenMiniStoreID = gameGlobalData.GetSceneStoreID(m_SceneID);
            TallenorMainController.ShowPopup(SceneLockPopupPath, IModalMaskType.Masked, TallenorAudioID.None);
        }

        protected virtual IEnumerator ProcessBeforeSceneCheck()
        {
            yield return StartCoroutine(CheckTaskCompleted());
        }

        protected virtual IEnumerator CheckTaskCompleted()
        {
            yield break;
        }

        /// <summary>
        /// Marks the task lines this visit fulfils; when one is met, the task popup shows and the
        /// check waits until it is closed.
        /// </summary>
        protected IEnumerator CheckTaskStatus()
        {
            GameTaskManager tTaskManager = GameTaskManager.Instance;
            if (tTaskManager == null)
            {
                yield break;
            }
            if (tTaskManager.CheckTaskStatus() != null)
            {
                gameGlobalData.m_IsNewTaskOnSceneEnter = true;
            }
            while (tTaskManager != null && tTaskManager.isShowMiniPopup)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Plays the story dialogue due at this trigger in this scene, if any, and waits for it.
        /// </summary>
        protected IEnumerator CheckDialogue(DialogueTriggerType pTriggerType)
        {
            GameDialogueControl tDialogueControl = TallenorRoot.GetInstance<GameDialogueControl>();
            if (tDialogueControl == null || gameGlobalData.isSkipStory)
            {
                yield break;
            }
            yield return StartCoroutine(tDialogueControl.CheckDialogue(this, m_SceneID, pTriggerType));
        }

        /// <summary>Lets the scene bring its own characters in before a dialogue.</summary>
        public virtual IEnumerator ShowCharacterEnterScene(DialogueID pDialogueID)
        {
            yield break;
        }

        /// <summary>Lets the scene take its own characters out after a dialogue.</summary>
        public virtual IEnumerator HideCharacterEnterScene(DialogueID pDialogueID)
        {
            yield break;
        }

        protected virtual void OnSceneStart()
        {
            GameFlurry.StartEventDuration(GameFlurry.GetSceneFlurryName(m_SceneID), false);
        }

        #endregion

        #region play

        protected virtual void PlayStart()
        {
            Time.timeScale = gameGlobalData.CurTimeScale;
            TallenorAudio.PlayBgMusic(gameGlobalData.GetSceneBG(m_SceneID));
        }

        /// <summary>
        /// The scene is being left: the visit is reported and the character put away.
        /// </summary>
        protected virtual void PlayEnd()
        {
            GameFlurry.EndEventDuration(GameFlurry.GetSceneFlurryName(m_SceneID), false);
            DeltaDNA_SceneExit(m_SceneLock);
            cleanCharacter();
        }

        private void OnButtonClick(TallenorUINormalButton pButton)
        {
            if (pButton.UseButtonID)
            {
                OnButtonClickWithButtonId(pButton, pButton.ButtonID);
            }
            else
            {
                OnButtonClickWithButtonName(pButton, pButton.ButtonKey);
            }
        }

        protected virtual void OnButtonClickWithButtonName(TallenorUINormalButton pButton, string pButtonName)
        {
        }

        /// <summary>
        /// Back leaves the scene; Complete ends it as done and goes to the Map.
        /// </summary>
        protected virtual void OnButtonClickWithButtonId(TallenorUINormalButton pButton, TallenorUIButtonID pButtonID)
        {
            switch (pButtonID)
            {
                case TallenorUIButtonID.Common_Back:
                    OnBackButtonClick();
                    break;
                case TallenorUIButtonID.Common_Complete:
                    GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
                    GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
                    TallenorMainController.EnterScene(TallenorSceneID.Map);
                    break;
            }
        }

        protected virtual void OnPopupClose(string pKey)
        {
        }

        /// <summary>
        /// The Map goes back to the cover page; every other scene goes back to the Map.
        /// </summary>
        protected virtual void OnBackButtonClick()
        {
            GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.mapButton;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;
            if (m_SceneID == TallenorSceneID.Map)
            {
                TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
            }
            else
            {
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }

        /// <summary>
        /// The device back key (popups on top take it first): ignored while a popup is up or touch
        /// is off, otherwise a back click.
        /// </summary>
        protected virtual bool OnBackButtonPress()
        {
            if (TallenorMainController.isPopupShowing || !m_MainController.TouchEnable)
            {
                return true;
            }
            OnBackButtonClick();
            return true;
        }

        public bool HandleBackButtonPress()
        {
            return OnBackButtonPress();
        }

        private void OnApplicationPause(bool pIsPause)
        {
            Pause(pIsPause);
        }

        /// <summary>
        /// The app went to the background (true) or came back (false); coming back resumes the
        /// scene's music.
        /// </summary>
        protected virtual void Pause(bool pIsPause)
        {
            if (!pIsPause)
            {
                ResumeBGMusic();
            }
        }

        protected virtual void ResumeBGMusic()
        {
            if (!TallenorAudio.IsOn)
            {
                return;
            }
            TallenorAudio.PlayBgMusic(gameGlobalData.GetSceneBG(m_SceneID));
        }

        /// <summary>
        /// A purchase came through: the scene lock is lifted once the scene's pack is owned.
        /// </summary>
        protected virtual void OnPurchased()
        {
            m_SceneLock = gameGlobalData.IsSceneLock(m_SceneID);
        }

        protected virtual void OnStoreUpdateEvent()
        {
            if (m_SceneLock && !gameGlobalData.IsSceneLock(m_SceneID))
            {
                OnPurchased();
            }
        }

        #endregion

        #region result

        private void OnFinishedStarComplete()
        {
            if (!m_IsSceneComplete)
            {
                m_IsSceneComplete = true;
                SceneComplete();
            }
            else if (m_IsWaitFinishedStar)
            {
                m_IsWaitFinishedStar = false;
                FinishScene();
            }
        }

        /// <summary>
        /// The round is won. Scenes whose stars fly get their XP and the finished-star popup first.
        /// </summary>
        protected virtual void SceneComplete()
        {
            if (gameGlobalData.curCompleteScene != m_SceneID)
            {
                gameGlobalData.curCompleteScene = m_SceneID;
                if (GameTaskManager.Instance != null)
                {
                    GameTaskManager.Instance.CheckTaskStatus();
                }
            }
            if (SceneCompleteCanFlyStar())
            {
                m_IsWaitFinishedStar = true;
                StartCoroutine(FlyStarProgress());
            }
            else
            {
                FinishScene();
            }
        }

        private IEnumerator FlyStarProgress()
        {
            if (m_XPMask != null)
            {
                m_XPMask.SetActive(true);
            }
            int tXP = GetSceneCompleteXP();
            if (tXP > 0)
            {
                yield return StartCoroutine(ShowAddSemester(tXP, transform.position));
            }
            if (m_XPMask != null)
            {
                m_XPMask.SetActive(false);
            }
            TallenorMainController.ShowPopup(FinishedStarPopupPath, IModalMaskType.NonMasked, TallenorAudioID.None);
            yield return null;
            if (m_IsWaitFinishedStar && FindObjectOfType<GameFinishedStarView>() == null)
            {
                m_IsWaitFinishedStar = false;
                FinishScene();
            }
        }

        private void FinishScene()
        {
            if (m_IsSceneCompleteFinished)
            {
                return;
            }
            m_IsSceneCompleteFinished = true;
            SceneCompleteFinished();
        }

        protected virtual void SceneCompleteFinished()
        {
            TallenorFlurry.LogEvent(GameFlurry.GetSceneFlurryName(m_SceneID) + "_completed");
        }

        protected virtual bool SceneCompleteCanFlyStar()
        {
            return true;
        }

        public virtual int GetSceneCompleteXP()
        {
            return 0;
        }

        public IEnumerator ShowAddSemester(int pPoint, Vector3 pStartPos)
        {
            return ShowAddSemester(pPoint, pStartPos, pStartPos);
        }

        /// <summary>
        /// Adds pPoint XP to the semester: the semester bar comes in, stars worth the XP fly from
        /// pStarPos into it, and the bar goes out again. pTipPos is where the gain is announced.
        /// </summary>
        public IEnumerator ShowAddSemester(int pPoint, Vector3 pTipPos, Vector3 pStarPos)
        {
            recordStateModel.CurSemesterPoint += pPoint;
            Debug.Log(string.Format("[Scene] +{0} XP at {1}", pPoint, pTipPos));
            GameSemesterControl tSemester = GameSemesterControl.instance;
            if (tSemester == null)
            {
                yield break;
            }
            yield return StartCoroutine(ShowSemesterBar(tSemester));
            yield return StartCoroutine(tSemester.FlyStarEffect(pStarPos, pPoint));
            yield return StartCoroutine(HideSemesterBar(tSemester));
        }

        protected virtual IEnumerator ShowSemesterBar(GameSemesterControl pSemesterControl)
        {
            return pSemesterControl.ShowSemester();
        }

        protected virtual IEnumerator HideSemesterBar(GameSemesterControl pSemesterControl)
        {
            return pSemesterControl.HideSemester();
        }

        /// <summary>
        /// Reports how the visit ended: scene, lock state, entry and exit, and the player's progress.
        /// </summary>
        protected virtual void DeltaDNA_SceneExit(bool pIsLock)
        {
            Dictionary<string, object> tParams = new Dictionary<string, object>();
            tParams["userScore"] = gameGlobalData.m_SceneScore;
            tParams["sceneName"] = GameFlurry.GetSceneFlurryName(m_SceneID);
            tParams["sceneStatus"] = pIsLock ? "locked" : "unlocked";
            tParams["sceneCompleted"] = m_IsSceneCompleteFinished;
            tParams["entryType"] = GameFlurry.GetDeltaDNASceneEntryType(m_CurDeltaDNAEntryType);
            tParams["exitType"] = GameFlurry.m_CurDeltaDNAExitType.ToString();
            tParams["schoolYear"] = recordStateModel.CurYear;
            tParams["timeSinceInstall"] = GlobalRecordModel.GameDuration;
            tParams["userLevel"] = recordStateModel.CurSemester;
            tParams["userXP"] = recordStateModel.CurSemesterPoint;
            tParams["location"] = GameFlurry.GetDNALocationName();
            GameFlurry.LogEventDeltaDNA("sceneExit", tParams);
        }

        #endregion
    }
}
