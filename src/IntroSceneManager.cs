/*
 * Runs the intro audition scene. After loading, it waits for the age-gate popup, then tweens the
 * camera to a design view and shows ballet skill items. Picking a skill previews its animation on
 * the role and the camera animator. The "ToDance" button saves the selection and starts
 * StartPlayDance. That coroutine plays each selected skill in turn, fills one progress bar per
 * skill, runs dialogue and a name popup, and then enters the Shaping scene. curDanceStep tracks
 * the phase for the back button. Pause-popup events pause and resume all audio.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using Game;

public class IntroSceneManager : GameGenericSceneBase {
    /// <summary>
    /// The skill-selection UI; its showSkillSignal triggers the previews in OnShowSkillEvent.
    /// </summary>
    public GameDanceSelectDanceUIControl movesDesignControl;
    [Inject] public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { set; get;}
    private Animator roleAnimtor;
    public Animator cameraAnimator;
    private CommonTransFollow cameFollow;
    private Camera mainCamera;
	public GameObject handTip;
    /// <summary>
    /// Starts at DesignDance, becomes PlayDance on "ToDance" and None once playback ends;
    /// OnBackButtonClick branches on it.
    /// </summary>
    private ContestStep curDanceStep = ContestStep.DesignDance;
    public GameObject pauseBtn;
    /// <summary>
    /// Handle to the running preview, kept so a new selection or the dance start can stop it.
    /// </summary>
    private Coroutine m_ShowSkillDanceCoroutine;

    /// <summary>
    /// Makes the "Audition_moves_select" tutorial step log only on the first selection in this
    /// scene instance.
    /// </summary>
    private bool isSelectSkill = false; 
    /// <summary>
    /// Passed to InitSkillItems as the number of moves to enable.
    /// </summary>
    private int enableMoveCount = 4;
    /// <summary>
    /// Camera local position for the design view; the camera is tweened here at scene start and
    /// after each preview.
    /// </summary>
    private Vector3 moveDesignCamPos = new Vector3(0, 1.88f, 6.3f);
    private Vector3 moveDesignCamEulr = new Vector3(10, -180, 0);

    private string bgMusicName = "bgm/Ballet/ballet_1";
    public GameObject progressUi;
    public GameObject talkUiPanel;
    /// <summary>
    /// One fill image per played skill, indexed by skill order. It needs at least as many entries
    /// as GlobalData.SelectSkills, or SetProgressUi indexes past the end.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.UI.Image> fillImageList = new System.Collections.Generic.List<UnityEngine.UI.Image>();

	protected override void Start () {
		GameFlurry.m_CurSceneLocation = SceneLocation.moves_design;
		base.Start ();
	}

	protected override void OnLoadingFinished(){
        // Holds back base.OnLoadingFinished until the age-gate popup has closed.
        StartCoroutine( WaitAgeGate() );
	}
    private IEnumerator WaitAgeGate(){
        TallenorGcGpgsService.Instance.ShowAgeGatePopup();
        // Checks once per frame until no popup is showing.
        while( TallenorMainController.isPopupShowing ){
            yield return new WaitForEndOfFrame();
        }

        //allow consent
        ConsentData consentData = GameObject.FindObjectOfType<ConsentData>();
        // Consent may be shown only after the age gate is done.
        if(consentData != null){
            consentData.m_CanShowConsent = true;
        }
        base.OnLoadingFinished();
    }
	protected override void OnSceneStart ()
	{
		base.OnSceneStart();
        m_CurRole.gameObject.SetActive(true);

        curDanceStep = ContestStep.DesignDance;

        TallenorAudio.StopBgMusic();
        TallenorAudio.PlayOnTarget(base.gameObject, bgMusicName, true);

		movesDesignControl.InitSkillItems(DanceType.Ballet,enableMoveCount);

        // Relies on mainCamera having been set in AddListeners; the follow component on the
        // camera-animator object tracks the main camera.
        cameFollow = cameraAnimator.GetComponent<CommonTransFollow>();
        cameFollow.SetFollowTrans(mainCamera.transform);

        roleAnimtor.Play("standby");
        
        // Touch stays off for the 1.5 s camera tween. The rotate tween's completion turns it back
        // on and shows the hand tip.
        TallenorMainController.Instance.TouchEnable = false;
        LeanTween.moveLocal(mainCamera.gameObject,moveDesignCamPos,1.5f);
        LeanTween.rotateLocal(mainCamera.gameObject,moveDesignCamEulr,1.5f).setOnComplete(()=>{
            {
                TallenorMainController.Instance.TouchEnable = true;
				handTip.SetActive(true);
            }
        });

        // The skill UI appears after 1 s, while the camera is still moving.
        LeanTween.delayedCall(1, ()=>{
           movesDesignControl.ShowSkillUI();
        });
	}

	protected override void AddListeners ()
	{
		// Sets the starting UI state: hand tip hidden, pause button off to x -60, all progress
		// bars empty. StartPlayDance later slides the pause button in.
		handTip.SetActive(false);
		mainCamera = Camera.main;
		movesDesignControl.showSkillSignal.AddListener(OnShowSkillEvent);
        pauseBtn.transform.SetLocal_X(-60);
        foreach(var e in fillImageList){
            e.fillAmount = 0;
        }

        // Static events; RemoveListeners unsubscribes them so the handlers do not outlive the
        // scene.
        PausePopup.OnPopupOpen += PauseSound;
        PausePopup.OnPopupClose += ResumeSound;

		base.AddListeners();
	}
	protected override void RemoveListeners ()
	{
        PausePopup.OnPopupOpen -= PauseSound;
        PausePopup.OnPopupClose -= ResumeSound;

		movesDesignControl.showSkillSignal.RemoveListener(OnShowSkillEvent);
		base.RemoveListeners();
	}
	protected override void PlayEnd ()
	{
		// Resets the role's pose and removes the number dress before the base end handling.
		m_CurRole.transform.position = Vector3.zero;
		m_CurRole.transform.localEulerAngles = Vector3.zero;
        GlobalData.RemoveNumberDress(m_CurRole);
        base.PlayEnd ();
	}

	protected override void initCharacter (){
		base.initCharacter();
		// Caches the role animator that the previews and the dance drive. The role gets the
		// "_small" controller, and the camera gets the "_small_cam" override of the same ballet
		// controller.
		roleAnimtor = m_CurRole.Animation.animator;
        string animtorName = GlobalData.GetAnimControllerByDanceType(DanceType.Ballet);
        m_CurRole.Animation.SetAnimatorController(animtorName+"_small");
        GlobalData.AddOverrideAnimController (cameraAnimator, animtorName+"_small_cam");
        GlobalData.AddNumberDress(m_CurRole);
	}
	protected override void OnButtonClickWithButtonName (TallenorUINormalButton button, string pButtonName)
	{
		// Every name also reaches the base handler after this switch.
		switch (pButtonName) {
        case "Debug":
			TallenorMainController.EnterScene(TallenorSceneID.GOD);
			break;
        case "SkipStory":
            gameGlobalData.isSkipStory = true;
            // FlowStep 100 is far above the first-run threshold of 1 that this scene checks, so
            // the first-flow branches are skipped.
            recordStateModel.FlowStep = 100;
            GlobalRecordModel.FirstTimeFlowOver = true;
            TallenorMainController.EnterScene(TallenorSceneID.GOD);
            break;
        case "IntroSaveNameBtn":
            // Releases the wait loop in StartPlayDance.
            playerNameSaved = true;
            removePopupSignal.Dispatch();
            break;
		case "ToDance":
            curDanceStep = ContestStep.PlayDance;
            // Touch stays blocked until StartPlayDance re-enables it 0.2 s after the music
            // restarts.
            TallenorMainController.Instance.TouchEnable = false;
			movesDesignControl.SaveSelectSkill ();
            StartCoroutine(StartPlayDance());

            // FlowStep below 1 marks the first run; the analytics fire only then.
            if(recordStateModel.FlowStep < 1){
                TallenorFlurry.LogEvent("FirstTimeFlow_8_play_audition_moves_completed");
                GameFlurry.DeltaDNA_TutorialStepCompleted("Audition_move_complete", 6);
            }
			break;
        case "Pause":
            PausePopup.CreatePapupPopup("Popup/PausePopup");
            break;
		}
        base.OnButtonClickWithButtonName(button,pButtonName);
    }
    protected override void OnPopupClose(string key)
    {
        // Closing the name popup in any way also counts as saved, so the wait loop ends.
        if(key == "IntroNamePopup"){
            playerNameSaved = true;
        }
        base.OnPopupClose(key);
    }
	private void OnShowSkillEvent (GameSkillsData pSkillData)
	{
        if(!isSelectSkill){
            GameFlurry.DeltaDNA_TutorialStepCompleted("Audition_moves_select", 5);
            isSelectSkill = true;
        }
        // Logs the move index as 1-based; orderIndex 0 is reported as 1.
        TallenorFlurry.LogEvent("FirstTimeFlow_7_prepare_audition_moves_select", "moves", pSkillData.orderIndex+1);
		handTip.SetActive (false);
        StopShowSkill();
        m_ShowSkillDanceCoroutine = StartCoroutine(ShowSkillDanceAni(pSkillData));
	}

    /// <summary>
    /// Stops any preview, cancels camera tweens, resets the role and camera animators to standby
    /// from time 0 and stops the camera follow. It runs before each new preview and before the
    /// dance.
    /// </summary>
    private void StopShowSkill(){
        if(m_ShowSkillDanceCoroutine!=null){
            StopCoroutine(m_ShowSkillDanceCoroutine);
        }
         LeanTween.cancel(mainCamera.gameObject);
		roleAnimtor.Play("standby",0,0);
		cameraAnimator.Play("standby",0,0);
        cameFollow.StopFollow();
    }

	private IEnumerator ShowSkillDanceAni (GameSkillsData skillData)
	{
        // The dress-state signal is sent both before and after the animation.
        gameGlobalData.DressClothStateSignal.Dispatch(); 
        cameraAnimator.Play(skillData.m_AnimName,0,0);
        roleAnimtor.Play(skillData.m_AnimName, 0, 0);
        cameFollow.StartFollow();
		// Waits out the skill's animation time, then returns to standby and eases the camera back
		// over 0.5 s.
		yield return new WaitForSeconds (skillData.m_AniTime);
        gameGlobalData.DressClothStateSignal.Dispatch(); 
        roleAnimtor.Play("standby",0,0);
        cameraAnimator.Play("standby",0,0);
        cameFollow.StopFollow();
        LeanTween.moveLocal(mainCamera.gameObject,moveDesignCamPos,0.5f);
        LeanTween.rotateLocal(mainCamera.gameObject,moveDesignCamEulr,0.5f);
	}

    private IEnumerator StartPlayDance(){
        GameFlurry.m_CurSceneLocation = SceneLocation.show_play;
        movesDesignControl.HideSkillUI();
        TallenorAudio.StopBgMusic();

        StopShowSkill();
        // Stops the music and restarts it a frame later, so the track plays from the beginning for
        // the dance.
        TallenorAudio.StopOnTarget(this.gameObject);
        yield return new WaitForEndOfFrame();
        TallenorAudio.PlayOnTarget(this.gameObject, bgMusicName, true);

        cameraAnimator.Play("entry",0,0);
        cameFollow.StartFollow();

        gameGlobalData.DressClothStateSignal.Dispatch();

        // Slides the pause button in to x 60 and the progress UI to y -30. The end of the dance
        // moves them to -60 and 40.
        LeanTween.moveLocalX(pauseBtn, 60, .5f);
        LeanTween.moveLocalY(progressUi, -30f, 0.5f);

        // Timeline: touch comes back at 0.2 s and the design UI hides at 0.5 s. The first move
        // starts 4.37 s after that, about 4.87 s after the music restart.
        yield return new WaitForSeconds(.2f);

        TallenorMainController.Instance.TouchEnable = true;

        yield return new WaitForSeconds(.3f);
        movesDesignControl.gameObject.SetActive(false);

        yield return new WaitForSeconds(4.37f);
        for(int i=0;i<GlobalData.SelectSkills.Count;i++){
            var pSkillData = GlobalData.SelectSkills[i];
            roleAnimtor.Play(pSkillData.m_AnimName,0,0);
            cameraAnimator.Play(pSkillData.m_AnimName,0,0);

            // Captured per loop pass so each tween fills its own bar; for i = 2, fillImageList[2]
            // goes from 0 to 1 over that skill's m_AniTime.
            int progressIndex = i;
            LeanTween.value(this.gameObject, 0f, 1f, pSkillData.m_AniTime).setOnUpdate(f=>{
                this.SetProgressUi(progressIndex, f);
            });

            yield return new WaitForSeconds(pSkillData.m_AniTime);

            gameGlobalData.DressClothStateSignal.Dispatch();
        }
        LeanTween.moveLocalY(progressUi, 40f, 0.5f);
        LeanTween.moveLocalX(pauseBtn, -60, .5f);

        cameFollow.StopFollow();
        curDanceStep = ContestStep.None;
        TallenorAudio.StopOnTarget(this.gameObject);
        yield return new WaitForEndOfFrame();
        // Switches back to the background music of the current scene.
        TallenorAudio.PlayBgMusic(gameGlobalData.GetSceneBG(gameGlobalData.CurSceneID));

        if(recordStateModel.FlowStep < 1){
            TallenorFlurry.LogEvent("FirstTimeFlow_9_audition_show_played");
            GameFlurry.DeltaDNA_TutorialStepCompleted("Audition_show_complete", 7);
        }

        yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_IntroPart2));

        yield return new WaitForSeconds(0.1f);

        // Waits until the name is saved by the "IntroSaveNameBtn" button or the popup closes.
        TallenorMainController.ShowPopup("IntroNamePopup");
        playerNameSaved = false;
        while( !playerNameSaved ){
            yield return new WaitForEndOfFrame();
        }

        if(recordStateModel.FlowStep < 1){
            TallenorFlurry.LogEvent("FirstTimeFlow_11_insert_name");
            GameFlurry.DeltaDNA_TutorialStepCompleted("Insert_name", 9);
        }

        yield return new WaitForSeconds(0.4f);
        yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_ChangeNamePopClose));

        if(recordStateModel.FlowStep < 1){
            // Raises FlowStep to 1 so first-run analytics do not fire again; higher values are
            // left alone.
            recordStateModel.FlowStep = 1;
        }
      
		TallenorMainController.EnterScene(TallenorSceneID.Shaping);  
        
        GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
        GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
    }
    /// <summary>
    /// 更改进度条 
    /// </summary>
    /// <param name="pIndex">滑动条索引</param>
    /// <param name="pPercent">进度</param>
    public void SetProgressUi(int pIndex, float pPercent){
        // pPercent comes from a 0-to-1 tween; pIndex must be within fillImageList.
        this.fillImageList[pIndex].fillAmount = pPercent;
    }

    private void PauseSound(){
        TallenorAudio.PauseAll(true);
    }
    private void ResumeSound(){
        TallenorAudio.PauseAll(false);
    }


    private bool playerNameSaved = false;
	private IEnumerator ShowIntro(){
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(0.1f);
			TallenorMainController.ShowPopup("IntroNamePopup");
		playerNameSaved = false;
		while( !playerNameSaved ){
			yield return new WaitForEndOfFrame();
		}
        yield return new WaitForSeconds(0.4f);
		yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_ChangeNamePopClose));
	}
	protected override void OnBackButtonClick ()
	{
        // Both the design and play phases go back to the cover page, and the map entry and exit
        // types are recorded first. After playback (None), the base behaviour applies.
        GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.mapButton;
        GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.map;
		switch (curDanceStep) {
		case ContestStep.DesignDance:
			TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
			break;
		case ContestStep.PlayDance:
			TallenorMainController.EnterScene(TallenorSceneID.CoverPage);
			break;
		default:
			base.OnBackButtonClick ();
			break;
		}
	}
}
