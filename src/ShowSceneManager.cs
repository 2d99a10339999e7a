/*
 * Runs a dance show scene in which the player designs the stage, picks and previews dance moves,
 * watches the show, saves or views a video and sees a final score before returning to the map.
 * ChangeStepEvent, subscribed to the injected step signal, is the hub: button clicks, popup closes
 * and coroutines dispatch the next ContestStep, and it moves the camera, toggles UI and starts
 * that step's coroutine. The role and a separate camera rig animator are played with the same
 * state names, so the camera shot matches each move. AddListeners must cache Camera.main before
 * initCharacter and Start use it, and CheckPreSceneStart waits on the scene lock, the task panel
 * and the enter dialogue before OnSceneStart dispatches DesignStage. Music takes one of two paths:
 * a picked song goes through musicManager, and otherwise a named track plays on environmentTrans.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using DanceMission;
using Game;
using LitJson;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

/// <summary>
/// Acts as a per-scene singleton through the static showManager: the first instance registers
/// itself, and any later one destroys its own component in AddListeners.
/// </summary>
public class ShowSceneManager : GameGenericSceneBase
{
	/// <summary>
	/// Animator of the current role, taken in initCharacter; it receives the same state names as
	/// cameraAnimator so that role and camera stay in step.
	/// </summary>
	private Animator roleAnimtor;

	/// <summary>
	/// Camera rig instantiated in initCharacter; its override controller uses the dance type's
	/// controller name with "_cam" appended.
	/// </summary>
	private Animator cameraAnimator;

	/// <summary>
	/// Component on the camera rig that is handed the main camera transform; StartFollow and
	/// StopFollow bracket each animated shot, and LeanTween camera moves are made with following
	/// stopped.
	/// </summary>
	private CommonTransFollow cameFollow;

	private Camera mainCamera;

	/// <summary>
	/// Multi-touch setting saved before AddListeners turns it off, and written back in
	/// RemoveListeners.
	/// </summary>
	private bool recordTouch;

	public Transform environmentTrans;

	[Header("场景布置的UI管理")]
	public StageDesignUiControl stageDesignControl;

	[Header("舞步设计的UI管理")]
	public GameDanceSelectDanceUIControl movesDesignControl;

	[Header("播放跳舞的UI管理")]
	public PlayDanceUiControl playDanceControl;

	public GameObject talkUiPanel;

	public Sprite judgeSprite;

	/// <summary>
	/// Dispatched directly by PrepareEnterScene, but only when running on testRuntimePlayer.
	/// </summary>
	public ContestStep startStep = ContestStep.DesignStage;

	/// <summary>
	/// Camera pose for each step. The move design and play dance poses hold the same values, and
	/// every tween back to a step's pose uses these fields.
	/// </summary>
	private Vector3 stageDesignCamPos = new Vector3(-2.65f, 4.63f, 19.54f);

	private Vector3 stageDesignCamEulr = new Vector3(7f, -180f, 0f);

	private Vector3 moveDesignCamPos = new Vector3(0f, 1.88f, 6.3f);

	private Vector3 moveDesignCamEulr = new Vector3(10f, -180f, 0f);

	private Vector3 playDanceCamPos = new Vector3(0f, 1.88f, 6.3f);

	private Vector3 playDanceCamEulr = new Vector3(10f, -180f, 0f);

	/// <summary>
	/// Keeps the inspector value only on testRuntimePlayer; on any other platform initCharacter
	/// replaces it with GlobalData.curEnterDanceType before the animator controllers are chosen.
	/// </summary>
	public DanceType curDanceType = DanceType.Ballet;

	public RuntimePlatform testRuntimePlayer = RuntimePlatform.WindowsEditor;

	public Animator[] tempAnims;

	private Animator judgeAnim;

	/// <summary>
	/// Screen.sleepTimeout saved in PlayStart and restored in PlayEnd.
	/// </summary>
	private int recordSleepTimeOut;

	/// <summary>
	/// Handle of the running skill preview, so that a new preview or a step change can stop it.
	/// </summary>
	private Coroutine m_ShowSkillDanceCoroutine;

	public GameObject taskUiParent;

	private RankPopupControl curRankCtrl;

	/// <summary>
	/// Cleared by ShowTaskNoteBook before it dispatches finishedStarCompleteSignal, and set by
	/// SceneCompleteFinished; the coroutine polls it every frame.
	/// </summary>
	private bool m_SceneCompleteFinish;

	/// <summary>
	/// Name of the timed analytics event currently open, or empty when none is open;
	/// SendScenePartFlurry and PlayEnd close it.
	/// </summary>
	private string curflurryEventName = string.Empty;

	private bool needBgMusic = true;

	/// <summary>
	/// Set false while CheckTaskCompleted waits on the rate-us popup, and set true again by
	/// OnPopupClose("Rateus").
	/// </summary>
	private bool rateusPopupClosed = true;

	private List<string> removeDressByCategoryList = new List<string> { "headdress", "accessories", "jacket" };

	private static ShowSceneManager showManager;

	[Inject]
	public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick
	{
		get;
		set;
	}

	[Inject]
	public ContestStepControlSignal stepSignal
	{
		get;
		set;
	}

	[Inject]
	public ShowSceneData showData
	{
		get;
		set;
	}

	[Inject]
	public StageDesignData stageData
	{
		get;
		set;
	}

	[Inject]
	public GameDialogueControl m_DialogueControl
	{
		get;
		set;
	}

	public static ShowSceneManager instance => showManager;

	/// <summary>
	/// Runs the pre-start sequence in order: scene lock, the checks from ProcessBeforeSceneCheck,
	/// the task panel, the enter dialogue, and only then OnSceneStart.
	/// </summary>
	protected override IEnumerator CheckPreSceneStart()
	{
		AddSceneLock();
		// Polls once per frame while m_SceneLock is set; AddSceneLock sets it, and shows
		// NoStarPopup, when the current scene is locked.
		while (m_SceneLock)
		{
			yield return new WaitForEndOfFrame();
		}
		yield return StartCoroutine(ProcessBeforeSceneCheck());
		TaskRecordData pHaveCompleteData = GameTaskManager.Instance.CheckTaskStatus(false);
		RectTransform pRectTrans = taskUiParent.GetComponent<RectTransform>();
		bool isHaveTask = pHaveCompleteData != null;
		// If a task is pending, the task panel slides from x = -220 to 0 over 0.4 s. The coroutine
		// waits the same 0.4 s, so the panel is in place before CheckTaskStatus runs, and it
		// slides back out afterwards.
		if (isHaveTask)
		{
			LeanTween.value(base.gameObject, -220f, 0f, 0.4f).setOnUpdate(delegate(float f)
			{
				pRectTrans.anchoredPosition = new Vector2(f, 0f);
			});
			yield return new WaitForSeconds(0.4f);
		}
		yield return StartCoroutine(CheckTaskStatus());
		if (isHaveTask)
		{
			LeanTween.value(base.gameObject, 0f, -220f, 0.4f).setOnUpdate(delegate(float f)
			{
				pRectTrans.anchoredPosition = new Vector2(f, 0f);
			});
			yield return new WaitForSeconds(0.4f);
		}
		yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_SceneEnter));
		// StoryMissionRecord is reset to -1 just before the scene starts.
		recordStateModel.StoryMissionRecord = -1;
		OnSceneStart();
	}

	protected override void AddListeners()
	{
		base.AddListeners();
		// A second manager removes only its own component and returns before subscribing, so
		// signals and the pause events stay tied to the first instance.
		if (showManager != null)
		{
			Object.Destroy(this);
			return;
		}
		showManager = this;
		movesDesignControl.showSkillSignal.AddListener(OnShowSkillEvent);
		stepSignal.AddListener(ChangeStepEvent);
		PausePopup.OnPopupOpen += PauseSound;
		PausePopup.OnPopupClose += ResumeSound;
		requestRewardAdsSignal.AddListener(OnRvRequestEvent);
		rewardAdResultSignal.AddListener(OnRvResultEvent);
		// mainCamera is cached here because initCharacter and Start read it, so this call has to
		// come first.
		mainCamera = Camera.main;
		recordTouch = Input.multiTouchEnabled;
		Input.multiTouchEnabled = false;
	}

	protected override void RemoveListeners()
	{
		Input.multiTouchEnabled = recordTouch;
		GlobalData.ClearRvUseState();
		base.RemoveListeners();
		movesDesignControl.showSkillSignal.RemoveListener(OnShowSkillEvent);
		stepSignal.RemoveListener(ChangeStepEvent);
		PausePopup.OnPopupOpen -= PauseSound;
		PausePopup.OnPopupClose -= ResumeSound;
		requestRewardAdsSignal.RemoveListener(OnRvRequestEvent);
		rewardAdResultSignal.RemoveListener(OnRvResultEvent);
	}

	protected override void initCharacter()
	{
		base.initCharacter();
		roleAnimtor = m_CurRole.Animation.animator;
		// The rig is placed under environmentTrans. Its "_cam" override controller gives it states
		// named like the role's, for example "standby" and each skill's m_AnimName.
		cameraAnimator = TallenorLoad.Instantiate<Animator>("camera@empty", environmentTrans, TallenorLoad.TransStayOption.Non);
		cameFollow = cameraAnimator.GetComponent<CommonTransFollow>();
		cameFollow.SetFollowTrans(mainCamera.transform);
		// On the editor test platform the inspector dance type is kept, so a type can be chosen
		// without going through the map.
		if (Application.platform != testRuntimePlayer)
		{
			curDanceType = GlobalData.curEnterDanceType;
		}
		string animControllerByDanceType = GlobalData.GetAnimControllerByDanceType(curDanceType);
		m_CurRole.Animation.SetAnimatorController(animControllerByDanceType);
		GlobalData.AddOverrideAnimController(roleAnimtor, animControllerByDanceType);
		GlobalData.AddOverrideAnimController(cameraAnimator, animControllerByDanceType + "_cam");
	}

	protected override void cleanCharacter()
	{
		// Undoes the scene's changes to the shared role before base cleanup: the shadow is shown
		// again, the transform is zeroed and the role is moved back to layer 0.
		m_CurRole.Shadow.gameObject.SetActive(value: true);
		m_CurRole.transform.localPosition = Vector3.zero;
		m_CurRole.transform.localEulerAngles = Vector3.zero;
		m_CurRole.gameObject.MoveToLayer(0);
		base.cleanCharacter();
	}

	protected override void PlayStart()
	{
		recordSleepTimeOut = Screen.sleepTimeout;
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen awake during the show.
		Screen.sleepTimeout = -1;
		base.PlayStart();
	}

	protected override void PlayEnd()
	{
		Screen.sleepTimeout = recordSleepTimeOut;
		// Records the dance type, closes any open timed event, stops sound and music, and resets
		// the role's sound and animator speed before assets are unloaded.
		recordStateModel.LastShowDanceType = curDanceType;
		if (!string.IsNullOrEmpty(curflurryEventName))
		{
			GameFlurry.EndEventDuration(curflurryEventName, false);
		}
		TallenorAudio.StopSound();
		if (musicManager.MusicIsPlaying())
		{
			musicManager.MusicPause();
		}
		m_CurRole.Animation.SetSoundEnable(isEnable: true);
		m_CurRole.Animation.animator.speed = 1f;
		Resources.UnloadUnusedAssets();
		base.PlayEnd();
	}

	protected override void Start()
	{
		GameFlurry.m_CurSceneLocation = SceneLocation.stage_design;
		base.Start();
		// The camera starts at the stage design pose with no tween, because ChangeStepEvent tweens
		// from wherever the camera currently stands.
		mainCamera.transform.localPosition = stageDesignCamPos;
		mainCamera.transform.localEulerAngles = stageDesignCamEulr;
		StartCoroutine(PrepareEnterScene());
	}

	protected override void OnLoadingFinished()
	{
		if (!recordStateModel.FlowCompleted)
		{
			// Tutorial analytics steps are logged only while recordStateModel.FlowCompleted is
			// false; the same guard appears at each later tutorial step.
			GameFlurry.DeltaDNA_TutorialStepCompleted("Performance_open", 22);
		}
		base.OnLoadingFinished();
	}

	protected override void OnSceneStart()
	{
		base.OnSceneStart();
		stepSignal.Dispatch(ContestStep.DesignStage);
	}

	private IEnumerator PrepareEnterScene()
	{
		// Background music is stopped first and the coroutine waits one frame before the stage UI
		// is initialised for curDanceType.
		StopBgMusic();
		yield return new WaitForEndOfFrame();
		if (Application.platform == testRuntimePlayer)
		{
			stageDesignControl.InitDefault(curDanceType);
			// Only on the test platform: startStep is dispatched at once, so a chosen step can be
			// reached without the pre-start sequence.
			stepSignal.Dispatch(startStep);
		}
		else
		{
			stageDesignControl.InitDefault(curDanceType);
		}
		tempAnims = new Animator[0];
		for (int j = 0; j < tempAnims.Length; j++)
		{
			TallenorRoleEntity tempRole = roleControl.CreateTempRole("Ava", "Temp", null, true);
			List<string> orderList = GlobalData.GetRandomDressData(DanceType.Ballet);
			tempRole.Dress.AddDressItem(orderList, null);
			tempRole.Animation.SetAutoSwithEnable(isEnable: false);
			tempAnims[j] = tempRole.Animation.animator;
			tempRole.transform.localPosition = new Vector3(-2.5f + 0.5f * (float)j, 0f, -1f);
		}
		// The judge is created as a temporary role under this transform, with its shadow off, a
		// story animator controller and a fixed pose, and is left inactive.
		string refID = gameGlobalData.GetRoleConfigID(GameRoleID.Judge);
		TallenorRoleEntity headIconRole = roleControl.CreateTempRole(refID, refID, base.transform, false);
		headIconRole.Shadow.gameObject.SetActive(value: false);
		headIconRole.Animation.SetAnimatorController("StoryAnimator_man");
		judgeAnim = headIconRole.Animation.animator;
		judgeAnim.gameObject.SetActive(value: false);
		judgeAnim.transform.localPosition = new Vector3(1.7f, 98.65f, -1.95f);
		judgeAnim.transform.localEulerAngles = new Vector3(0f, -15f, 0f);
		judgeAnim.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// SaveVideoPopup and the video popup both lead to the score step. Closing the result popup
	/// starts ShowTaskNoteBook, and Rateus releases the wait in CheckTaskCompleted. SpecialOffer
	/// and NoStarPopup are handled here and never reach the base class.
	/// </summary>
	protected override void OnPopupClose(string key)
	{
		switch (key)
		{
		case "SaveVideo":
			stepSignal.Dispatch(ContestStep.ShowFinalScore);
			break;
		case "DanceVideoPopup":
			stepSignal.Dispatch(ContestStep.ShowFinalScore);
			break;
		case "ShowResultPopup":
			StartCoroutine(ShowTaskNoteBook());
			break;
		case "Rateus":
			rateusPopupClosed = true;
			break;
		case "SpecialOffer":
			break;
		case "NoStarPopup":
			break;
		default:
			base.OnPopupClose(key);
			break;
		}
	}

	private void OnSelectCategory(ContestCategoryButton button)
	{
		if (showData.curDanceStep != ContestStep.DesignStage)
		{
			return;
		}
		Vector3 pCamPos = Vector3.zero;
		Vector3 pCamEulr = Vector3.zero;
		bool pMove = false;
		switch (button.category)
		{
		case ContestCategory.Decoration:
			pCamPos = new Vector3(-0.12f, 1.39f, 2.7f);
			pCamEulr = new Vector3(1.71f, -172.37f, 0.22f);
			pMove = true;
			break;
		case ContestCategory.Floor:
			pCamPos = new Vector3(-0.58f, 1.6f, 0.47f);
			pCamEulr = new Vector3(25f, -180f, 0f);
			pMove = true;
			break;
		case ContestCategory.Sound:
			pCamPos = new Vector3(2.038f, 0.76f, -2.835f);
			pCamEulr = new Vector3(2.4f, 170.95f, 0f);
			pMove = true;
			break;
		case ContestCategory.Music:
			pMove = false;
			break;
		case ContestCategory.Teammates:
			pCamPos = new Vector3(-0.38f, 1.265f, -0.344f);
			pCamEulr = new Vector3(10.3f, -178.1f, 0f);
			pMove = true;
			break;
		}
		if (pMove)
		{
			LeanTween.cancel(mainCamera.gameObject);
			LeanTween.moveLocal(mainCamera.gameObject, pCamPos, 0.6f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.rotateLocal(mainCamera.gameObject, pCamEulr, 0.6f).setEase(LeanTweenType.easeInOutQuad);
		}
	}

	private void ChangeStepEvent(ContestStep step)
	{
		// A running move preview is stopped first, so its delayed camera tween cannot override the
		// new step's camera.
		if (m_ShowSkillDanceCoroutine != null)
		{
			StopCoroutine(m_ShowSkillDanceCoroutine);
		}
		// Must run before curDanceStep is updated, because SendScenePartFlurry compares the
		// incoming step with the old one.
		SendScenePartFlurry(step);
		showData.curDanceStep = step;
		switch (step)
		{
		case ContestStep.DesignStage:
			GameFlurry.m_CurSceneLocation = SceneLocation.stage_design;
			StopShowSkill();
			if (!recordStateModel.FlowCompleted)
			{
				TallenorFlurry.LogEvent("FirstTimeFlow_32_Performance_stage_design_start");
				GameFlurry.DeltaDNA_TutorialStepCompleted("Performance_design_start", 23);
			}
			// Touch is switched off at the end of this case and switched back on by the rotate
			// tween's completion callback, so input stays blocked for the 0.5 s camera move. The
			// role is hidden during stage design.
			LeanTween.moveLocal(mainCamera.gameObject, stageDesignCamPos, 0.5f);
			LeanTween.rotateLocal(mainCamera.gameObject, stageDesignCamEulr, 0.5f).setOnComplete((System.Action)delegate
			{
				TallenorMainController.Instance.TouchEnable = true;
			});
			m_CurRole.gameObject.SetActive(value: false);
			stageDesignControl.ShowUi();
			TallenorMainController.Instance.TouchEnable = false;
			break;
		case ContestStep.DesignDance:
			GameFlurry.m_CurSceneLocation = SceneLocation.moves_design;
			if (!recordStateModel.FlowCompleted)
			{
				TallenorFlurry.LogEvent("FirstTimeFlow_34_Performance_move_design_start");
				GameFlurry.DeltaDNA_TutorialStepCompleted("Performance_move_start", 25);
			}
			// Entering move design turns sound back on and marks the stage UI's sound as enabled,
			// so the PauseMusic button starts from a playing state.
			ResumeSound();
			stageDesignControl.EnableSound(true);
			TallenorMainController.Instance.TouchEnable = false;
			LeanTween.moveLocal(mainCamera.gameObject, moveDesignCamPos, 0.5f);
			LeanTween.rotateLocal(mainCamera.gameObject, moveDesignCamEulr, 0.5f).setOnComplete((System.Action)delegate
			{
				TallenorMainController.Instance.TouchEnable = true;
			});
			m_CurRole.gameObject.SetActive(value: true);
			gameGlobalData.DressClothStateSignal.Dispatch();
			movesDesignControl.InitSkillItems(curDanceType, 1000, true);
			movesDesignControl.ShowSkillUI();
			break;
		case ContestStep.PlayDance:
			GameFlurry.m_CurSceneLocation = SceneLocation.show_play;
			// The dance runs as a coroutine; its last step dispatches SaveVideo.
			StartCoroutine(StartPlayDance());
			break;
		case ContestStep.SaveVideo:
			// Closing this popup dispatches ShowFinalScore through OnPopupClose.
			ShowPopup("popup/SaveVideoPopup", IModalMaskType.NonMasked);
			break;
		case ContestStep.ViewVideo:
		{
			GameVideoRecordModel model = TallenorRoot.GetInstance<GameVideoRecordModel>();
			// Random.Range(int, int) excludes its upper bound, so the index always falls inside
			// GamePlayersName. The generated video data is serialized with LitJson before it is
			// handed to ShowVideoPopup.
			GameVideoData videoData = GlobalData.RandomVideoData(true, curDanceType, GameRoleDB.GamePlayersName[Random.Range(0, GameRoleDB.GamePlayersName.Length)]);
			string pVideoJsonData = JsonMapper.ToJson(videoData);
			model.ShowVideoPopup(pVideoJsonData);
			break;
		}
		case ContestStep.ShowFinalScore:
			GameFlurry.m_CurSceneLocation = SceneLocation.results;
			StartCoroutine(StartResultStep());
			break;
		}
	}

	protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
	{
		base.OnButtonClickWithButtonName(button, pButtonName);
		switch (pButtonName)
		{
		case "GotoSelectMove":
			if (!recordStateModel.FlowCompleted)
			{
				TallenorFlurry.LogEvent("FirstTimeFlow_33_Performance_stage_design_completed");
				GameFlurry.DeltaDNA_TutorialStepCompleted("Performance_design_complete", 24);
			}
			// The stage UI is hidden here rather than in ChangeStepEvent, so DesignDance reached
			// by another route leaves the stage UI as it is.
			stageDesignControl.HideUi();
			stepSignal.Dispatch(ContestStep.DesignDance);
			break;
		case "ToDesiginState":
			stepSignal.Dispatch(ContestStep.DesignStage);
			break;
		case "ToDance":
			if (!recordStateModel.FlowCompleted)
			{
				TallenorFlurry.LogEvent("FirstTimeFlow_36_Performance_move_design_completed");
				GameFlurry.DeltaDNA_TutorialStepCompleted("Performance_move_complete", 26);
			}
			// The move selection is saved before PlayDance is dispatched. The touch lock set after
			// the dispatch matches the one that StartPlayDance sets itself, which is released 0.2
			// s later.
			movesDesignControl.SaveSelectSkill();
			stepSignal.Dispatch(ContestStep.PlayDance);
			TallenorMainController.Instance.TouchEnable = false;
			break;
		case "Pause":
		{
			PausePopup.CreatePapupPopup("Popup/PausePopup");
			break;
		}
		case "PauseMusic":
			// Toggles on stageDesignControl.SoundEnable, so the stage UI flag and the actual audio
			// state have to change together.
			if (stageDesignControl.SoundEnable)
			{
				PauseSound();
				stageDesignControl.EnableSound(false);
			}
			else
			{
				ResumeSound();
				stageDesignControl.EnableSound(true);
			}
			break;
		case "ShowCurSkill":
			movesDesignControl.ShowCurSelectSkill();
			break;
		// These buttons change only curDanceType. Animator controllers were already chosen in
		// initCharacter and are not reloaded.
		case "ShowDanceBallet":
			curDanceType = DanceType.Ballet;
			break;
		case "ShowDanceHiphop":
			curDanceType = DanceType.Hiphop;
			break;
		case "ShowDanceJazz":
			curDanceType = DanceType.Jazz;
			break;
		case "ShowDanceLatin":
			curDanceType = DanceType.Latin;
			break;
		case "DanceDebugApply":
		{
			// Stops every coroutine, including a dance in progress, resets the UI and camera to
			// the move design pose and jumps straight to the score step.
			StopAllCoroutines();
			stageDesignControl.HideUi();
			movesDesignControl.HideSkillUI();
			m_CurRole.gameObject.SetActive(value: true);
			playDanceControl.HideProgress();
			if (cameFollow != null)
			{
				cameFollow.StopFollow();
			}
			mainCamera.transform.localPosition = moveDesignCamPos;
			mainCamera.transform.localEulerAngles = moveDesignCamEulr;
			stepSignal.Dispatch(ContestStep.ShowFinalScore);
			break;
		}
		}
	}

	protected override void Pause(bool isPause)
	{
		base.Pause(isPause);
		// When the app comes back from pause in the middle of a show after the tutorial is done,
		// the pause popup is opened; its open event calls PauseSound.
		if (!isPause && showData != null && showData.curDanceStep == ContestStep.PlayDance && recordStateModel.FlowCompleted)
		{
			PausePopup.CreatePapupPopup("Popup/PausePopup");
		}
	}

	protected override void AddSceneLock()
	{
		// ContestGod bypasses the lock. An unlocked scene leaves m_SceneLock unchanged.
		if (GlobalData.ContestGod)
		{
			m_SceneLock = false;
			return;
		}
		bool CurSceneLock = GlobalData.IsSceneLock(GlobalData.CurSceneID);
		if (CurSceneLock)
		{
			m_SceneLock = true;
			string popupPath = "Popup/NoStarPopup";
			ShowPopup(popupPath, IModalMaskType.NonMasked);
		}
	}

	[Inject]
	public SoundManager curSoundManager
	{
		get;
		set;
	}

	private void PauseSound()
	{
		Debug.LogError("XXXXXXX PauseSound " + curSoundManager.IsLayerMuted(SoundLayer.Main));
		TallenorAudio.PauseAll(isPause: true);
		// Only a picked song goes through musicManager. Built-in stage music is covered by
		// TallenorAudio.PauseAll.
		if (stageData.havePickedSong && musicManager.MusicIsPlaying())
		{
			musicManager.MusicPause();
		}
	}

	private void ResumeSound()
	{
		Debug.LogError("XXXXXXX ResumeSound " + curSoundManager.IsLayerMuted(SoundLayer.Main));
		TallenorAudio.PauseAll(isPause: false);
		if (stageData.havePickedSong && !musicManager.MusicIsPlaying())
		{
			musicManager.MusicPlay();
		}
	}

	/// <summary>
	/// A picked song loops through musicManager; otherwise curMusicName plays looped on
	/// environmentTrans. StopBgMusic mirrors this, pausing the song or stopping the target's audio.
	/// </summary>
	private void PlayBgMusic()
	{
		if (stageData.havePickedSong)
		{
			musicManager.MusicSetLoop(true);
			musicManager.MusicPlayBySongInfo(stageData.pickedSongInfo);
		}
		else
		{
			TallenorAudio.PlayOnTarget(environmentTrans.gameObject, stageData.curMusicName, isLoop: true);
		}
	}

	private void StopBgMusic()
	{
		if (stageData.havePickedSong)
		{
			musicManager.MusicPause();
		}
		else
		{
			TallenorAudio.StopOnTarget(environmentTrans.gameObject);
		}
	}

	protected override void ResumeBGMusic()
	{
		// While a video plays, only the video's scene music is resumed. Otherwise audio that is
		// switched off stops everything, and switched-on audio is unmuted, with the background
		// track restarted only in DesignStage or None, since later steps drive their own music.
		if (baseVideoRecordModel.isPlayingVideo)
		{
			if (baseVideoRecordModel.videoMusicControl != null)
			{
				baseVideoRecordModel.videoMusicControl.PauseSceneMusic(false);
			}
		}
		else
		{
			Debug.LogError("XXXXXXX ResumeBGMusic " + TallenorAudio.IsOn);
			if (!TallenorAudio.IsOn)
			{
				TallenorAudio.StopAll();
			}
			else
			{
				TallenorAudio.MuteAll(isMuted: false);
				if (showData.curDanceStep == ContestStep.DesignStage || showData.curDanceStep == ContestStep.None)
				{
					PlayBgMusic();
				}
			}
		}
	}

	private void OnShowSkillEvent(GameSkillsData pSkillData)
	{
		if (!recordStateModel.FlowCompleted)
		{
			// The tutorial event reports the move index counted from 1; for example, orderIndex 0
			// is logged as 1.
			TallenorFlurry.LogEvent("FirstTimeFlow_35_Performance_moves_selected", "moves", pSkillData.orderIndex + 1);
		}
		StopShowSkill();
		// The previous preview is reset first, so only one preview coroutine and one camera shot
		// run at a time.
		m_ShowSkillDanceCoroutine = StartCoroutine(ShowSkillDanceAni(pSkillData));
	}

	/// <summary>
	/// Resets the preview: stops its coroutine, cancels camera tweens, restarts every animator at
	/// "standby" from time 0, and stops the camera follow.
	/// </summary>
	private void StopShowSkill()
	{
		if (m_ShowSkillDanceCoroutine != null)
		{
			StopCoroutine(m_ShowSkillDanceCoroutine);
		}
		LeanTween.cancel(mainCamera.gameObject);
		roleAnimtor.Play("standby", 0, 0f);
		cameraAnimator.Play("standby", 0, 0f);
		cameFollow.StopFollow();
		for (int j = 0; j < tempAnims.Length; j++)
		{
			tempAnims[j].Play("standby", 0, 0f);
		}
	}

	/// <summary>
	/// Plays the move on the rig and the role from time 0 with the camera following for m_AniTime
	/// seconds, then returns both to standby and tweens the camera back to the move design pose
	/// over 0.5 s. The dress state signal is raised before and after the move.
	/// </summary>
	private IEnumerator ShowSkillDanceAni(GameSkillsData skillData)
	{
		gameGlobalData.DressClothStateSignal.Dispatch();
		cameraAnimator.Play(skillData.m_AnimName, 0, 0f);
		roleAnimtor.Play(skillData.m_AnimName, 0, 0f);
		cameFollow.StartFollow();
		for (int j = 0; j < tempAnims.Length; j++)
		{
			tempAnims[j].Play(skillData.m_AnimName, 0, 0f);
		}
		yield return new WaitForSeconds(skillData.m_AniTime);
		gameGlobalData.DressClothStateSignal.Dispatch();
		roleAnimtor.Play("standby", 0, 0f);
		cameraAnimator.Play("standby", 0, 0f);
		cameFollow.StopFollow();
		LeanTween.moveLocal(mainCamera.gameObject, moveDesignCamPos, 0.5f);
		LeanTween.rotateLocal(mainCamera.gameObject, moveDesignCamEulr, 0.5f);
	}

	/// <summary>
	/// Timeline: a setup frame, then 0.2 s until touch and progress return, 0.3 s until the moves
	/// UI is hidden, 4.37 s of entry, the moves, and 4.4 s plus 0.5 s of outro. For example, moves
	/// of 3 s and 4 s give 4.87 s + 7 s + 4.9 s, about 16.8 s after the first frame.
	/// </summary>
	private IEnumerator StartPlayDance()
	{
		TallenorMainController.Instance.TouchEnable = false;
		StopBgMusic();
		StopShowSkill();
		needBgMusic = false;
		mainCamera.transform.localPosition = playDanceCamPos;
		mainCamera.transform.localEulerAngles = playDanceCamEulr;
		// Clips are stripped from the role and rig animators for the selected skills before the
		// dance starts, using the "rm_" prefix.
		GlobalData.RemoveUnuseAnimClips(roleAnimtor, GlobalData.SelectSkills, "rm_");
		GlobalData.RemoveUnuseAnimClips(cameraAnimator, GlobalData.SelectSkills, "rm_");
		yield return new WaitForEndOfFrame();
		PlayBgMusic();
		TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer);
		cameraAnimator.Play("entry", 0, 0f);
		cameFollow.StartFollow();
		gameGlobalData.DressClothStateSignal.Dispatch();
		playDanceControl.InitPlayDanceUI(curDanceType);
		yield return new WaitForSeconds(0.2f);
		TallenorMainController.Instance.TouchEnable = true;
		playDanceControl.ShowProgress();
		yield return new WaitForSeconds(0.3f);
		movesDesignControl.gameObject.SetActive(value: false);
		yield return new WaitForSeconds(4.37f);
		// The screenshot runs in parallel, so its random delay counts from the start of the first
		// move.
		StartCoroutine(ScreenShoot());
		for (int j = 0; j < GlobalData.SelectSkills.Count; j++)
		{
			GameSkillsData curMoveData = GlobalData.SelectSkills[j];
			roleAnimtor.Play(curMoveData.m_AnimName, 0, 0f);
			cameraAnimator.Play(curMoveData.m_AnimName, 0, 0f);
			for (int k = 0; k < tempAnims.Length; k++)
			{
				tempAnims[k].Play(curMoveData.m_AnimName, 0, 0f);
			}
			// Drives the progress bar of move j from 0 to 1 over that move's m_AniTime, matching
			// the wait that follows.
			LeanTween.value(base.gameObject, 0f, 1f, curMoveData.m_AniTime).setOnUpdate(delegate(float f)
			{
				playDanceControl.SetProgressUi(j, f);
			});
			yield return new WaitForSeconds(curMoveData.m_AniTime);
			gameGlobalData.DressClothStateSignal.Dispatch();
		}
		cameraAnimator.Play("out", 0, 0f);
		TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer);
		// ShowCompleteTimes is raised only in SceneCompleteFinished, so the first completed show
		// has 0 and gets no rose effect.
		bool isRepeatShow = recordStateModel.ShowCompleteTimes > 0;
		GameObject dropSnow = null;
		if (isRepeatShow)
		{
			dropSnow = TallenorLoad.Instantiate("RosePartile", environmentTrans);
			dropSnow.transform.localPosition = new Vector3(0f, 0f, 5f);
			dropSnow.GetComponent<ShowDropRoseView>().ShowRoseEffectEvent();
		}
		playDanceControl.HideProgress();
		yield return new WaitForSeconds(4.4f);
		if (!recordStateModel.FlowCompleted)
		{
			TallenorFlurry.LogEvent("FirstTimeFlow_37_Performance_show_played");
		}
		cameFollow.StopFollow();
		StopBgMusic();
		yield return new WaitForSeconds(0.5f);
		if (isRepeatShow)
		{
			dropSnow.GetComponent<ShowDropRoseView>().HideRoseEffect();
		}
		// After the dance, the flow continues in the SaveVideo popup.
		stepSignal.Dispatch(ContestStep.SaveVideo);
		roleAnimtor.Play("TalkStandby");
		needBgMusic = true;
	}

	private IEnumerator AfterSaveVideo()
	{
		yield return new WaitForSeconds(0.1f);
		judgeAnim.gameObject.SetActive(value: true);
		LeanTween.moveX(judgeAnim.gameObject, 0.55f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		judgeAnim.Play("intro_talk_speak");
		TalkDialogManager pTalkManager = TalkDialogManager.CreateDialogManager(talkUiPanel, true);
		pTalkManager.transform.localPosition = new Vector3(-330f, -260f, 0f);
		pTalkManager.showTip = true;
		pTalkManager.SetTextContent("The judges’ panel is calculating your scores. Vote for others while you wait!");
		pTalkManager.closeTime = 8f;
		Vector3 pShowPos = new Vector3(-80f, 10f, 0f);
		Vector3 pHidePos = new Vector3(-1330f, 10f, 0f);
		pTalkManager.avatarUiParent.transform.localPosition = pHidePos;
		yield return StartCoroutine(pTalkManager.ShowAutioCloseDialog());
		LeanTween.moveX(judgeAnim.gameObject, 1.7f, 0.5f);
		pTalkManager.DestoryUis();
		yield return new WaitForSeconds(0.5f);
		judgeAnim.gameObject.SetActive(value: false);
		stepSignal.Dispatch(ContestStep.ViewVideo);
	}

	/// <summary>
	/// Switches to the activities music and waits a frame before showing the result popup; closing
	/// that popup leads to ShowTaskNoteBook.
	/// </summary>
	private IEnumerator StartResultStep()
	{
		TallenorAudio.PlayBgMusic(TallenorAudioID.Bgm_Activities);
		yield return new WaitForEndOfFrame();
		if (!recordStateModel.FlowCompleted)
		{
			TallenorFlurry.LogEvent("FirstTimeFlow_38_Performance_scores");
			GameFlurry.DeltaDNA_TutorialStepCompleted("Performance_show_complete", 27);
		}
		TallenorLoad.Instantiate("ShowResultPopup", null);
	}

	private IEnumerator ShowTaskNoteBook()
	{
		// Marks the show as the completed scene, slides the task panel in if a task is pending,
		// then waits for SceneCompleteFinished before sliding it out and entering the map.
		GlobalData.curCompleteScene = TallenorSceneID.Show;
		TaskRecordData pHaveCompleteData = GameTaskManager.Instance.CheckTaskStatus(false);
		RectTransform pRectTrans = taskUiParent.GetComponent<RectTransform>();
		bool isHaveTask = pHaveCompleteData != null;
		if (isHaveTask)
		{
			LeanTween.value(base.gameObject, -220f, 0f, 0.4f).setOnUpdate(delegate(float f)
			{
				pRectTrans.anchoredPosition = new Vector2(f, 0f);
			});
			yield return new WaitForSeconds(0.4f);
		}
		m_SceneCompleteFinish = false;
		// The flag is cleared before the dispatch, so a completion that reports back at once is
		// not lost.
		finishedStarCompleteSignal.Dispatch();
		while (!m_SceneCompleteFinish)
		{
			yield return new WaitForEndOfFrame();
		}
		if (isHaveTask)
		{
			LeanTween.value(base.gameObject, 0f, -220f, 0.4f).setOnUpdate(delegate(float f)
			{
				pRectTrans.anchoredPosition = new Vector2(f, 0f);
			});
			yield return new WaitForSeconds(0.4f);
		}
		yield return new WaitForSeconds(0.5f);
		GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
		GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
		TallenorMainController.EnterScene(TallenorSceneID.Map);
	}

	private IEnumerator ScreenShoot()
	{
		// The float overload of Random.Range includes both ends, so the capture happens 2 to 10 s
		// in. It takes a 500 by 400 region from the screen origin in RGB24.
		yield return new WaitForSeconds(Random.Range(2f, 10f));
		GlobalData.curVideoTex = CCShot.GetScreenShotWithRect(new Rect(0f, 0f, 500f, 400f), null, TextureFormat.RGB24);
	}

	protected override IEnumerator CheckTaskCompleted()
	{
		// Returns at once unless the rate-us popup has already been shown at least once; otherwise
		// it waits until that popup closes, if ShowRateusPopup reports that it opened.
		if (recordStateModel.RateusShowedTimes < 1)
		{
			yield break;
		}
		if (GlobalData.ShowRateusPopup())
		{
			rateusPopupClosed = false;
			while (!rateusPopupClosed)
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

	protected override void OnBackButtonClick()
	{
		GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.mapButton;
		GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;
		// Back goes to the map from None, and from DesignStage only after the tutorial. From
		// DesignDance it returns to stage design, and during the show it pauses. Later steps
		// ignore back.
		switch (showData.curDanceStep)
		{
		case ContestStep.None:
			TallenorMainController.EnterScene(TallenorSceneID.Map);
			break;
		case ContestStep.DesignStage:
			if (recordStateModel.FlowCompleted)
			{
				TallenorMainController.EnterScene(TallenorSceneID.Map);
			}
			break;
		case ContestStep.DesignDance:
			stepSignal.Dispatch(ContestStep.DesignStage);
			break;
		case ContestStep.PlayDance:
			if (recordStateModel.FlowCompleted)
			{
				PausePopup.CreatePapupPopup("Popup/PausePopup");
			}
			break;
		}
	}

	private void ShowPopup(string path, IModalMaskType maskType = IModalMaskType.NonMasked)
	{
		TallenorMainController.ShowPopup(path, maskType, TallenorAudioID.None);
	}

	private void Update()
	{
	}

	[Inject]
	public RequestRewardedAdsSignal requestRewardAdsSignal
	{
		get;
		set;
	}

	[Inject]
	public RewardedAdResultSignal rewardAdResultSignal
	{
		get;
		set;
	}

	private void OnRvRequestEvent(GameElementData pData)
	{
		// Pauses a picked song while a rewarded ad is requested and resumes it on any result,
		// success or not; built-in stage music is left alone.
		if (stageData.havePickedSong && musicManager.MusicIsPlaying())
		{
			musicManager.MusicPause();
		}
	}

	private void OnRvResultEvent(bool pSuccess, GameElementData pData)
	{
		if (stageData.havePickedSong && !musicManager.MusicIsPlaying())
		{
			musicManager.MusicPlay();
		}
	}

	private void SendScenePartFlurry(ContestStep step)
	{
		// Runs only on an actual step change. It closes the open timed event and opens one for the
		// four mapped steps. For example, PlayDance to SaveVideo closes "Performance_show_play"
		// and opens nothing until ShowFinalScore.
		if (showData.curDanceStep != step)
		{
			string eventName = string.Empty;
			switch (step)
			{
			case ContestStep.DesignStage:
				eventName = "Performance_stage_design";
				break;
			case ContestStep.DesignDance:
				eventName = "Performance_moves_design";
				break;
			case ContestStep.PlayDance:
				eventName = "Performance_show_play";
				break;
			case ContestStep.ShowFinalScore:
				eventName = "Performance_results";
				break;
			}
			if (!string.IsNullOrEmpty(curflurryEventName))
			{
				GameFlurry.EndEventDuration(curflurryEventName, false);
				curflurryEventName = string.Empty;
			}
			if (eventName != curflurryEventName && !string.IsNullOrEmpty(eventName))
			{
				GameFlurry.StartEventDuration(eventName, false);
				curflurryEventName = eventName;
			}
		}
	}

	protected override void SceneCompleteFinished()
	{
		base.SceneCompleteFinished();
		// Releases the wait in ShowTaskNoteBook and counts the completion. FlowStep is raised to 6
		// but never lowered.
		m_SceneCompleteFinish = true;
		recordStateModel.ShowCompleteTimes++;
		if (recordStateModel.FlowStep < 6)
		{
			recordStateModel.FlowStep = 6;
		}
	}

	protected override bool SceneCompleteCanFlyStar()
	{
		return false;
	}

	public override int GetSceneCompleteXP()
	{
		// The XP for this scene is read from the episode planning data.
		return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_Show;
	}

	protected override void OnUnRegister()
	{
		base.OnUnRegister();
		// Clears the scene location for analytics when the scene unregisters.
		GameFlurry.m_CurSceneLocation = SceneLocation.None;
	}
}
