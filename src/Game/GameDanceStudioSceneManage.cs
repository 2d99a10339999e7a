/*
 * Runs the dance studio scene, in which a teacher demonstrates a sequence of moves and the player
 * repeats it by tapping skill icons in the same order. OnSceneStart switches to teaching, and
 * ShowTeaching then loops through rounds until m_Finished is set. OnDanceSkillButtonClick, driven
 * by the injected click signal, shares m_CurDifficultAnimations and m_CurSkillIconIndex with that
 * loop. It advances the index on each correct tap and clears the list on a wrong one, which
 * ShowPlayerDance reads to end the round. After the loop, the finished state shows a try-again
 * popup or the result popup, and later popup closes or scene completion lead to the map or the
 * tutorial flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using TabTale;
using TabTale.Plugins.Ga;

namespace Game
{
    public class GameDanceStudioSceneManage : GameGenericSceneBase
    {
        /// <summary>
        /// Holds the last requested status; only Teaching and Finished start any work in
        /// ChangeSceneStatus.
        /// </summary>
        private DanceStudioSceneStatus m_SceneStatus;
        private CCGuideManager m_GuideManager;
        [SerializeField]
        private Transform m_GuidParent;

        /// <summary>
        /// ShowTestDebugPop polls this flag, and OnPopupClose sets it when the
        /// "DanceStudioTestDebug" popup closes.
        /// </summary>
        private bool m_TestDebugPopClose;
        /// <summary>
        /// Moves of the current round, re-read from danceStudioData at the start of each teacher
        /// round. A wrong tap clears it, and ShowPlayerDance treats an empty list as a failed
        /// round.
        /// </summary>
        private List<GameStudioAnimationData> m_CurDifficultAnimations;

		[Inject]
		public GameDanceStudioData danceStudioData { get;  set;  }

        private GameCharacterControl m_RoleTeacher;
        private CCCharacterAnimation m_TeacherAnimation;

        /// <summary>
        /// Exit condition of the ShowTeaching loop, set on a wrong tap or on reaching three stars
        /// and cleared again when the player chooses to try again.
        /// </summary>
        private bool m_Finished = false;

        /// <summary>
        /// Index of the last move answered correctly in this round; -1 before the first tap, so the
        /// next expected move is always this value plus one.
        /// </summary>
        private int m_CurSkillIconIndex;


        [SerializeField]
		private GameDanceStudioUIControl m_DanceStudioUIControl;
        [SerializeField]
        private Transform m_LightTrans;
        public Transform m_ShadowTrans;

        /// <summary>
        /// Counts rounds since ShowTeaching started; it is read only to pick the tutorial analytics
        /// events for rounds 1 and 2.
        /// </summary>
        private int m_TeacherRound;

        [Inject]
		public GameDanceStudioSkillIconBtnClickSignal buttonClickSignal { get; set; }

		[SerializeField]
		private Transform m_ResultParent;
		[SerializeField]
		private GameObject m_StarBar;

		protected override void Awake()
		{
			base.Awake();
			// Init has no case in ChangeSceneStatus, so this only records the status until
			// OnSceneStart starts teaching.
			ChangeSceneStatus(DanceStudioSceneStatus.DanceStudioSceneStatus_Init);
		}

        protected override void PlayEnd()
        {
            // The player's rotation is zeroed before the base end-of-play handling runs.
            m_CurRole.transform.localEulerAngles = Vector3.zero;
            base.PlayEnd();
        }

        protected override void initScene()
        {
            base.initScene();

            TallenorMainController.MainCamera.transform.localPosition = GameDanceStudioData.MainCameraInitPos;
            TallenorMainController.MainCamera.transform.localEulerAngles = GameDanceStudioData.MainCameraInitEulerAngles;

            // The spotlight and its shadow stay hidden until InitTeaching turns them on.
            m_LightTrans.gameObject.SetActive(false);
            m_ShadowTrans.gameObject.SetActive(false);
            // The guide manager is created once per scene here, and ShowHandClickGuide and
            // HideHandClickGuide rely on it existing.
            m_GuideManager = CCGuideManager.Create(m_GuidParent);
        }

        protected override void initCharacter()
        {
            base.initCharacter();
            m_CurRole.gameObject.SetActive(true);
            m_CurRole.Animation.SetAnimatorController(danceStudioData.GetAnimatorControl());
            m_CurRole.Animation.SetCrossEnable(true);
            m_CurRole.Animation.Play("TalkStandby");
            m_CurRole.transform.localPosition = GameDanceStudioData.PlayerInitPos;
            m_CurRole.transform.localEulerAngles = GameDanceStudioData.PlayerInitEulerAngles;

            TabTale.Pair<GameRoleID, string> mainChar = gameGlobalData.MainRoleNames.Find(role => role.First == gameGlobalData.GetRoleId());
            GameRoleID id = mainChar.First;
            m_RoleTeacher = gameGlobalData.getRoleEntity(CharacterID.MS_Wilcot,true);
            m_RoleTeacher.Animation.SetAnimatorController(danceStudioData.GetTeacherAnimatorControl());
            m_RoleTeacher.Animation.SetCrossEnable(true);
            m_RoleTeacher.Animation.Play("TalkStandby");
            m_RoleTeacher.transform.localPosition = GameDanceStudioData.TeacheInitPos;
            m_RoleTeacher.transform.localEulerAngles = GameDanceStudioData.TeacheInitEulerAngles;
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            // Each press of a skill icon raises this signal, which drives the round's answer
            // checking in OnDanceSkillButtonClick.
            buttonClickSignal.AddListener(OnDanceSkillButtonClick);
        }

        protected override void RemoveListeners()
        {
            buttonClickSignal.RemoveListener(OnDanceSkillButtonClick);
            base.RemoveListeners();
        }

        protected override void OnLoadingFinished()
		{
            // The first-time-flow analytics fire only while FlowStep is below 4; DanceStudioFTUE
            // sets it to 4 after the first completion, which stops these branches.
            if (recordStateModel.FlowStep < 4)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_16_studio_entered");
                GameFlurry.DeltaDNA_TutorialStepCompleted("Studio_entered", 14);
            }
			base.OnLoadingFinished();
		}

		protected override void OnSceneStart()
		{
			base.OnSceneStart();

            // DanceStudioFirstGuide set to false turns on the pointing-hand guide, so players
            // still in the early flow see it. OnDanceSkillButtonClick sets it to true after the
            // first fully correct round.
            if (recordStateModel.FlowStep < 5)
            {
                recordStateModel.DanceStudioFirstGuide = false;
            }
            else 
            {
                recordStateModel.DanceStudioFirstGuide = true;
            }

            ChangeSceneStatus(DanceStudioSceneStatus.DanceStudioSceneStatus_Teaching);
        }

        private IEnumerator TestWalk()
        {
            GameCharacterControl brittany = gameGlobalData.getRoleEntity(CharacterID.Brittany,false);
            brittany.transform.localPosition = new Vector3(-5f,0f,0f);
             brittany.Animation.SetAnimatorController("AnimatorControl/DialogueTalkAnimator_Brittany");
            brittany.Animation.SetCrossEnable(true);
            brittany.Animation.animator.Play("standby",0,0f);
            yield return StartCoroutine(brittany.Walk(new Vector3(5f,0f,0f),14.2f));
            yield return new WaitForSeconds(1e+21f);
        }

        private IEnumerator ShowTestDebugPop()
        {
            // Waits frame by frame until the debug popup closes, then restarts teaching if no star
            // was earned, or otherwise finishes.
            m_TestDebugPopClose = false;
            TallenorMainController.ShowPopup("Prefabs/DanceStudioResultTest", IModalMaskType.NonMasked, TallenorAudioID.None);
            while(!m_TestDebugPopClose)
            {
                yield return new WaitForEndOfFrame();
            }

            if (danceStudioData.m_CurStarCount == 0)
            {
                ChangeSceneStatus(DanceStudioSceneStatus.DanceStudioSceneStatus_Teaching);
            }
            else
            {
                ChangeSceneStatus(DanceStudioSceneStatus.DanceStudioSceneStatus_Finished);
            }
        }

		public void ChangeSceneStatus(DanceStudioSceneStatus sceneStatus)
		{
			m_SceneStatus = sceneStatus;
			switch (m_SceneStatus)
			{
				case DanceStudioSceneStatus.DanceStudioSceneStatus_Teaching:
					InitTeaching();
					break;
				case DanceStudioSceneStatus.DanceStudioSceneStatus_Finished:
					InitFinished();
					break;
			}
		}

		protected override void OnPopupClose(string key)
		{
			base.OnPopupClose(key);
			// Each popup key is routed to the step that follows it. Closing difficulty selection
			// restarts teaching, and closing the result popup opens the star popup.
			if (key == "DanceStudioSelectDifficult")
			{
				ChangeSceneStatus(DanceStudioSceneStatus.DanceStudioSceneStatus_Teaching);
			}
            else if (key == "TryAgain")
            {
                // m_Finished must be cleared before teaching restarts, or the new ShowTeaching
                // loop would exit at once; Reset and the star bar refresh happen first so the new
                // session starts from fresh data.
                m_Finished = false;
                if (danceStudioData.m_TryAgain)
                {
                    danceStudioData.Reset();
                    m_DanceStudioUIControl.SetDanceStudioStarBar();
                    ChangeSceneStatus(DanceStudioSceneStatus.DanceStudioSceneStatus_Teaching);
                }
                else
                {
                    GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
                    GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
                    TallenorMainController.EnterScene(TallenorSceneID.Map);
                }
            }
            else if (key == "DanceStudioResult")
            {
                TallenorMainController.ShowPopup("FinishedStarPrefab", IModalMaskType.NonMasked, TallenorAudioID.None);
            }
            else if (key == "DanceStudioTestDebug")
            {
                m_TestDebugPopClose = true;
            }
        }

        private void InitTeaching()
        {
            m_LightTrans.gameObject.SetActive(true);
            m_ShadowTrans.gameObject.SetActive(true);
            // The light and shadow sit at positive x while the teacher demonstrates and move to
            // mirrored negative x for the player's turn.
            m_LightTrans.position = new Vector3(0.97f, 0.147f, -0.49f);
            StartCoroutine(ShowTeaching());
        }

        private IEnumerator ShowTeaching()
        {
            m_CurRole.Animation.Play(danceStudioData.GetStandyAniData());
            m_RoleTeacher.Animation.Play(danceStudioData.GetStandyAniData());

			// The UI methods return the length of their own animations, and each wait uses that
			// value so steps do not overlap.
			float time = m_DanceStudioUIControl.ShowSkillIcon();
            yield return new WaitForSeconds(time);

            // The dance plays at the speed set in the data; both animators are set back to 1 once
            // the loop ends.
            m_RoleTeacher.Animation.animator.speed = danceStudioData.m_AnimatorSpeed;
            m_CurRole.Animation.animator.speed = danceStudioData.m_AnimatorSpeed;

            m_TeacherRound = 0;
            while (!m_Finished)
            {
                m_TeacherRound++;
                m_CurDifficultAnimations = danceStudioData.GetDifficultAnimationData();

                yield return new WaitForSeconds(m_DanceStudioUIControl.ShowRoundTip(danceStudioData.m_CurStep, true));
                yield return new WaitForSeconds(1.0f);

                m_LightTrans.position = new Vector3(0.97f, 0.147f, -0.49f);
                m_ShadowTrans.position = new Vector3(0.79f, -0.005f, 0.025f);

                yield return new WaitForSeconds(m_DanceStudioUIControl.HideRoundTip());


                yield return new WaitForSeconds(1.0f);
                // Each move highlights its icon and plays its sound, and yielding on StartPlay
                // makes the teacher perform the moves one after another.
                for (int i = 0; i < m_CurDifficultAnimations.Count; i++)
                {
                    m_DanceStudioUIControl.ShowSkillIconSelect(m_CurDifficultAnimations[i].m_Skill);
                    PlayDanceClickEffect(m_CurDifficultAnimations[i].m_Skill);
                    yield return m_RoleTeacher.Animation.StartPlay(m_CurDifficultAnimations[i].m_AnimationData);
                }
				m_RoleTeacher.Animation.Play(danceStudioData.GetStandyAniData());

                if (recordStateModel.FlowStep < 4)
                {
                    if (m_TeacherRound == 1)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_18_studio_instructions_1_start");
                    }
                    else if (m_TeacherRound == 2)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_20_studio_instructions_2_start");
                    }
                }

				StartCoroutine(m_DanceStudioUIControl.ShowTeacherTalk());
                TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_GO, false);
                m_LightTrans.position = new Vector3(-0.97f, 0.147f, -0.49f);
                m_ShadowTrans.position = new Vector3(-0.91f, -0.005f, 0.025f);
                yield return new WaitForSeconds(m_DanceStudioUIControl.HideRoundTip());
                
				// Taps are enabled, the index is reset to -1 so the first tap is checked against
				// move 0, and the guide points at move 0. ShowPlayerDance then runs until the
				// player has matched every move or missed.
				danceStudioData.SkillIconCanTouch = true;
				m_CurSkillIconIndex = -1;
                ShowHandClickGuide();
                yield return StartCoroutine(ShowPlayerDance());
				m_CurRole.Animation.Play(danceStudioData.GetStandyAniData());

                // The completion events are skipped when the round ended the session, whether by a
                // miss or by reaching three stars.
                if (recordStateModel.FlowStep < 4 && !m_Finished)
                {
                    if (m_TeacherRound == 1)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_19_studio_instructions_1_completed");
                    }
                    else if (m_TeacherRound == 2)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_21_studio_instructions_2_completed");
                    }
                }

				// Taps stay disabled between the player's turn and the next demonstration.
				danceStudioData.SkillIconCanTouch = false;
            }

			m_RoleTeacher.Animation.animator.speed = 1f;
			m_CurRole.Animation.animator.speed = 1f;
            // Once the session ends, the icons are hidden and the scene waits for that animation
            // before switching to Finished.
            time = m_DanceStudioUIControl.HideSkillIcon();

            yield return new WaitForSeconds(time);
			ChangeSceneStatus(DanceStudioSceneStatus.DanceStudioSceneStatus_Finished);
        }

        private void PlayDanceClickEffect(SkillIcon icon)
        {
            // Each skill maps to its own sound; SkillIcon_None or any other value plays nothing.
            switch(icon)
            {
                case SkillIcon.SkillIcon_Body:
                    TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_ButtonRotate, false);
                    break;
                case SkillIcon.SkillIcon_Foot:
                    TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_ButtonFoot, false);
                    break;
                case SkillIcon.SkillIcon_Hand:
                    TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_ButtonHand, false);
                    break;
                case SkillIcon.SkillIcon_Head:
                    TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_ButtonJump, false);
                    break;
            }
        }

        private void ShowHandClickGuide()
        {
            // When the guide is off, CurGuidSkillIcon is set to None and no hand is shown.
            if (recordStateModel.DanceStudioFirstGuide)
            {
                danceStudioData.CurGuidSkillIcon = SkillIcon.SkillIcon_None;
                return;
            }
            // The guide always targets the next expected move. With index -1 it points at move 0;
            // after a correct tap on move 0 it points at move 1.
            danceStudioData.CurGuidSkillIcon = m_CurDifficultAnimations[m_CurSkillIconIndex + 1].m_Skill;
            m_GuideManager.ShowHandClick(m_DanceStudioUIControl.GetShowGuidPos(danceStudioData.CurGuidSkillIcon));
        }

        private void HideHandClickGuide()
        {
            m_GuideManager.HideHandClick();
        }

        private void OnDanceSkillButtonClick(GameDanceStudioSkillIconButton button)
        {
            // Incrementing first makes the index equal the move being answered. With 3 moves, the
            // first tap checks index 0, the third correct tap reaches index 2 and completes the
            // round, and a further tap gives 3, which is ignored.
            m_CurSkillIconIndex++;
            if (m_CurSkillIconIndex >= m_CurDifficultAnimations.Count)
            {
                return;
            }
            if (button.m_SkillIcon == m_CurDifficultAnimations[m_CurSkillIconIndex].m_Skill)
            {
                button.ShowResult(true);
                PlayDanceClickEffect(button.m_SkillIcon);
                // After the last move the round is scored. The best record keeps the highest
                // m_CurRounds, the guide is retired for later rounds, and three stars ends the
                // session.
                if (m_CurSkillIconIndex == m_CurDifficultAnimations.Count - 1)
                {
                    danceStudioData.SetFinishStepData();
                    if (recordStateModel.DanceStudioBest < danceStudioData.m_CurRounds)
                    {
                        recordStateModel.DanceStudioBest = danceStudioData.m_CurRounds;
                    }
                    HideHandClickGuide();
                    recordStateModel.DanceStudioFirstGuide = true;                    
                    m_DanceStudioUIControl.SetDanceStudioStarBar();
                    if (danceStudioData.m_CurStarCount >= 3)
                    {
                        m_Finished = true;
                    }
                }
                else
                {
                    ShowHandClickGuide();
                }
            }
            else 
            {
                TallenorAudio.PlaySound(TallenorAudioID.DanceStudio_ButtonMiss, false);
                button.ShowResult(false);
                HideHandClickGuide();
                // Clearing the list in place empties the round. ShowPlayerDance then stops and
                // plays the fault animation, and m_Finished ends the teaching loop.
                m_CurSkillIconIndex = -1;
                m_CurDifficultAnimations.Clear();
                m_Finished = true;
            }
        }

        private IEnumerator ShowPlayerDance()
        {
            // The player only mirrors moves already answered correctly. While move i has been
            // tapped it is played, and otherwise the player idles and checks again next frame. If
            // taps for moves 0 and 1 arrive during move 0's animation, move 1 starts right after
            // it ends.
            int i = 0;
            while (i < m_CurDifficultAnimations.Count)
            {
                if (i <= m_CurSkillIconIndex)
                {
                    yield return m_CurRole.Animation.StartPlay(m_CurDifficultAnimations[i].m_AnimationData);
                    i++;
                }
                else
                {
					m_CurRole.Animation.Play(danceStudioData.GetStandyAniData());
                    yield return new WaitForEndOfFrame();
                }
            }

            // An empty list here means a wrong tap cleared it, so the player shows the fault
            // animation instead.
            if (m_CurDifficultAnimations.Count == 0)
            {
				yield return m_CurRole.Animation.StartPlay(danceStudioData.GetFaultAniData());
            }
        }

        private void InitFinished()
        {
			Debug.LogError("InitFinished");
            m_LightTrans.gameObject.SetActive(false);
            m_ShadowTrans.gameObject.SetActive(false);
            m_CurRole.Animation.Play("TalkStandby");
            m_RoleTeacher.Animation.Play("TalkStandby");
            StartCoroutine(ShowFinish());
        }

        private IEnumerator ShowFinish()
        {
			// Input is blocked for half a second so no tap lands during the switch to the
			// finishing popups.
			TallenorMainController.Instance.TouchEnable = false;
			yield return new WaitForSeconds(0.5f);
			TallenorMainController.Instance.TouchEnable = true;

			// The earned stars are stored globally; with zero stars the try-again popup appears,
			// and otherwise the result prefab is placed under m_ResultParent.
			gameGlobalData.curGetStarCount = danceStudioData.m_CurStarCount;

			if (danceStudioData.m_CurStarCount < 1)
			{
				showTryPopup();
			}
			else 
			{
				showResultPopup();
			}
		}

		private void showTryPopup()
		{
			TallenorMainController.ShowPopup("Prefabs/DanceStudioTryPopup", IModalMaskType.NonMasked, TallenorAudioID.None);
		}

		private void showResultPopup()
		{
			GameObject result = TallenorLoad.Instantiate("Prefabs/DanceStudioResult", m_ResultParent, TallenorLoad.TransStayOption.Non);
            if (recordStateModel.FlowStep < 4)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_22_studio_score");
                GameFlurry.DeltaDNA_TutorialStepCompleted("Studio_score", 15);
            }
		}

		protected override IEnumerator ShowSemesterBar(GameSemesterControl semesterControl)
		{
			// Because this method does not itself yield, the star bar tween starts as soon as it
			// is called. The bar moves down to -90 with the semester bar's own animation time and
			// returns to -50 when it hides.
			LeanTween.moveLocalY(m_StarBar, -90f, semesterControl.m_AniTime);
			return base.ShowSemesterBar(semesterControl);
		}

		protected override IEnumerator HideSemesterBar(GameSemesterControl semesterControl)
		{
			LeanTween.moveLocalY(m_StarBar, -50f, semesterControl.m_AniTime);
			return base.HideSemesterBar(semesterControl);
		}

        protected override bool SceneCompleteCanFlyStar()
        {
            // This scene shows no flying star on completion.
            return false;
        }

        public override int GetSceneCompleteXP()
		{
            // The completion XP is derived from the stars earned in this session.
            return gameGLDData.m_LevelGLDData.GetXPGained(danceStudioData.m_CurStarCount);
        }

        protected override void SceneCompleteFinished()
        {
            base.SceneCompleteFinished();
            // Players still in the first-time flow go through the tutorial continuation; others
            // return to the map.
            if (recordStateModel.FlowStep < 4)
            {
                StartCoroutine(DanceStudioFTUE());
            }
            else 
            {
                GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
                GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }

        private IEnumerator DanceStudioFTUE()
        {
            yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_ReceivingMission));
            // After the mission dialogue, FlowStep becomes 4, which turns off every
            // FlowStep-below-4 branch in this scene before moving to the ballet dress-up scene.
            recordStateModel.FlowStep = 4;
            GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.invitationGoButton;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.schoolSchedule;
            TallenorMainController.EnterScene(TallenorSceneID.DressupBallet);
        }

        protected override void OnBackButtonClick()
        {
            GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.mapButton;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;
            // During the first-time flow, back goes to the cover page instead of the map.
            if (recordStateModel.FlowStep < 4)
            {
                TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
            }
            else 
            {
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }

        protected override void DeltaDNA_SceneExit(bool isLock)
        {
            Dictionary<string, object> eventParam = new Dictionary<string, object>();
            GoldScoreBarView motionBar = FindObjectOfType<GoldScoreBarView>();
            eventParam["userScore"] = gameGlobalData.m_SceneScore;
            // The star thresholds are sent along with the score so the analytics show how close
            // the player came to each star.
            eventParam["movesRequiredStar1"] = danceStudioData.m_FirstStarRounds;
            eventParam["movesRequiredStar2"] = danceStudioData.m_SecondStarRounds;
            eventParam["movesRequiredStar3"] = danceStudioData.m_ThirdStarRounds;
            eventParam["taskRelated"] = taskStateModel.GetAvailableTaskBySceneId(curSceneId) != null;
            eventParam["sceneName"] = GameFlurry.GetSceneFlurryName(curSceneId);
            eventParam["sceneStatus"] = isLock ? "locked" : "unlocked";
            // The scenePart entry is added only when the current scene is Contest or Show.
            if (gameGlobalData.CurSceneID == TallenorSceneID.Contest || gameGlobalData.CurSceneID == TallenorSceneID.Show)
            {
                eventParam["scenePart"] = GameFlurry.m_CurSceneLocation.ToString();
            }
            eventParam["entryType"] = GameFlurry.GetDeltaDNASceneEntryType(m_CurDeltaDNAEntryType);
            eventParam["exitType"] = GameFlurry.m_CurDeltaDNAExitType.ToString();
            eventParam["schoolYear"] = recordStateModel.CurYear;
            eventParam["timeSinceInstall"] = GlobalRecordModel.GameDuration;
            eventParam["userLevel"] = recordStateModel.CurSemester;
            eventParam["userXP"] = recordStateModel.CurSemesterPoint;
            eventParam["location"] = GameFlurry.GetDNALocationName();

            GameFlurry.LogEventDeltaDNA("sceneExit", eventParam);
        }
    }
}
