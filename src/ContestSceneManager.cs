/*
 * Runs the contest dance battle as a sequence of steps carried by stepSignal. PartyStepCommond
 * stores each step in contestData.curDanceStep, ignores a repeated step, and sets up the step:
 * style choice, stage design, move design, the battle, video saving, the vote and the final score.
 * initCharacter starts CreateTempRole, which spawns two teammates, two opponents, an opposing lead
 * and a DJ, then dispatches startStep. The PlayDance coroutine alternates player and battler turns
 * for one or more rounds, driving animators, camera animations and music fades, then dispatches
 * SaveVideo. Popup-close and dialog-close callbacks chain the later steps into FinalScoreStepFlow,
 * which ends at the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenmeNia;
using Game;
using LitJson;
using strange.extensions.signal.impl;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using strange.extensions.pool.api;

public class ContestSceneManager : GameGenericSceneBase
{
    #region StartBtnClick
    /// <summary>
    /// Parent for the camera animations that PlayDance and AfterSaveVideo create, and for the
    /// camera@empty animator spawned in the PlayDance step. UpdateCameraPos also moves and turns it
    /// together with the player.
    /// </summary>
    [SerializeField]
    private Transform CameraAnimRoot = null;
    [SerializeField]
    private Transform RoleAnimRoot = null;

    [SerializeField]
    private GameTalkControl talkControl = null;

    /// <summary>
    /// Parent transform under which CreateTempCharacter and CreateTempCrews spawn the teammate,
    /// opponent and opposing lead roles.
    /// </summary>
    [SerializeField]
    private GameObject m_DancersParent = null;

    /// <summary>
    /// Step dispatched at the end of CreateTempRole, once every role and the player's avatar image
    /// exist; it decides which step the scene opens on.
    /// </summary>
    [SerializeField]
    private ContestStep startStep;

    [SerializeField]
    private ParticleSystem effect1 = null;
    [SerializeField]
    private ParticleSystem effect2 = null;

    [SerializeField]
    private GameFollowName myRoleName = null;

    /// <summary>
    /// Every step change goes through this signal. AddListeners routes it to PartyStepCommond, and
    /// this class dispatches it itself from buttons, popup closes, dialog closes and the end of its
    /// coroutines.
    /// </summary>
    [Inject]
    public ContestStepControlSignal stepSignal { get; set; }
    [Inject]
    public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set; }

    [Inject]
    public ContestData contestData { get; set; }

    [Inject]
    public TallenorDressupData dressData { get; set; }
    [Inject]
    public GameTalkDialogCloseSignal talkDialogCloseSignal { get; set; }

    [Inject]
    public GameVideoRecordModel videoRecordModel { get; set; }

    [Inject]
    public ProgressData progressData { get; set; }
    [Inject]
    public RequestShowEmojiSingal showEmojiSignal { get; set; }

    [SerializeField]
    private Transform m_battlerMusicParent = null;

    //摄像机旋转动画的挂载对象
    [SerializeField]
    private Transform m_DanceCamParent = null;

    [SerializeField]
    private GameContestRankView m_ContestRankView = null;

    /// <summary>
    /// Raised to depth 3 at the start of FinalScoreStepFlow, so it renders after lower-depth
    /// cameras while the result is shown.
    /// </summary>
    [SerializeField]
    private Camera m_CharacterCam;

    /// <summary>
    /// Its Image stops taking raycasts while the judge dialogs of ViewVideo and ShowFinalScore are
    /// up. OnDialogClose turns raycasts back on for both dialog types.
    /// </summary>
    [SerializeField]
    private GameObject m_EmojiShowButton;

    [SerializeField]
    private EmojiPanelControl m_EmojiPanelControl;

    private Vector3[] m_SelectDanceStartPos = null;


    [SerializeField]
    private GameObject m_ResultFlowerEffect = null;

    /// <summary>
    /// Name label over the player lead. PlayDance attaches it through InitPlayerName, and
    /// ShowPlayerName toggles it during the intro cuts.
    /// </summary>
    [SerializeField]
    private GameFollowName m_PlayerName = null;
    [SerializeField]
    private GameFollowName m_BattlerName = null;
    /// <summary>
    /// Result badge. FinalScoreStepFlow shows it on a win above the player, scaling it from 4 down
    /// to 1 over 0.6 s; m_PlayerLose does the same on a loss.
    /// </summary>
    [SerializeField]
    private GameFollowName m_PlayerWin = null;
    [SerializeField]
    private GameFollowName m_PlayerLose = null;

    #endregion

    #region 变量定义

    [HeaderAttribute("场景布置的UI管理")]
    public ContestDesignStageControl Canvas_DesiginStagePanel = null;

    [HeaderAttribute("舞步设计的UI管理")]
    public GameDanceSelectDanceUIControl Canvas_SelectDance = null;

    /// <summary>
    /// Hidden in Start. It is shown again only when the vote video popup closes or when the debug
    /// jump runs, which is just before the final score.
    /// </summary>
    [SerializeField]
    private GameObject Canvas_Result = null;

    [SerializeField]
    private Transform m_EffectRoot = null;
    /// <summary>
    /// 穿着的上装信息列表
    /// </summary>
    private List<TallenorDressItemModelSet> topCloth;

    /// <summary>
    /// 角色初始化的旋转角度
    /// </summary>
    private Vector3 originRotate;

    /// <summary>
    /// 场景搭建状态
    /// </summary>
    private ContestDesignStageControl designStageControl;

    /// <summary>
    /// 表演舞步状态
    /// </summary>
    private ContestPlayDanceUIControl playDanceUIControl;

    /// <summary>
    /// 结算UI面板
    /// </summary>
    private PrizePanelControl prizePanelControl;

    /// <summary>
    /// Activated only after the DesignDance dialogue check finishes in
    /// WaitForDialogCheckInDesignDanceStep.
    /// </summary>
    [SerializeField]
    private ContestMusicUIControl m_MusicUIControl;

    /// <summary>
    /// 主摄像机
    /// </summary>
    private Camera mainCamera;
    /// <summary>
    /// 记录主摄像机FOV
    /// </summary>
    private float recordView;
    /// <summary>
    /// 记录进入场景前触屏状态
    /// </summary>
    private bool recordTouch;
    /// <summary>
    /// 对战者技能列表
    /// </summary>
    public List<GameSkillsData> battlerSkillList;

    /// <summary>
    /// DJ的道具话筒
    /// </summary>
    private GameObject microphone = null;
    /// <summary>
    /// 话筒动画控制组件
    /// </summary>
    private Animation microphoneAnim;
    /// <summary>
    /// 对战方音乐
    /// </summary>
    public GameObject battlerMusicObject;

    /// <summary>
    /// 舞蹈进程
    /// </summary>
    private DanceStatus danceStatus;

    /// <summary>
    /// 摄像机动画控制器（非主角动画控制器）
    /// </summary>
    private Animator camAnimatorForDanceMoves;

    /// <summary>
    /// 摄像机动画挂载对象跟随器
    /// </summary>
    private CommonTransFollow camFollow;


    /// <summary>
    /// Hidden in Start, like Canvas_Result, and shown at the same two points.
    /// </summary>
    [SerializeField]
    private GameObject m_CanvasFans;

    /// <summary>
    /// Hidden in Start and shown when the PlayDance step begins.
    /// </summary>
    [SerializeField]
    private GameObject m_Base;

    /// <summary>
    /// Screen.sleepTimeout saved in PlayStart before the screen is kept awake; PlayEnd restores it.
    /// </summary>
    private int recordSleepTimeOut;

    /// <summary>
    /// Set true once the PlayDance coroutine starts. Until then ResumeSound skips restoring the
    /// per-status audio and only unpauses general sound.
    /// </summary>
    private bool canPlay;

    /// <summary>
    /// 显示完整舞步用的协程
    /// </summary>
    private Coroutine m_ShowSkillDanceCoroutine;
    /// <summary>
    /// 显示舞步时间协程
    /// </summary>
    private Coroutine m_ShowDanceCoroutine;
    /// <summary>
    /// 显示时间进度协程
    /// </summary>
    private Coroutine m_TimeCoroutine;

    /// <summary>
    /// 竞争者动画控制器
    /// </summary>
    private RuntimeAnimatorController runTimeAni;
    /// <summary>
    /// 玩家动画控制器
    /// </summary>
    private RuntimeAnimatorController playerRunTimeAni;

    /// <summary>
    /// 结果舞台步骤协程
    /// </summary>
    private Coroutine finalScoreStepCoro;

    #endregion

    #region 玩家及竞争者数据

    /// <summary>
    /// 玩家当前舞种
    /// </summary>
    public DanceType curDanceType = DanceType.Ballet;

    /// <summary>
    /// 对战者当前舞种
    /// </summary>
    private DanceType battlerDanceType = DanceType.Ballet;

    #endregion

    GameObject shadowEffect;

    [SerializeField]
    private GameDanceVSControl m_DanceVSControl = null;

    [SerializeField]
    private GameObject m_TurnObj = null;
    [SerializeField]
    private GameObject m_RoundObj = null;

    /// <summary>
    /// Camera pose of the most recently picked stage-design category. The DesignStage step restores
    /// it only when it is not Vector3.zero. Picking Music stores zero vectors, so returning to
    /// DesignStage after that uses the default framing.
    /// </summary>
    Vector3 lastPos = Vector3.zero;
    Vector3 lastRote = Vector3.zero;

    #region 动画控制
    /// <summary>
    /// True at the start of each turn. ShowSelectAnim delays the camera animator only for the first
    /// move of a turn and then clears the flag; PlayDance sets it back after each side's moves.
    /// </summary>
    bool firstUseCamAni = true;
    #endregion

    /// <summary>
    /// Pool of provocation indices 1 to 3, drawn without replacement by GetRandomProvocationAnim
    /// and refilled when it runs empty.
    /// </summary>
    private List<int> provacationAnimIndexList = new List<int>();


    #region SceneComplete
    [SerializeField]
    private GameObject rankbutton;
    /// <summary>
    /// Popup opened by OpenRankPopup. ShowRankPopup waits until this compares equal to null, which
    /// for a Unity object happens once it has been destroyed.
    /// </summary>
    private RankPopupControl curRankCtrl;
    /// <summary>
    /// Set while the rate-us popup is up. CheckTaskCompleted polls it, and OnPopupClose clears it
    /// for the Rateus key.
    /// </summary>
    private bool rateusShowed = false;
    public GameObject semesterUiCtrl;
    public GameObject taskUiParent;
    public Transform starPos;
    #endregion

    /// <summary>
    /// Objects created for the result, destroyed and cleared in cleanCharacter when set.
    /// </summary>
    private List<GameObject> prizeList;
    private TallenorRoleEntity[] PrideRoles;
    private string[] countryName;
    /// <summary>
    /// Dress categories that SetCrewData strips from each crew role before hair, skin and eye
    /// colours are applied.
    /// </summary>
    private List<string> removeDressByCategoryList = new List<string>() { "headdress", "accessories", "jacket" };

    #region UnityLifecircle


    #region IEventHandler implementation
    /// <summary>
    /// Subscribes the step, skill-click, dialog-close and skill-preview handlers and the static
    /// pause-popup events, and publishes the main camera to GameCameraAniControl. RemoveListeners
    /// must undo exactly this set, because static events keep their subscribers until they are
    /// removed.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        danceSkillItemBtnClick.AddListener(OnDanceSkillItemBtnClick);
        stepSignal.AddListener(PartyStepCommond);
        talkDialogCloseSignal.AddListener(OnDialogClose);
        Canvas_SelectDance.showSkillSignal.AddListener(ShowCurSkill);
        PausePopup.OnPopupOpen += PauseSound;
        PausePopup.OnPopupClose += ResumeSound;
        GameCameraAniControl.mainCamera = Camera.main;
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        danceSkillItemBtnClick.RemoveListener(OnDanceSkillItemBtnClick);
        stepSignal.RemoveListener(PartyStepCommond);
        talkDialogCloseSignal.RemoveListener(OnDialogClose);
        Canvas_SelectDance.showSkillSignal.RemoveListener(ShowCurSkill);
        PausePopup.OnPopupOpen -= PauseSound;
        PausePopup.OnPopupClose -= ResumeSound;
        GameCameraAniControl.mainCamera = null;
    }
    #endregion

    #region Monobehaviour
    /// <summary>
    /// Captures the multitouch flag and the main camera's field of view before changing them, so
    /// OnUnRegister can put both back. Multitouch and the main controller's touch input stay off
    /// while the contest runs.
    /// </summary>
    protected override void OnRegister()
    {
        mainCamera = Camera.main;
        recordTouch = Input.multiTouchEnabled;
        Input.multiTouchEnabled = false;
        recordView = mainCamera.fieldOfView;
        TallenorMainController.Instance.TouchEnable = false;
        base.OnRegister();
    }

    /// <summary>
    /// Restores multitouch and FOV. Leaving at any step other than None, DesignStage or DesignDance
    /// resets the RV use state and the star counters. Any analytics duration event still open is
    /// ended before the base cleanup.
    /// </summary>
    protected override void OnUnRegister()
    {
        Input.multiTouchEnabled = recordTouch;
        mainCamera.fieldOfView = recordView;
        if (contestData.curDanceStep != ContestStep.None &&
            contestData.curDanceStep != ContestStep.DesignDance &&
            contestData.curDanceStep != ContestStep.DesignStage)
        {
            GlobalData.ClearRvUseState();
            recordStateModel.currentStar = 0;
            progressData.originStar = 0;
            progressData.CleanSceneFinishStar();
        }
        if (!curSendKey.IsNullOrEmpty())
        {
            GameFlurry.EndEventDuration(curSendKey);
        }
        base.OnUnRegister();
        GameFlurry.m_CurSceneLocation = SceneLocation.None;
    }

    /// <summary>
    /// Continues the flow from popup closes. SaveVideo starts the result layout, DanceVideoPopup
    /// lowers the camera and dispatches ShowFinalScore, and Rateus releases CheckTaskCompleted.
    /// SpecialOffer, or NoStarPopup while the scene is still locked, sends the player to the map.
    /// Other keys go to the base class.
    /// </summary>
    protected override void OnPopupClose(string key)
    {
        if (key.Equals("SaveVideo"))
        {
            StartCoroutine(AfterSaveVideo());
        }
        else if (key.Equals("DanceVideoPopup"))
        {
            // Cancels the camera raise to local y 4 started in OnDialogClose before easing the
            // camera back down to 1.089 over 0.5 s.
            LeanTween.cancel(mainCamera.gameObject);
            LeanTween.moveLocalY(mainCamera.gameObject, 1.089f, 0.5f);
            if (!curSendKey.IsNullOrEmpty())
            {
                GameFlurry.EndEventDuration(curSendKey);
                curSendKey = string.Empty;
            }
            stepSignal.Dispatch(ContestStep.ShowFinalScore);
            // Cleared before ResumeSound; with it false, later PauseSound calls pause general
            // sound again.
            willShowVote = false;
            ResumeSound();
            Canvas_Result.SetActive(true);
            m_CanvasFans.SetActive(true);
        }
        else if (key.Equals("Rateus"))
        {
            rateusShowed = false;
        } else if (key.Equals("SpecialOffer")) {
            GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
            TallenorMainController.EnterScene(TallenorSceneID.Map);
        } else if (key.Equals("NoStarPopup")) {
            if (GlobalData.IsSceneLock(GlobalData.CurSceneID)) {
                m_SceneLock = true;
                GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
                GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }
        else
        {
            base.OnPopupClose(key);
        }
    }

    /// <summary>
    /// Keeps the screen awake for the whole contest, saving the old timeout first.
    /// </summary>
    protected override void PlayStart()
    {
        recordSleepTimeOut = Screen.sleepTimeout;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        recordStateModel.MapEnterContest = false;
        base.PlayStart();
    }

    /// <summary>
    /// Tears down what the contest changed. It restores the sleep timeout and multitouch, stops
    /// sounds and music, and stops every coroutine on this behaviour, including the endless
    /// PlayDjPose loop. It then destroys the battler's music object and drops texture and
    /// controller references.
    /// </summary>
    protected override void PlayEnd()
    {
        Screen.sleepTimeout = recordSleepTimeOut;
        TallenorAudio.StopSound();
        if (musicManager.MusicIsPlaying()) {
            musicManager.MusicPause();
        }
        StopAllCoroutines();
        TallenorAudio.PauseAll(false);
        gameGlobalData.curContestDanceType = DanceType.None;
        m_CurRole.Animation.SetSoundEnable(true);
        Destroy(battlerMusicObject);
        Input.multiTouchEnabled = true;
        m_CurRole.Animation.animator.speed = 1;
        contestData.m_CurVideoImage = null;
        contestData.battlerAvatarTex = null;
        contestData.playerAvatarTex = null;
        runTimeAni = null;
        playerRunTimeAni = null;
        // The controllers and textures are set to null first so that Resources.UnloadUnusedAssets
        // can release them.
        Resources.UnloadUnusedAssets();
        if (finalScoreStepCoro != null)
        {
            StopCoroutine(finalScoreStepCoro);
        }
        base.PlayEnd();
    }
    /// <summary>
    /// Handles the end of the two judge dialogs. The video dialog leads into the vote popup, and
    /// the result dialog starts FinalScoreStepFlow. Either way the emoji button takes raycasts
    /// again.
    /// </summary>
    private void OnDialogClose(DanceDialogType type) {
        switch(type)
        {
            case DanceDialogType.DanceDialog_DanceVideo:
                // Random.Range with int bounds excludes the upper bound, so any index from 0 to
                // Length − 1 can be chosen for the battler name shown in the video.
                string battler = GameRoleDB.GamePlayersName[Random.Range(0, GameRoleDB.GamePlayersName.Length)];
                var data = GlobalData.RandomVideoData(false, curDanceType, battler);
                // The camera rises to local y 4 over 0.5 s, and only then is the vote popup shown.
                // willShowVote is set before PauseSound, so the contest audio pauses while general
                // sound keeps running under the popup.
                LeanTween.moveLocalY(mainCamera.gameObject, 4f, 0.5f).setOnComplete(()=> {
                    var jsonStr = JsonMapper.ToJson(data);
                    videoRecordModel.ShowVideoPopup(jsonStr);
                    willShowVote = true;
                    PauseSound();
                });
                AddScenePartFlurry(ContestStep.ViewVideo, false);
                break;
            case DanceDialogType.DanceDialog_DanceResult:
                // Paired with HideTip in the ViewVideo step, so the emoji tip comes back after the
                // vote when ShowCompleteTimes is 1.
                if (recordStateModel.ShowCompleteTimes == 1)
                {
                    m_EmojiPanelControl.ResumeTip();
                }
                AddScenePartFlurry(ContestStep.ShowFinalScore, false);
                // The handle is kept so that PlayEnd can stop the result flow.
                finalScoreStepCoro = StartCoroutine(FinalScoreStepFlow());
                break;
        }
        m_EmojiShowButton.GetComponent<Image>().raycastTarget = true;
    }

    /// <summary>
    /// Puts the player in the no-dance controller, the contest pose data and the standby pose on
    /// layer 12. It keeps the Bip001 bone for the camera drift in LateUpdate, mutes the role's own
    /// sounds, then starts CreateTempRole to build the rest of the cast.
    /// </summary>
    protected override void initCharacter()
    {
        base.initCharacter();
        m_CurRole.Animation.SetAnimatorController("ShowAnimController_nodance");
        pFlowTrans = m_CurRole.Dress.GetBone("Bip001");
        m_CurRole.Animation.SetAnimationData(new ContestPoseAnimData(3));
        m_CurRole.Animation.SetAutoSwithEnable(true);
        m_CurRole.Animation.Play(contestData.ContestStandBy_NoLoop);
        m_CurRole.Animation.SetSoundEnable(false);
        m_CurRole.gameObject.MoveToLayer(12);
        StartCoroutine(CreateTempRole());
    }

    /// <summary>
    /// Undoes the contest's changes on the player role: shadow on, position zero, originRotate,
    /// layer 0. It also clears camera animations and destroys the prize objects, pride roles and
    /// shadow effect when they exist, before the base cleanup.
    /// </summary>
    protected override void cleanCharacter()
    {
        if (topCloth != null)
        {
            foreach (var item in topCloth)
            {
                item.IsActive = true;
            }
        }
        m_CurRole.Shadow.gameObject.SetActive(true);
        m_CurRole.transform.localPosition = Vector3.zero;
        m_CurRole.transform.localEulerAngles = originRotate;
        m_CurRole.gameObject.MoveToLayer(0);
        GameCameraAniControl.ClearCameraAnim();
        if (prizeList != null)
        {
            foreach (var prize in prizeList)
            {
                Destroy(prize);
            }
            prizeList = null;
        }
        if (PrideRoles != null)
        {
            foreach (var role in PrideRoles)
            {
                if (role != null)
                {
                    Destroy(role.gameObject);
                }
            }
            PrideRoles = null;
        }
        if (shadowEffect != null)
        {
            Destroy(shadowEffect);
            shadowEffect = null;
        }
        base.cleanCharacter();
    }

    protected override void OnSceneStart()
    {
        base.OnSceneStart();
    }

    /// <summary>
    /// Plays the intro camera animation under m_DanceCamParent and returns once it stops playing,
    /// checking once per frame.
    /// </summary>
    private IEnumerator PlayContestInAnim()
    {
        GameCameraAniControl cam = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@contest_in", m_DanceCamParent);
        while (cam.IsPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// ContestGod clears the lock. Otherwise a locked scene shows NoStarPopup, and OnPopupClose
    /// returns to the map if the scene is still locked when that popup closes.
    /// </summary>
    protected override void AddSceneLock()
    {
        if (GlobalData.ContestGod)
        {
            m_SceneLock = false;
        }
        else if (GlobalData.IsSceneLock(GlobalData.CurSceneID))
        {
            m_SceneLock = true;
            string path = "Popup/NoStarPopup";
            ShowPopup(path);
        }
    }

    /// <summary>
    /// Finds the child UI controllers once, with includeInactive true because they may start
    /// hidden, and hooks category selection. The camera starts at the move-design pose, and the
    /// result, fans and base objects stay hidden until their steps.
    /// </summary>
    protected override void Start()
    {
        GameFlurry.m_CurSceneLocation = SceneLocation.choose_style;
        base.Start();
        if (designStageControl == null)
        {
            designStageControl = GetComponentInChildren<ContestDesignStageControl>(true);
            designStageControl.OnSelectCategory = OnSelectCategory;
        }
        if (playDanceUIControl == null)
        {
            playDanceUIControl = GetComponentInChildren<ContestPlayDanceUIControl>(true);
        }
        if (prizePanelControl == null)
        {
            prizePanelControl = GetComponentInChildren<PrizePanelControl>(true);
        }
        RankItemData.Instance.IsLevelup();
        mainCamera.transform.localPosition = contestData.m_DesignDanceStepCamPos;
        mainCamera.transform.localEulerAngles = contestData.m_DesignDanceStepCamEular;
        Canvas_Result.SetActive(false);
        m_CanvasFans.SetActive(false);
        m_Base.SetActive(false);
        Input.multiTouchEnabled = false;
    }
    #endregion



    #endregion

    #region private Function
    /// <summary>
    /// True while the vote video popup is pending or open; PauseSound then leaves general sound
    /// running.
    /// </summary>
    bool willShowVote = false;
    /// <summary>
    /// 音效暂停
    /// </summary>
    private void PauseSound()
    {
        // Pauses the source that matches danceStatus: the player's music during PlayerPlay, the
        // battler music object during BattlerPlay, and this object's cheer loop in NoPlay and
        // AfterPlay.
        switch (danceStatus)
        {
            case (DanceStatus.PlayerPlay):
                PauseBgMusic(true);
                break;
            case (DanceStatus.BattlerPlay):
                TallenorAudio.PauseOnTarget(battlerMusicObject, true);
                break;
            case (DanceStatus.NoPlay):
                TallenorAudio.PauseOnTarget(gameObject, true);
                break;
            case (DanceStatus.AfterPlay):
                TallenorAudio.PauseOnTarget(gameObject, true);
                break;
        }
        if (!willShowVote)
        {
            TallenorAudio.PauseSound(true);
        }
    }

    /// <summary>
    /// 音效继续
    /// </summary>
    private void ResumeSound()
    {
        // Mirrors PauseSound, but restores per-status audio only once canPlay is set, and
        // BattlerPlay restarts the battler music with PlayTargetSound. General sound is unpaused
        // in every case.
        if (canPlay)
        {
            switch (danceStatus)
            {
                case (DanceStatus.PlayerPlay):
                    PauseBgMusic(false);
                    break;
                case (DanceStatus.BattlerPlay):
                    TallenorAudio.PlayTargetSound(battlerMusicObject, true);
                    break;
                case (DanceStatus.NoPlay):
                    TallenorAudio.PauseOnTarget(gameObject, false);
                    break;
                case (DanceStatus.AfterPlay):
                    TallenorAudio.PauseOnTarget(gameObject, false);
                    break;
            }
        }
        TallenorAudio.PauseSound(false);
    }

    #region 步骤控制
    /// <summary>
    /// 创建队友、对手及DJ角色
    /// </summary>
    private IEnumerator CreateTempRole()
    {
        // Spawns the cast with frame waits in between. Two teammates come from crew 1 and two
        // opponents from battlerCrewIndex, then the opposing lead, each hidden on layer 12. The
        // battler's rank and name are picked, the DJ and microphone are built, and the player's
        // avatar is captured before startStep is dispatched.
        m_TeamRoleEnitities = new TallenorRoleEntity[2];
        m_OpponentEnitities = new TallenorRoleEntity[2];
        contestData.battlerCrewIndex = 1;
        List<TallenorRoleEntity> tempCrews = CreateTempCrews(1, "teammate");
        for (int i = 0; i < 2; i++)
        {
            m_TeamRoleEnitities[i] = tempCrews[i];
            m_TeamRoleEnitities[i].gameObject.SetActive(false);
            m_TeamRoleEnitities[i].gameObject.MoveToLayer(12);
            m_TeamRoleEnitities[i].transform.localPosition = contestData.m_PlayerTeamHidePos[i];
        }
        // Teammate and opposing-team face data are drawn here but applied to the roles only in the
        // DesignDance step through shapingData.SetRoleData.
        contestData.m_PlayerTeammate01FaceData = gameGlobalData.RandomBattlerData().m_CurRoleData;
        contestData.m_PlayerTeammate02FaceData = gameGlobalData.RandomBattlerData().m_CurRoleData;
        tempCrews = CreateTempCrews(contestData.battlerCrewIndex, "opponent");
        for (int i = 0; i < 2; i++)
        {
            m_OpponentEnitities[i] = tempCrews[i];
            m_OpponentEnitities[i].gameObject.SetActive(false);
            m_OpponentEnitities[i].gameObject.MoveToLayer(12);
        }
        contestData.m_BattlerTeammate01FaceData = gameGlobalData.RandomBattlerData().m_CurRoleData;
        contestData.m_BattlerTeammate02FaceData = gameGlobalData.RandomBattlerData().m_CurRoleData;
        battlerRole = CreateTempCharacter(3, "opponent");
        battlerRole.gameObject.SetActive(false);
        battlerRole.gameObject.MoveToLayer(12);
        contestData.mainBattlerTransform = battlerRole.transform;
        yield return new WaitForEndOfFrame();

        //对手排名在玩家排名附近随机
        int tempIndex = 0;
        // The battler's rank lands within four places of the player's rank, kept in 1 to 50. Int
        // Random.Range excludes its maximum, so rank 1 draws 2 to 5 and rank 50 draws 46 to 49.
        // Any other rank goes above or below with even odds. For rank 3 going below, the draw is
        // −1 to 2, and the clamp raises values under 1 to 1.
        if (recordStateModel.CharacterLastIndex == 1)
        {
            tempIndex = Random.Range(recordStateModel.CharacterLastIndex + 1, recordStateModel.CharacterLastIndex + 5);
        }
        else if (recordStateModel.CharacterLastIndex == 50)
        {
            tempIndex = Random.Range(recordStateModel.CharacterLastIndex - 4, recordStateModel.CharacterLastIndex);
        }
        else
        {
            tempIndex = Random.value > 0.5f ? Random.Range(recordStateModel.CharacterLastIndex + 1, recordStateModel.CharacterLastIndex + 5) : Random.Range(recordStateModel.CharacterLastIndex - 4, recordStateModel.CharacterLastIndex);
        }
        if (tempIndex < 1)
        {
            tempIndex = 1;
        }
        else if (tempIndex > 50)
        {
            tempIndex = 50;
        }
        contestData.battlerRankIndex = tempIndex;
        contestData.playerRankIndex = recordStateModel.CharacterLastIndex;
        // The name index is tempIndex − 2 when the battler ranks after the player and tempIndex −
        // 1 otherwise. For a player at 10, battler 12 reads entry 10 and battler 8 reads entry 7.
        if (tempIndex > recordStateModel.CharacterLastIndex)
        {
            contestData.battlerName = RankItemData.Instance.AllVideosData.rankVideoData[tempIndex - 2].showName;
        }
        else
        {
            contestData.battlerName = RankItemData.Instance.AllVideosData.rankVideoData[tempIndex - 1].showName;
        }

        //场景中间DJ角色
        boy = roleControl.CreateTempRole("boy", "DJ", null);
        // The DJ wears a fixed outfit and stands at local z −3. He and his microphone stay hidden
        // until AfterSaveVideo shows them and starts PlayDjPose.
        boy.Dress.AddDressItem(new List<string>() { "boy_hair_002_001", "boy_top_001_001", "boy_jackets_005_001", "boy_bottom_004_001", "boy_shoes_003_001" }, null);
        boy.Animation.SetAnimatorController("DJ_DanceAnimator");
        boy.transform.localPosition = new Vector3(0f, 0f, -3f);
        boy.gameObject.MoveToLayer(12);
        boy.gameObject.SetActive(false);
        microphone = TallenorLoad.InstantiateOrCreate("microphone", boy.transform, TallenorLoad.TransStayOption.Non);
        microphoneAnim = microphone.GetComponent<Animation>();
        microphone.MoveToLayer(12);
        microphone.SetActive(false);
        m_DanceVSControl.InitPlayerRank(contestData.playerRankIndex);
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GetAvatar());
        // The player is hidden only after GetAvatar has finished taking its avatar image.
        m_CurRole.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        needMoveCam = false;
        gameGlobalData.DressClothStateSignal.Dispatch();
        // The first step change comes only after every role exists, because the step handlers
        // index the teammate, opponent and battler roles directly.
        stepSignal.Dispatch(startStep);
    }

    private IEnumerator GetAvatar()
    {
        yield return StartCoroutine(m_DanceVSControl.TakeCharacterAvatarImage(m_CurRole, true));
    }

    /// <summary>
    /// 场景布置时选择分类，移动摄像机
    /// </summary>
    private void OnSelectCategory(ContestCategoryButton button)
    {
        // Ignored outside DesignStage. Each stage category has a fixed camera pose eased in over
        // 0.6 s. Running camera tweens are cancelled first, so a quick second click replaces the
        // first move instead of competing with it.
        if (contestData.curDanceStep != ContestStep.DesignStage)
        {
            return;
        }
        Vector3 targetPos = Vector3.zero;
        Vector3 targetRotate = Vector3.zero;
        bool needMove = false;
        switch (button.category)
        {
            case ContestCategory.Decoration:
                targetPos = new Vector3(-0.12f, 1.39f, 2.7f);
                targetRotate = new Vector3(1.71f, -172.37f, 0.22f);
                needMove = true;
                break;
            case ContestCategory.Floor:
                targetPos = new Vector3(-0.58f, 1.6f, 0.47f);
                targetRotate = new Vector3(25f, -180f, 0f);
                needMove = true;
                break;
            case ContestCategory.Sound:
                targetPos = new Vector3(2.038f, 0.76f, -2.835f);
                targetRotate = new Vector3(2.4f, 170.95f, 0f);
                needMove = true;
                break;
            case ContestCategory.Music:
                needMove = false;
                break;
            case ContestCategory.Teammates:
                targetPos = new Vector3(-0.38f, 1.265f, -0.344f);
                targetRotate = new Vector3(10.3f, -178.1f, 0f);
                needMove = true;
                break;
        }
        lastPos = targetPos;
        lastRote = targetRotate;
        if (needMove)
        {
            LeanTween.cancel(mainCamera.gameObject);
            LeanTween.moveLocal(mainCamera.gameObject, targetPos, 0.6f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.rotateLocal(mainCamera.gameObject, targetRotate, 0.6f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// 根据舞种设置默认舞曲
    /// </summary>
    private void SetDefaultMusic()
    {
        // Starts a looping first track for contestData.danceType on the stage music object and
        // records its path in m_playerBGMusic; Challenge reuses the Latin track. Any other type
        // leaves both unchanged.
        if (contestData.danceType == DanceType.Ballet)
        {
            TallenorAudio.PlayOnTarget(designStageControl.m_Scene_music, "bgm/Ballet/ballet_1", true);
            contestData.m_playerBGMusic = "bgm/Ballet/ballet_1";
        }
        else if (contestData.danceType == DanceType.Hiphop)
        {
            TallenorAudio.PlayOnTarget(designStageControl.m_Scene_music, "bgm/Hiphop/hiphop_1", true);
            contestData.m_playerBGMusic = "bgm/Hiphop/hiphop_1";
        }
        else if (contestData.danceType == DanceType.Jazz)
        {
            TallenorAudio.PlayOnTarget(designStageControl.m_Scene_music, "bgm/Jazz/jazz_1", true);
            contestData.m_playerBGMusic = "bgm/Jazz/jazz_1";
        }
        else if (contestData.danceType == DanceType.Latin)
        {
            TallenorAudio.PlayOnTarget(designStageControl.m_Scene_music, "bgm/Latin/latin_1", true);
            contestData.m_playerBGMusic = "bgm/Latin/latin_1";
        }
        else if (contestData.danceType == DanceType.Challenge)
        {
            TallenorAudio.PlayOnTarget(designStageControl.m_Scene_music, "bgm/Latin/latin_1", true);
            contestData.m_playerBGMusic = "bgm/Latin/latin_1";
        }
    }

    /// <summary>
    /// 播放界面步骤切换
    /// </summary>
    /// <param name="pStep">P step.</param>
    private void PartyStepCommond(ContestStep pStep)
    {
        // Analytics for SelectCamp, DesignDance and PlayDance are logged before the same-step
        // guard, while curDanceStep still holds the previous step, so AddScenePartFlurry can skip
        // a repeat. A repeated step then returns. Otherwise the move preview is stopped and the
        // FOV is reset before the step's own setup.
        if (pStep == ContestStep.SelectCamp || pStep == ContestStep.DesignDance || pStep == ContestStep.PlayDance)
        {
            AddScenePartFlurry(pStep, true);
        }
        if (contestData.curDanceStep == pStep)
        {
            return;
        }
        contestData.curDanceStep = pStep;
        if (m_ShowSkillDanceCoroutine != null)
        {
            StopCoroutine(m_ShowSkillDanceCoroutine);
        }
        mainCamera.fieldOfView = recordView;
        switch (pStep)
        {
            //选择舞曲界面
            case ContestStep.SelectCamp:
                GameFlurry.m_CurSceneLocation = SceneLocation.choose_style;
                TallenorAudio.PlayTargetSound(designStageControl.m_Scene_music, true);
                TallenorMainController.Instance.TouchEnable = true;
                break;
            //设计舞台界面
            case ContestStep.DesignStage:
                GameCameraAniControl.ClearCameraAnim();
                // Uses the last category pose if one was picked, otherwise a fixed default framing
                // of the stage.
                if (lastPos != Vector3.zero)
                {
                    mainCamera.transform.localPosition = lastPos;
                    mainCamera.transform.localEulerAngles = lastRote;
                }
                else
                {
                    mainCamera.transform.localPosition = new Vector3(-0.038f, 1.159f, 3.603f);
                    mainCamera.transform.localEulerAngles = new Vector3(-2.09f, 179.38f, 0f);
                }
                // Roles go back to standby only if they are not already in a dance_standby clip,
                // so re-entering the step does not restart the idle.
                if (m_CurRole.Animation.CurrAnimData == null || !m_CurRole.Animation.CurrAnimData.AnimName.Contains("dance_standby"))
                {
                    m_CurRole.Animation.Play(contestData.ContestStandBy_NoLoop);
                    m_CurRole.Animation.SetAutoSwithEnable(true);
                    if (contestData.playerCrewIndex != -1)
                    {
                        m_TeamRoleEnitities[0].transform.localPosition = contestData.m_PlayDancePos[0];
                        m_TeamRoleEnitities[0].Animation.Play(contestData.ContestStandBy_NoLoop);
                        m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(true);

                        m_TeamRoleEnitities[1].transform.localPosition = contestData.m_PlayDancePos[1];
                        m_TeamRoleEnitities[1].Animation.Play(contestData.ContestStandBy_NoLoop);
                        m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(true);
                    }
                }
                break;
            //设计舞步界面
            case ContestStep.DesignDance:
                GameFlurry.m_CurSceneLocation = SceneLocation.moves_design;
                // Move design. It shows the player's crew, dresses every role, fixes the battler's
                // dance type and moves, and installs dance-type controllers. It then fills the
                // skill list, clearing selected moves only if the dance type changed since the
                // last visit.
                m_CurRole.gameObject.SetActive(true);
                m_EmojiPanelControl.gameObject.SetActive(false);
                if (contestData.playerCrewIndex != -1)
                {
                    m_TeamRoleEnitities[0].gameObject.SetActive(true);
                    m_TeamRoleEnitities[1].gameObject.SetActive(true);
                }
                m_CurRole.Animation.Play(contestData.ContestStandBy_NoLoop);
                
                for(int i = 0; i < m_TeamRoleEnitities.Length; i++)
                {
                    m_TeamRoleEnitities[i].transform.localPosition = contestData.m_PlayDancePos[i];
                    m_TeamRoleEnitities[i].Animation.Play(contestData.ContestStandBy_NoLoop);    
                    m_TeamRoleEnitities[i].Animation.SetAutoSwithEnable(true);
                }
                gameGlobalData.DressClothStateSignal.Dispatch();
                SetDefaultMusic();
                // curDanceType must be updated before GetBattlerDanceType, which rejects the
                // player's type, and before the dressing, animator and skill setup below, which
                // all read it.
                DanceType oldDanceType = curDanceType;
                curDanceType = contestData.danceType;
                battlerDanceType = GetBattlerDanceType();
                contestData.battlerType = battlerDanceType;
                //1	玩家随机服装被挑选中
                AddDressForOtherPlayer();
                shapingData.SetRoleData(m_TeamRoleEnitities[0], contestData.m_PlayerTeammate01FaceData);
                shapingData.SetRoleData(m_TeamRoleEnitities[1], contestData.m_PlayerTeammate02FaceData);
                shapingData.SetRoleData(m_OpponentEnitities[0], contestData.m_BattlerTeammate01FaceData);
                shapingData.SetRoleData(m_OpponentEnitities[1], contestData.m_BattlerTeammate02FaceData);
				HairColorData.Instance.SetHairMaterial(battlerRole, contestData.battlerRoleDB.hairColorIndex);
                CreateBattleSkillList();
                //2 动画根据舞种进行设置
                SetAnimatorDependOnDanceType();
                //2 队友动画根据舞种设置
                SetTeammatesAnimator(curDanceType);
                //3 出招列表生成完毕
                Canvas_SelectDance.InitSkillItems(curDanceType, 1000, true);
                if (oldDanceType != curDanceType)
                {
                    Canvas_SelectDance.CleanSelectedSkills();
                }
                Vector3 startAngleVector3 = new Vector3(0f,0f,0f);
                m_CurRole.transform.localEulerAngles = startAngleVector3;
                m_CurRole.transform.localPosition = contestData.m_PlayDancePos[2];
                m_CurRole.Animation.Play(contestData.ContestStandBy_NoLoop);
                m_CurRole.Animation.SetAutoSwithEnable(true);
                //设置摄像机位置和视野
                mainCamera.transform.localPosition = contestData.m_DesignDanceStepCamPos;

                mainCamera.transform.localEulerAngles = contestData.m_DesignDanceStepCamEular;
                // Narrower view for move design. PartyStepCommond resets FOV to the recorded value
                // on every step change, so each step that wants 35 sets it again.
                mainCamera.fieldOfView = 35f;
                if (contestData.playerCrewIndex != -1)
                {
                    m_TeamRoleEnitities[0].transform.localPosition = contestData.m_PlayDancePos[0];
                    m_TeamRoleEnitities[0].Animation.Play(contestData.ContestStandBy_NoLoop);    
                    m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(true);

                    m_TeamRoleEnitities[1].transform.localPosition = contestData.m_PlayDancePos[1];
                    m_TeamRoleEnitities[1].Animation.Play(contestData.ContestStandBy_NoLoop);
                    m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(true);
                }
                // The skill UI, the music UI and the camera drift through needMoveCam begin only
                // after any DesignDance dialogue has finished.
                StartCoroutine(WaitForDialogCheckInDesignDanceStep());
                break;
            //舞步展示
            case ContestStep.PlayDance:
                // Battle start. It builds the camera follower, matches the crews, dresses the
                // opposing side and installs its animators, loads the battler's music, then runs
                // the PlayDance coroutine.
                GameFlurry.m_CurSceneLocation = SceneLocation.battle_play;
                //创建摄像机动画控制对象
                camAnimatorForDanceMoves =  TallenorLoad.Instantiate<Animator>("camera@empty",CameraAnimRoot);
                // An empty camera animator is spawned under CameraAnimRoot. Its CommonTransFollow
                // moves the main camera only while following is started, which PlayDance turns on
                // for each turn and off between turns.
                camFollow = camAnimatorForDanceMoves.GetComponent<CommonTransFollow>();
                camFollow.SetFollowTrans(mainCamera.transform);
                needMoveCam = false;

                // With no player crew, the battler also fields none, so both sides dance with
                // their lead alone.
                if (contestData.playerCrewIndex == -1)
                {
                    contestData.battlerCrewIndex = contestData.playerCrewIndex;
                }
                m_EmojiPanelControl.EmojiRoleMax = 1;
                mainCamera.fieldOfView = 35f;
                InitEmojiTrans();
                contestData.m_BattlerBGMusic = GetBattlerBGM();
                AddDressForOpponent();
                HairColorData.Instance.SetHairMaterial(battlerRole, contestData.battlerRoleDB.hairColorIndex);
                // The battler's track is loaded and paused at once, so the battler turn can later
                // restart it with PlayTargetSound and fade it in.
                TallenorAudio.PlayOnTarget(battlerMusicObject, contestData.m_BattlerBGMusic, true);
                TallenorAudio.PauseOnTarget(battlerMusicObject, true);
                SetOpponentsAnimator(battlerDanceType);
                m_EmojiPanelControl.gameObject.SetActive(true);
                m_Base.SetActive(true);
                StartCoroutine(PlayDance());
                break;
            //保存视频弹窗，关闭后跳转到查看视频流程
            case ContestStep.SaveVideo:
                // Closing this popup leads to AfterSaveVideo through OnPopupClose.
                ShowPopup("Popup/SaveVideoPopup");
                break;
            //视频checking
            case ContestStep.ViewVideo:
                // When this judge dialog closes (DanceDialog_DanceVideo), OnDialogClose opens the
                // vote video.
                GameFlurry.m_CurSceneLocation = SceneLocation.voting;
                m_EmojiShowButton.GetComponent<Image>().raycastTarget = false;
                talkControl.ShowTalk(GameLocalization.Get("txt_battle_judge_vote"), DanceDialogType.DanceDialog_DanceVideo);
                m_EmojiPanelControl.ClosePanel();
                if (recordStateModel.ShowCompleteTimes == 1)
                {
                    m_EmojiPanelControl.HideTip();
                }
                break;
            //结算界面
            case ContestStep.ShowFinalScore:
                // When this dialog closes (DanceDialog_DanceResult), OnDialogClose starts
                // FinalScoreStepFlow.
                GameFlurry.m_CurSceneLocation = SceneLocation.results;
                m_EmojiShowButton.GetComponent<Image>().raycastTarget = false;
                talkControl.ShowTalk(GameLocalization.Get("txt_battle_judge_result"), DanceDialogType.DanceDialog_DanceResult);
                break;
        }
    }

    private IEnumerator WaitForDialogCheckInDesignDanceStep()
    {
        yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_DesignDance));
        Canvas_SelectDance.ShowSkillUI();
        m_MusicUIControl.gameObject.SetActive(true);
        needMoveCam = true;
    }

    private DanceType GetBattlerDanceType()
    {
        // The Hiphop mission forces Hiphop whatever the player dances. Otherwise it redraws from
        // the four stage types until the pick differs from curDanceType. At most one of the four
        // matches, so each draw succeeds with at least 3 in 4 odds, and a Challenge player is
        // matched on the first draw.
        if (recordStateModel.MissionToHiphopContest)
        {
            return DanceType.Hiphop;
        }
        List<DanceType> sceneDanceList = new List<DanceType> { DanceType.Ballet, DanceType.Hiphop, DanceType.Latin, DanceType.Jazz };
        DanceType curBattlerDanceType = DanceType.None;
        bool dataRequired = false;
        while (!dataRequired)
        {
            curBattlerDanceType = sceneDanceList[UnityEngine.Random.Range(0, sceneDanceList.Count)];
            if (curBattlerDanceType != curDanceType)
            {
                dataRequired = true;
            }
        }
        return curBattlerDanceType;
    }

    private void AddDressForOtherPlayer()
    {
        // Both teammates get the same random outfit list for the player's dance type, stored in
        // contestData. AddCloth then runs as a separate coroutine per role.
        List<string> curPlayerDressData = gameGlobalData.GetRandomDressData(curDanceType);
        contestData.m_PlayerTeamatesClothes = curPlayerDressData;
        m_TeamRoleEnitities[0].Dress.AddDressItem(curPlayerDressData, null);
        StartCoroutine(gameGlobalData.AddCloth(m_TeamRoleEnitities[0]));
        m_TeamRoleEnitities[1].Dress.AddDressItem(curPlayerDressData, null);
        StartCoroutine(gameGlobalData.AddCloth(m_TeamRoleEnitities[1]));
    }

    private void AddDressForOpponent()
    {
        //对战方穿 battlerDressList
        List<string> curBattlerDressData = gameGlobalData.GetRandomDressData(battlerDanceType);
        contestData.battlerDressList = curBattlerDressData;
        battlerRole.Dress.AddDressItem(curBattlerDressData, null);
        StartCoroutine(gameGlobalData.AddCloth(battlerRole));

        //推友穿 m_BattlerTeammatesCloths
        List<string> curBattlerTeammatesData = gameGlobalData.GetRandomDressData(battlerDanceType);
        contestData.m_BattlerTeammatesCloths = curBattlerTeammatesData;
        m_OpponentEnitities[0].Dress.AddDressItem(curBattlerTeammatesData, null);
        StartCoroutine(gameGlobalData.AddCloth(m_OpponentEnitities[0]));
        m_OpponentEnitities[1].Dress.AddDressItem(curBattlerTeammatesData, null);
        StartCoroutine(gameGlobalData.AddCloth(m_OpponentEnitities[1]));
    }

    private string GetBattlerBGM()
    {
        // Builds the battler's track path from the dance folder plus a number from 1 to 6, because
        // Random.Range excludes 7. For Jazz and a roll of 4 the result is bgm/Jazz/jazz_4.
        // Challenge uses the Hiphop folder.
        string bgmName = string.Empty;
        string bgm1 = string.Empty;
        if (contestData.battlerType == DanceType.Ballet)
        {
            bgm1 = "bgm/Ballet/ballet";
        }
        else if (contestData.battlerType == DanceType.Hiphop)
        {
            bgm1 = "bgm/Hiphop/hiphop";
        }
        else if (contestData.battlerType == DanceType.Jazz)
        {
            bgm1 = "bgm/Jazz/jazz";
        }
        else if (contestData.battlerType == DanceType.Latin)
        {
            bgm1 = "bgm/Latin/latin";
        }
        else if (contestData.battlerType == DanceType.Challenge)
        {
            bgm1 = "bgm/Hiphop/hiphop";
        }
        int index = Random.Range(1, 7);
        bgmName = string.Format("{0}_{1}", bgm1, index.ToString());
        return bgmName;
    }
    
	/// <summary>
	/// 根据舞曲类型配置动画
    /// </summary>
    private void SetAnimatorDependOnDanceType()
    {
        // playerRunTimeAni, captured at the end, is the base that ChangeAndPlayAnim overrides for
        // player-side moves. This must run before any move preview or player turn.
        if (curDanceType == DanceType.Ballet)
        {
            m_CurRole.Animation.SetAnimatorController("ShowAnimController_ballet_contest_player");
        }
        else if (curDanceType == DanceType.Hiphop)
        {
            m_CurRole.Animation.SetAnimatorController("ShowAnimController_hiphop_contest_player");
        }
        else if (curDanceType == DanceType.Latin)
        {
            m_CurRole.Animation.SetAnimatorController("ShowAnimController_latin_contest_player");
        }
        else if (curDanceType == DanceType.Jazz)
        {
            m_CurRole.Animation.SetAnimatorController("ShowAnimController_jazz_contest_player");
        }
        else if (curDanceType == DanceType.Challenge)
        {
            m_CurRole.Animation.SetAnimatorController("ShowAnimController_challenge_contest_player");
        }
        playerRunTimeAni = m_CurRole.Animation.animator.runtimeAnimatorController;
    }

    /// <summary>
    /// 设置队友动画
    /// </summary>
    /// <param name="danceType">Dance type.</param>
    private void SetTeammatesAnimator(DanceType danceType)
    {
        // Installs the shared contest controller for the player's two teammates; types outside the
        // five listed leave their controllers as they were.
        if (danceType == DanceType.Ballet)
        {
            for (int i = 0; i < m_TeamRoleEnitities.Length; i++) {
                m_TeamRoleEnitities[i].Animation.SetAnimatorController("ShowAnimController_ballet_contest");
            }
        }
        else if (danceType == DanceType.Hiphop)
        {
            for (int i = 0; i < m_TeamRoleEnitities.Length; i++) {
                m_TeamRoleEnitities[i].Animation.SetAnimatorController("ShowAnimController_hiphop_contest");
            }
        }
        else if (danceType == DanceType.Jazz)
        {
            for (int i = 0; i < m_TeamRoleEnitities.Length; i++) {
                m_TeamRoleEnitities[i].Animation.SetAnimatorController("ShowAnimController_jazz_contest");
            }
        }
        else if (danceType == DanceType.Latin)
        {
            for (int i = 0; i < m_TeamRoleEnitities.Length; i++) {
                m_TeamRoleEnitities[i].Animation.SetAnimatorController("ShowAnimController_latin_contest");
            }
        }
        else if (danceType == DanceType.Challenge)
        {
            for (int i = 0; i < m_TeamRoleEnitities.Length; i++) {
                m_TeamRoleEnitities[i].Animation.SetAnimatorController("ShowAnimController_challenge_contest");
            }
        }
    }

    /// <summary>
    /// 设置对战方主角及队友动画.
    /// </summary>
    /// <param name="danceType">Dance type.</param>
    private void SetOpponentsAnimator(DanceType danceType)
    {
        // Same controller choice for the opposing team and lead. runTimeAni, captured from the
        // lead, is the base ChangeAndPlayAnim uses for battler moves, so the PlayDance step runs
        // this before any battler turn.
        if (danceType == DanceType.Ballet) {
            for(int i = 0; i < m_OpponentEnitities.Length; i++)
            {
                m_OpponentEnitities[i].Animation.SetAnimatorController("ShowAnimController_ballet_contest");
            }
            battlerRole.Animation.SetAnimatorController("ShowAnimController_ballet_contest");
        } else if (danceType == DanceType.Hiphop) {
            for (int i = 0; i < m_OpponentEnitities.Length; i++)
            {
                m_OpponentEnitities[i].Animation.SetAnimatorController("ShowAnimController_hiphop_contest");
            }
            battlerRole.Animation.SetAnimatorController("ShowAnimController_hiphop_contest");
        } else if (danceType == DanceType.Jazz) {
            for (int i = 0; i < m_OpponentEnitities.Length; i++)
            {
                m_OpponentEnitities[i].Animation.SetAnimatorController("ShowAnimController_jazz_contest");
            }
            battlerRole.Animation.SetAnimatorController("ShowAnimController_jazz_contest");
        } else if (danceType == DanceType.Latin) {
            for (int i = 0; i < m_OpponentEnitities.Length; i++)
            {
                m_OpponentEnitities[i].Animation.SetAnimatorController("ShowAnimController_latin_contest");
            }
            battlerRole.Animation.SetAnimatorController("ShowAnimController_latin_contest");
        } else if (danceType == DanceType.Challenge) {
            for (int i = 0; i < m_OpponentEnitities.Length; i++)
            {
                m_OpponentEnitities[i].Animation.SetAnimatorController("ShowAnimController_challenge_contest");
            }
            battlerRole.Animation.SetAnimatorController("ShowAnimController_challenge_contest");
        }
        runTimeAni = battlerRole.Animation.animator.runtimeAnimatorController;
    }

    /// <summary>
    /// 删除角色动画中非选中的动作.
    /// </summary>
    private void RemovePlayerUnuseAnimClips()
    {
        // 队友1
        m_TeamRoleEnitities[0].Animation.animator.runtimeAnimatorController = Instantiate(m_TeamRoleEnitities[0].Animation.animator.runtimeAnimatorController);
        // Each controller is first replaced by an Instantiate copy, so stripping clips that are
        // not in SelectSkills edits a per-role copy rather than the shared controller asset.
        gameGlobalData.RemoveUnuseAnimClips(m_TeamRoleEnitities[0].Animation.animator, gameGlobalData.SelectSkills, "rm_");
        // 队友2
        m_TeamRoleEnitities[1].Animation.animator.runtimeAnimatorController = Instantiate(m_TeamRoleEnitities[1].Animation.animator.runtimeAnimatorController);
        gameGlobalData.RemoveUnuseAnimClips(m_TeamRoleEnitities[1].Animation.animator, gameGlobalData.SelectSkills, "rm_");

        // 自己
        m_CurRole.Animation.animator.runtimeAnimatorController = Instantiate(m_CurRole.Animation.animator.runtimeAnimatorController);
        gameGlobalData.RemoveUnuseAnimClips(m_CurRole.Animation.animator, gameGlobalData.SelectSkills, "rm_");
    }

    private void InitEmojiTrans()
    {
        // Attaches the first teammate and opponent emoji slots to the player and battler leads,
        // 0.75 m above them. PlayDance lowers both to 0.64 for the dance, and FinalScoreStepFlow
        // raises the teammate slot to 0.8.
        var tempTrans = m_EmojiPanelControl.TeammatesEmojiTrans[0].GetComponent<GameFollowName>();
        tempTrans.InitFollowParent(m_CurRole);
        tempTrans.m_OffsetPos = new Vector3(0, 0.75f, 0);
        tempTrans = m_EmojiPanelControl.OpponentEmojiTrans[0].GetComponent<GameFollowName>();
        tempTrans.m_OffsetPos = new Vector3(0, 0.75f, 0);
        tempTrans.InitFollowParent(battlerRole);
    }
    protected override void Pause(bool isPause)
    {
        base.Pause(isPause);
        // An application pause opens the pause popup only during PlayDance; other steps get only
        // the base behaviour.
        if (isPause && contestData.curDanceStep == ContestStep.PlayDance)
        {
            PausePopup.CreatePapupPopup("Popup/PausePopup");
        }
    }

    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        base.OnButtonClickWithButtonName(button, pButtonName);
        switch (pButtonName)
        {
            case "ToDesiginState":
                stepSignal.Dispatch(ContestStep.SelectCamp);
                break;
            case "ToDance":
                // Selected moves are saved before PlayDance is dispatched, because the battle
                // reads gameGlobalData.SelectSkills for the player's turns.
                Canvas_SelectDance.SaveSelectSkill();
                stepSignal.Dispatch(ContestStep.PlayDance);
                TallenorMainController.Instance.TouchEnable = false;
                break;
            case "Pause":
                PausePopup.CreatePapupPopup("Popup/PausePopup");
                break;
            case "ShowCurSkill":
                Canvas_SelectDance.ShowCurSelectSkill();
                break;
            case "VideoPopupClose":
                break;
            case "DanceDebugApply":
                // Every coroutine is stopped first, so the battle flow cannot keep moving roles or
                // the camera after the jump.
                StopAllCoroutines();
                StartCoroutine(DanceDebugApply());
                break;
        }
    }

    private IEnumerator DanceDebugApply()
    {
        // Jumps to the final score. It shows the result canvases, disables and re-enables the
        // camera animator, and stops the camera follow so it no longer drives the main camera. It
        // then lays out the result positions, sets the score camera and dispatches ShowFinalScore.
        yield return new WaitForEndOfFrame();
        m_CanvasFans.SetActive(true);
        Canvas_Result.SetActive(true);
        m_EmojiPanelControl.gameObject.SetActive(true);
        needMoveCam = false;

        if (camAnimatorForDanceMoves != null)
        {
            camAnimatorForDanceMoves.enabled = false;
            camAnimatorForDanceMoves.enabled = true;
        }

        designStageControl.gameObject.SetActive(false);
        playDanceUIControl.gameObject.SetActive(false);

        //成员角色控制全局摄像机更改的阶段不跟随
        if (camFollow != null)
        {
            camFollow.StopFollow();
        }

        SetFinalStepRolePos();
            
        mainCamera.transform.localPosition = contestData.m_ShowScoreCamPos;
        mainCamera.transform.localEulerAngles = contestData.m_ShowScoreCamEular;

        stepSignal.Dispatch(ContestStep.ShowFinalScore);
    }

    private void SetFinalStepRolePos()
    {
        // Result layout. The player stands in result slot 1 between teammates in slots 0 and 2,
        // all at −20° yaw, and the battler side takes its result slots at 20°. AfterSaveVideo
        // performs the same layout.
        if (contestData.playerCrewIndex != -1)
        {
            m_TeamRoleEnitities[0].transform.localPosition = contestData.m_PlayerTeamResultPos[0];
            m_TeamRoleEnitities[0].transform.localEulerAngles = new Vector3(0f, -20f, 0f);    
            m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(true);
            m_TeamRoleEnitities[0].Animation.Stop();
            m_TeamRoleEnitities[0].gameObject.SetActive(true);
            m_TeamRoleEnitities[0].Animation.Play(GetRandomStandbyAnim());

            m_TeamRoleEnitities[1].transform.localPosition = contestData.m_PlayerTeamResultPos[2];
            m_TeamRoleEnitities[1].transform.localEulerAngles = new Vector3(0f, -20f, 0f);
            m_TeamRoleEnitities[1].gameObject.SetActive(true);
            m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(true);
            m_TeamRoleEnitities[1].Animation.Stop();
            m_TeamRoleEnitities[1].Animation.Play(GetRandomStandbyAnim());
        }

        m_CurRole.transform.localPosition = contestData.m_PlayerTeamResultPos[1];
        m_CurRole.transform.localEulerAngles = new Vector3 (0, -20f, 0);
        m_CurRole.gameObject.SetActive(true);
        m_CurRole.Animation.SetAutoSwithEnable(true);
        m_CurRole.Animation.Stop();
        m_CurRole.Animation.Play(GetRandomStandbyAnim());

        
        if (contestData.battlerCrewIndex != -1)
        {
            for (int i = 0; i < 2; i++)
            {
                m_OpponentEnitities[i].transform.localPosition = contestData.m_BattlerTeamResultPos[i];
                m_OpponentEnitities[i].transform.localEulerAngles = new Vector3(0, 20, 0);
                m_OpponentEnitities[i].gameObject.SetActive(true);
                m_OpponentEnitities[i].Animation.SetAutoSwithEnable(true);
                m_OpponentEnitities[i].Animation.Play(GetRandomStandbyAnim());
            }
        }
        battlerRole.transform.localPosition = contestData.m_BattlerTeamResultPos[2];
        battlerRole.transform.localEulerAngles = new Vector3(0, 20, 0);
        battlerRole.gameObject.SetActive(true);
        battlerRole.Animation.SetAutoSwithEnable(true);
        gameGlobalData.DressClothStateSignal.Dispatch();
        battlerRole.Animation.Play(GetRandomStandbyAnim());
    }

    #region ComplexCalculation
    void CreateBattleSkillList()
    {
        // Draws eight battler moves at random, with repeats possible, from the battler's dance
        // type. Eight covers two rounds of four, and PlayDance reads the same index range from
        // this list as from the player's selection.
        battlerSkillList = new List<GameSkillsData>();
        //创建对战方出招列表,长度为8条
        for (int i = 0; i < 8; i++)
        {
            battlerSkillList.Add(gameGlobalData.GetSkillItemList(battlerDanceType)[UnityEngine.Random.Range(0, gameGlobalData.GetSkillItemList(battlerDanceType).Count)]);
        }
        contestData.battlerSkillList = battlerSkillList;
    }
    #endregion

    void OnDanceSkillItemBtnClick(GameDanceSkillListItemButton button, GameDanceSelectSkillItemButton selectButton) {
        // Stops the selection panel's own move playback before previewing the clicked move on the
        // roles.
        Canvas_SelectDance.StopCurSelectSkill();
        ShowCurSkill(button.DanceSkillData);
    }

    public void ShowCurSkill(GameSkillsData skillData) {
        // Only one preview runs at a time; the old coroutine is stopped before the new one starts.
        if (m_ShowSkillDanceCoroutine != null)
        {
            StopCoroutine(m_ShowSkillDanceCoroutine);
        }
        m_ShowSkillDanceCoroutine = StartCoroutine(ShowSkillDanceAni(skillData));
    }

    private IEnumerator ShowSkillDanceAni(GameSkillsData skillData) {
        // Resets the player and teammates to standby and waits frames around a cloth refresh. It
        // then turns off auto switching so the move plays uninterrupted for m_AniTime seconds, and
        // finally returns everyone to standby with auto switching back on.
        m_CurRole.Animation.Play(contestData.ContestStandBy_NoLoop);
        m_TeamRoleEnitities[0].Animation.Play(contestData.ContestStandBy_NoLoop);
        m_TeamRoleEnitities[1].Animation.Play(contestData.ContestStandBy_NoLoop);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        gameGlobalData.DressClothStateSignal.Dispatch();

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        m_CurRole.Animation.SetAutoSwithEnable(false);
        m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(false);
        m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(false);
        ChangeAndPlayAnim(m_CurRole.Animation.animator, skillData.m_AnimName, contestData.danceType, true);
        ChangeAndPlayAnim(m_TeamRoleEnitities[0].Animation.animator, skillData.m_AnimName, contestData.danceType, true);
        ChangeAndPlayAnim(m_TeamRoleEnitities[1].Animation.animator, skillData.m_AnimName, contestData.danceType, true);
        yield return new WaitForSeconds(skillData.m_AniTime);

        m_CurRole.Animation.Play(contestData.ContestStandBy_NoLoop);
        m_CurRole.Animation.SetAutoSwithEnable(true);
        m_TeamRoleEnitities[0].Animation.Play(contestData.ContestStandBy_NoLoop);
        m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(true);
        m_TeamRoleEnitities[1].Animation.Play(contestData.ContestStandBy_NoLoop);
        m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(true);
        gameGlobalData.DressClothStateSignal.Dispatch();
    }

    void ChangeAndPlayAnim(Animator animator, string ClipName, DanceType pDanceType, bool isPlayer) {
        // Swaps one move into an animator. A new AnimatorOverrideController, based on the player
        // or battler controller, gets the clip player@<type>_<clip> in its play slot, and the
        // animator restarts on it at time 0. For Jazz and clip X the path is player@jazz_X. Latin
        // and any unlisted type use the latin prefix.
        AnimatorOverrideController overrideController = new AnimatorOverrideController();
        if (isPlayer) {
            overrideController.runtimeAnimatorController = playerRunTimeAni;
        }
        else {
            overrideController.runtimeAnimatorController = runTimeAni;
        }
        string animPath = string.Empty;
        if (pDanceType == DanceType.Ballet)
        {
            animPath = string.Format("player@ballet_{0}", ClipName);
        }
        else if (pDanceType == DanceType.Hiphop)
        {
            animPath = string.Format("player@hiphop_{0}", ClipName);
        }
        else if (pDanceType == DanceType.Jazz)
        {
            animPath = string.Format("player@jazz_{0}", ClipName);
        }
        else if (pDanceType == DanceType.Challenge)
        {
            animPath = string.Format("player@challenge_{0}", ClipName);
        }
        else
        {
            animPath = string.Format("player@latin_{0}", ClipName);
        }
        AnimationClip clip = Resources.Load<AnimationClip>(animPath);
        overrideController["play"] = clip;
        // Assigning null first and toggling the object's active state reset the animator before
        // the override controller plays.
        animator.runtimeAnimatorController = null;
        animator.runtimeAnimatorController = overrideController;
        animator.gameObject.SetActive(false);
        animator.gameObject.SetActive(true);
        animator.Play("play", 0, 0f);
        // Frees assets no longer referenced, such as clips from earlier overrides.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 播放动画协程
    /// </summary>
    IEnumerator PlayDance () {
        // Opening: pauses whichever design music is active (a picked song through musicManager,
        // otherwise the stage track), starts the cheer loop on this object and puts every role on
        // its start mark.
        mainCamera.transform.localPosition = contestData.m_DesignDanceStepCamPos;
        contestData.playEmojiCreateType = EmojiCreateType.PlayerEmojiInPanel;
        contestData.battlerEmojiCreateType = EmojiCreateType.BattlerEmojiInPanel;

        Canvas_DesiginStagePanel.gameObject.SetActive(false);
        Canvas_SelectDance.gameObject.SetActive(false);

        if (contestData.havePickedSong)
        {
            musicManager.MusicPause();
        }
        else
        {
            TallenorAudio.PauseOnTarget(designStageControl.m_Scene_music, true);
        }
        danceStatus = DanceStatus.NoPlay;
        TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);
        AudioSource playerAudio = designStageControl.m_Scene_music.GetComponent<AudioSource>();
        AudioSource battlerAudio = battlerMusicObject.GetComponent<AudioSource>();
        // Length in seconds of every music fade-in and fade-out in the turns below.
        float changeMusicTime = 2f;
        InitDanceStep();
        gameGlobalData.DressClothStateSignal.Dispatch();
        InitPlayerName(m_CurRole, "You");
        InitBattlerName(battlerRole, contestData.battlerName);
        canPlay = true;
        m_CurRole.Animation.Play(contestData.ContestStandBy);
        for (int i = 0; i < 2; i++)
        {
            m_TeamRoleEnitities[i].Animation.Play(contestData.ContestStandBy);
        }
        m_DanceVSControl.gameObject.SetActive(true);
        TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn, false);
        // VS intro. The battler's avatar is captured and the player's card shows, followed by a
        // random 3 to 5 s pause. Then the battler's card shows while the opposing team appears 0.2
        // s apart.
        yield return StartCoroutine(m_DanceVSControl.TakeCharacterAvatarImage(battlerRole, false));
        yield return StartCoroutine(m_DanceVSControl.ShowVSFirstStep("You", recordStateModel.CharacterLastIndex));
        yield return new WaitForSeconds(Random.Range(3f, 5f));

        m_DanceVSControl.ShowVSSecondStep(contestData.battlerName, contestData.battlerRankIndex);

        for (int i = 0; i < m_OpponentEnitities.Length; i++)
        {
            if (contestData.battlerCrewIndex != -1)
            {
                m_OpponentEnitities[i].gameObject.SetActive(true);
                m_OpponentEnitities[i].Animation.Play(contestData.ContestStandBy);
                TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn, false);
                yield return new WaitForSeconds(0.2f);
            }
        }
        battlerRole.gameObject.SetActive(true);
        battlerRole.Animation.Play(contestData.ContestStandBy);
        gameGlobalData.DressClothStateSignal.Dispatch();

        TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn, false);
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(1.5f);
        m_DanceVSControl.gameObject.SetActive(false);
        ShowPlayerName(true);
        ShowBattlerName(true);
        yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_SelectAnotherPlayer));
        m_EmojiShowButton.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        //玩家挑衅过场
        ShowBattlerName(false);
        // Provocation cut. The battler side is hidden while the player's side provokes under the
        // contest_enter01 camera, then the sides swap for contest_enter02. Each wait polls the
        // camera animation until it stops.
        for (int i = 0; i < m_OpponentEnitities.Length; i++) {
            m_OpponentEnitities[i].gameObject.SetActive(false);
        }

        battlerRole.gameObject.SetActive(false);
        m_CurRole.Animation.Play(GetRandomProvocationAnim());
        for (int i = 0; i < m_TeamRoleEnitities.Length; i++)
        {
            if (contestData.playerCrewIndex != -1)
            {
                m_TeamRoleEnitities[i].Animation.Play(GetRandomProvocationAnim());
            }
        }
        GameCameraAniControl anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@contest_enter01", CameraAnimRoot);
        TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering, false);
        while (anim.IsPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        ShowBattlerName(true);
        ShowPlayerName(false);
        //Opponent
        if (contestData.battlerCrewIndex != -1)
        {
            for (int i = 0; i < 2; i++)
            {
                m_OpponentEnitities[i].gameObject.SetActive(true);
                m_OpponentEnitities[i].Animation.Play(GetRandomProvocationAnim());
            }
        }
        battlerRole.gameObject.SetActive(true);

        gameGlobalData.DressClothStateSignal.Dispatch();
        showEmojiSignal.Dispatch(EmojiOpportunity.OpponentProvoke);
        battlerRole.Animation.Play(GetRandomProvocationAnim());

        for (int i = 0; i < m_TeamRoleEnitities.Length; i++)
        {
            m_TeamRoleEnitities[i].gameObject.SetActive(false);
        }
        m_CurRole.gameObject.SetActive(false);
        anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@contest_enter02", CameraAnimRoot);
        TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering, false);
        while (anim.IsPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        ShowBattlerName(false);

        anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_scene01", CameraAnimRoot);
        TallenorAudio.PlaySound(TallenorAudioID.Dance_Alright, false);
        while (anim.IsPlaying) {
            yield return new WaitForEndOfFrame();
        }

        GameFollowName temp = m_EmojiPanelControl.TeammatesEmojiTrans[0].GetComponent<GameFollowName>();
        temp.m_OffsetPos = new Vector3(0, 0.64f, 0);
        temp = m_EmojiPanelControl.OpponentEmojiTrans[0].GetComponent<GameFollowName>();
        temp.m_OffsetPos = new Vector3(0, 0.64f, 0);

        if (contestData.battlerCrewIndex != -1)
        {
            for (int i = 0; i < 2; i++)
            {
                m_OpponentEnitities[i].Animation.Play(contestData.ContestStandBy);
            }
        }
        battlerRole.Animation.Play(contestData.ContestStandBy);
        mainCamera.fieldOfView = 35;

        //只需要播放4步舞
        int frequencySkillCount = 4;
        // A turn normally plays four moves. In Challenge with 1 to 3 selected moves, a turn plays
        // all of them instead. An empty selection keeps 4, so the division below gives 0 rounds
        // and the battle goes straight to its end.
        if (curDanceType == DanceType.Challenge && gameGlobalData.SelectSkills.Count < frequencySkillCount && gameGlobalData.SelectSkills.Count != 0) {
            frequencySkillCount = gameGlobalData.SelectSkills.Count;
        }
        //总步骤数除以每回合数 向下取整来控制总回合数，两回合进行换位
        int frequency = gameGlobalData.SelectSkills.Count/frequencySkillCount;
        playDanceUIControl.InitPlayDanceUI (contestData.danceType);
        // The round count is SelectSkills.Count divided by moves per turn, rounded down. With four
        // per turn, 8 moves give 2 rounds and 6 give 1 with two moves unused; 3 Challenge moves
        // give 1 round.
        for(int i = 0; i < frequency; i++)
        {
            if (i == 0)
            {
                // Round 1 and round 2 draw separate battler effect lists.
                gameGlobalData.CurBattlerEffectData = gameGlobalData.GetRandomEffectList(battlerDanceType);
            }
            else
            {
                gameGlobalData.CurBattlerRound2EffectData = gameGlobalData.GetRandomEffectList(battlerDanceType);
            }
            contestData.round = i + 1;
            for(int k = 0; k < 2; k++)
            {
                // Each round starts with the battler side hidden on its wait marks facing 65° and
                // the player side on the dance marks facing forward, with auto switching off for
                // the dancers.
                if (contestData.battlerCrewIndex != -1)
                {
                    m_OpponentEnitities[k].transform.localPosition = contestData.m_BattlerTeamWaitPos[k];
                    m_OpponentEnitities[k].transform.localEulerAngles = new Vector3(0, 65, 0);
                    m_OpponentEnitities[k].Animation.SetAutoSwithEnable(true);
                    m_OpponentEnitities[k].gameObject.SetActive(false);
                }
            }
            battlerRole.transform.localPosition = contestData.m_BattlerTeamWaitPos[2];
            battlerRole.transform.localEulerAngles = new Vector3(0, 65, 0);
            battlerRole.Animation.SetAutoSwithEnable(true);
            battlerRole.gameObject.SetActive(false);

            if (contestData.playerCrewIndex != -1){
                m_TeamRoleEnitities[0].transform.localPosition = contestData.m_PlayDancePos[0];
                m_TeamRoleEnitities[0].transform.localEulerAngles = Vector3.zero;
                m_TeamRoleEnitities[0].gameObject.SetActive(true);
                m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(false);
                m_TeamRoleEnitities[1].transform.localPosition = contestData.m_PlayDancePos[1];
                m_TeamRoleEnitities[1].transform.localEulerAngles = Vector3.zero;
                m_TeamRoleEnitities[1].gameObject.SetActive(true);
                m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(false);
            }
            m_CurRole.transform.localPosition = contestData.m_PlayDancePos[2];
            m_CurRole.transform.localEulerAngles = Vector3.zero;
            m_CurRole.gameObject.SetActive(true);
            m_CurRole.Animation.Play(contestData.ContestStandBy);
            m_CurRole.Animation.SetAutoSwithEnable(false);
            anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_ready", CameraAnimRoot);
            gameGlobalData.DressClothStateSignal.Dispatch();
            // Only the second round shows the round banner, popping it to full size and back over
            // about 2.5 s.
            if (i == 1)
            {
                m_RoundObj.transform.localScale = Vector3.zero;
                m_RoundObj.SetActive(true);
                TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn, false);
                LeanTween.scale(m_RoundObj, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
                yield return new WaitForSeconds(2);
                LeanTween.scale(m_RoundObj, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                yield return new WaitForSeconds(0.2f);
                m_RoundObj.SetActive(false);
            }
            if (recordStateModel.ShowCompleteTimes == 1 && i == 0)
            {
                m_EmojiPanelControl.m_Tip.SetActive(true);
            }
            // The turn caption slides in from x −1000 to the centre; the battler's caption later
            // slides in from +1000.
            playDanceUIControl.m_TurnText.text = GameLocalization.Get("txt_battle_yourturn");
            playDanceUIControl.m_TurnText.transform.localPosition = new Vector3(-1000, 0, 0);
            m_TurnObj.SetActive(true);
            TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn, false);
            LeanTween.moveLocalX(playDanceUIControl.m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
            yield return new WaitForSeconds(1);
            m_TurnObj.SetActive(false);
            while (anim.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            // Player music starts after the ready camera finishes. A picked song resumes through
            // musicManager; otherwise the stage track fades from 0 to 1 over changeMusicTime.
            if (contestData.havePickedSong)
            {
                musicManager.MusicPlay();
            }
            else
            {
                TallenorAudio.PlayTargetSound(designStageControl.m_Scene_music, true);
                playerAudio.volume = 0f;
                LeanTween.value(playerAudio.gameObject, (float percent) => {
                    playerAudio.volume = percent;
                },0f, 1f, changeMusicTime).setOnComplete(()=> {
                    playerAudio.volume = 1f;
                });
            }
            TallenorAudio.StopOnTarget(gameObject);
            danceStatus = DanceStatus.PlayerPlay;
            // A screenshot is taken at a random 2 to 10 s into each player turn; a later round
            // overwrites the earlier capture.
            StartCoroutine(ScreenShoot());

            playDanceUIControl.ShowProgress();
            // The camera controller matches the player's dance type, and camFollow makes the main
            // camera track the animated camera for this turn.
            camAnimatorForDanceMoves.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(GetCameraAnimName(curDanceType));
            camFollow.StartFollow();
            m_TimeCoroutine = StartCoroutine(playDanceUIControl.StartTimeRecord (false));
            // Plays moves i·n to (i+1)·n − 1, with n moves per turn. With n = 4, round 1 plays 0
            // to 3 and round 2 plays 4 to 7. Each move's coroutine is awaited before the next
            // starts.
            for (int j = i * frequencySkillCount; j < (i+1) * frequencySkillCount; j++)
            {
                if (m_ShowDanceCoroutine != null)
                {
                    StopCoroutine(m_ShowDanceCoroutine);
                }
                m_ShowDanceCoroutine = StartCoroutine(ShowSelectAnim(gameGlobalData.SelectSkills[j], RoleType.Player, j));
                yield return m_ShowDanceCoroutine;
            }
            firstUseCamAni = true;
            //成员角色控制全局摄像机更改的阶段不跟随
            camFollow.StopFollow();
            // The turn timer started above is stopped at the end of the turn, along with the
            // camera follow.
            if (m_TimeCoroutine != null)
            {
                StopCoroutine(m_TimeCoroutine);
            }

            // Music stops. A picked song pauses at once. The stage track fades out instead, and
            // when the fade completes it is paused and danceStatus returns to NoPlay.
            if (contestData.havePickedSong)
            {
                musicManager.MusicPause();
            }
            else
            {
                LeanTween.value(playerAudio.gameObject, (float percent) => {
                    playerAudio.volume = percent;
                }, 1f, 0f, changeMusicTime).setOnComplete(()=> {
                    playerAudio.volume = 0f;
                    TallenorAudio.PauseOnTarget(designStageControl.m_Scene_music, true);
                    danceStatus = DanceStatus.NoPlay;
                });
            }
            TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);
            playDanceUIControl.HideProgress();
            TallenorAudio.PlaySound(TallenorAudioID.Dance_Battle_Applause, false);
            //玩家动作完成转换为观众视角
            mainCamera.transform.localPosition = new Vector3(-0.01f, 1.08f, 4.45f);
            // The camera snaps to an audience view, then eases to m_ContestEndCamPos and its
            // rotation over 0.3 s.
            mainCamera.transform.localEulerAngles = new Vector3(10, 180, 0);
            LeanTween.moveLocal(mainCamera.gameObject, contestData.m_ContestEndCamPos, 0.3f);
            LeanTween.rotateLocal(mainCamera.gameObject, contestData.m_ContestEndCamEular, 0.3f);
            // Challenge plays its two hype clips in turn. Other types play win clips:
            // ContestWin[0] and [1] for the teammates and [2] for the player. Each yield on
            // StartPlay waits for the player's clip.
            if (curDanceType == DanceType.Challenge)
            {
                if (contestData.playerCrewIndex != -1)
                {
                    for(int m = 0; m < m_TeamRoleEnitities.Length; m++)
                    {
                        m_TeamRoleEnitities[m].Animation.Play(contestData.ContestChallengeDadorHype[0]);
                        m_TeamRoleEnitities[m].Animation.SetAutoSwithEnable(true);        
                    }
                    
                }
                m_CurRole.Animation.SetAutoSwithEnable(true);
                yield return m_CurRole.Animation.StartPlay(contestData.ContestChallengeDadorHype[0]);
                if (contestData.playerCrewIndex != -1)
                {
                    for (int m = 0; m < m_TeamRoleEnitities.Length; m++)
                    {
                        m_TeamRoleEnitities[m].Animation.Play(contestData.ContestChallengeDadorHype[1]);
                        m_TeamRoleEnitities[m].Animation.SetAutoSwithEnable(true);
                    }

                }
                m_CurRole.Animation.SetAutoSwithEnable(true);
                yield return m_CurRole.Animation.StartPlay(contestData.ContestChallengeDadorHype[1]);
            }
            else
            {
                if (contestData.playerCrewIndex != -1)
                {
                    for (int m = 0; m < m_TeamRoleEnitities.Length; m++)
                    {
                        m_TeamRoleEnitities[m].Animation.Play(contestData.ContestWin[m]);
                        m_TeamRoleEnitities[m].Animation.SetAutoSwithEnable(true);
                    }
                }
                m_CurRole.Animation.SetAutoSwithEnable(true);
                yield return m_CurRole.Animation.StartPlay(contestData.ContestWin[2]);
            }
            yield return new WaitForEndOfFrame();
            // Effects spawned during the turn under m_EffectRoot are destroyed before the other
            // side comes on.
            var effects = m_EffectRoot.GetComponentsInChildren<ContestEffect>();
            foreach (var item in effects)
            {
                Destroy(item.gameObject);
            }

            //对手登场表情
            if (contestData.battlerCrewIndex != -1)
            {
                for (int m = 0; m < 2; m++)
                {
                    m_OpponentEnitities[m].gameObject.SetActive(true);
                    m_OpponentEnitities[m].Animation.Play(GetRandomProvocationAnim());
                    m_OpponentEnitities[m].Animation.SetAutoSwithEnable(false);
                }
            }
            // The battler side comes on provoking under the entrance_right camera, which also
            // fires the AfterDance emoji chance, and then the dance_scene02 camera plays.
            battlerRole.gameObject.SetActive(true);

            battlerRole.Animation.Play(GetRandomProvocationAnim());
            battlerRole.Animation.SetAutoSwithEnable(false);
            anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_right", CameraAnimRoot);
            showEmojiSignal.Dispatch(EmojiOpportunity.AfterDance);
            while (anim.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_scene02", CameraAnimRoot);
            TallenorAudio.PlaySound(TallenorAudioID.Dance_Alright, false);
            while (anim.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            // The sides swap places. The battler team takes the dance marks facing forward, and
            // the player team moves to its wait marks, hidden, facing −65°.
            if (contestData.battlerCrewIndex != -1)
            {
                for (int m = 0; m < 2; m++)
                {
                    m_OpponentEnitities[m].transform.localPosition = contestData.m_PlayDancePos[m];
                    m_OpponentEnitities[m].transform.localEulerAngles = new Vector3(0, 0, 0);
                    m_OpponentEnitities[m].Animation.Play(contestData.ContestStandBy);
                }
            }
            battlerRole.transform.localPosition = contestData.m_PlayDancePos[2];
            battlerRole.transform.localEulerAngles = Vector3.zero;
            battlerRole.Animation.Play(contestData.ContestStandBy);

            m_CurRole.transform.localPosition = contestData.m_PlayerTeamWaitPos[2];
            m_CurRole.transform.localEulerAngles = new Vector3(0, -65f, 0);
            m_CurRole.Animation.SetAutoSwithEnable(true);
            m_CurRole.gameObject.SetActive(false);
            if (contestData.playerCrewIndex != -1){
                for (int m = 0; m < m_TeamRoleEnitities.Length; m++)
                {
                    m_TeamRoleEnitities[m].transform.localPosition = contestData.m_PlayerTeamWaitPos[m];
                    m_TeamRoleEnitities[m].transform.localEulerAngles = new Vector3(0, -65f, 0);
                    m_TeamRoleEnitities[m].Animation.SetAutoSwithEnable(true);
                    m_TeamRoleEnitities[m].gameObject.SetActive(false);
                }
                
            }
            gameGlobalData.DressClothStateSignal.Dispatch();
            anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_ready", CameraAnimRoot);
            // The XXX token in the localized caption is replaced by the battler's name.
            playDanceUIControl.m_TurnText.text = GameLocalization.Get("txt_battle_battlerturn").Replace("XXX", contestData.battlerName);
            playDanceUIControl.m_TurnText.transform.localPosition = new Vector3(1000, 0, 0);
            m_TurnObj.SetActive(true);
            TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn, false);
            LeanTween.moveLocalX(playDanceUIControl.m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
            yield return new WaitForSeconds(1);
            m_TurnObj.SetActive(false);
            while (anim.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            // The battler turn mirrors the player's. The cheer loop stops and the battler track
            // fades in. danceStatus becomes BattlerPlay so pause and resume target the battler
            // music, and the same move index range is read from battlerSkillList.
            TallenorAudio.StopOnTarget(gameObject);
            TallenorAudio.PlayTargetSound(battlerMusicObject, true);
            battlerAudio.volume = 0f;
            LeanTween.value(battlerMusicObject, (float percent) => {
                battlerAudio.volume = percent;
            }, 0, 1, changeMusicTime).setOnComplete(()=> {
                battlerAudio.volume = 1f;
            });
            danceStatus = DanceStatus.BattlerPlay;

            camAnimatorForDanceMoves.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(GetCameraAnimName(battlerDanceType));
            camFollow.StartFollow();
            m_TimeCoroutine = StartCoroutine(playDanceUIControl.StartTimeRecord(true));
            for (int j = i * frequencySkillCount; j < (i+1) * frequencySkillCount; j++)
            {
                if (m_ShowDanceCoroutine != null)
                {
                    StopCoroutine(m_ShowDanceCoroutine);
                }
                m_ShowDanceCoroutine = StartCoroutine(ShowSelectAnim(battlerSkillList[j], RoleType.Oppenont, j));
                yield return m_ShowDanceCoroutine;
            }
            firstUseCamAni = true;

            //成员角色控制全局摄像机更改的阶段不跟随
            camFollow.StopFollow();
            if (m_TimeCoroutine != null)
            {
                StopCoroutine(m_TimeCoroutine);
            }
            // Battler music fades out over changeMusicTime; when the fade completes it is paused
            // and danceStatus returns to NoPlay.
            LeanTween.value(battlerMusicObject, (float percent) => {
                battlerAudio.volume = percent;
            }, 1, 0, changeMusicTime).setOnComplete(() => {
                battlerAudio.volume = 0f;
                TallenorAudio.PauseOnTarget(battlerMusicObject, true);
                danceStatus = DanceStatus.NoPlay;
            });
            TallenorAudio.PlaySound(TallenorAudioID.Dance_Battle_Applause, false);
            //对方动作完成转换为观众动作
            if (contestData.battlerCrewIndex != -1)
            {
                for (int m = 0; m < 2; m++)
                {
                    m_OpponentEnitities[m].Animation.Play(contestData.ContestWin[m]);
                    m_OpponentEnitities[m].Animation.SetAutoSwithEnable(true);
                }
            }
            battlerRole.Animation.SetAutoSwithEnable(true);
            yield return battlerRole.Animation.StartPlay(contestData.ContestWin[2]);
            effects = m_EffectRoot.GetComponentsInChildren<ContestEffect>();
            foreach (var item in effects)
            {
                Destroy(item.gameObject);
            }
            TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);
            // Between rounds only: the player side returns provoking under the entrance_left
            // camera. With two rounds, the dance_scene01 camera then plays and they settle into
            // standby for round 2.
            if (i == 0)
            {
                gameGlobalData.DressClothStateSignal.Dispatch();
                m_CurRole.gameObject.SetActive(true);
                m_CurRole.Animation.Play(GetRandomProvocationAnim());
                if (contestData.playerCrewIndex != -1){
                    for (int m = 0; m < m_TeamRoleEnitities.Length; m++)
                    {
                        m_TeamRoleEnitities[m].gameObject.SetActive(true);
                        m_TeamRoleEnitities[m].Animation.Play(GetRandomProvocationAnim());
                    }
                }
                
                anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_left", CameraAnimRoot);
                while (anim.IsPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (frequency == 2)
                {
                    //切换回挑衅POSE
                    anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_scene01", CameraAnimRoot);
                    TallenorAudio.PlaySound(TallenorAudioID.Dance_Alright, false);
                    while (anim.IsPlaying)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    m_CurRole.Animation.Play(contestData.ContestStandBy);
                    if (contestData.playerCrewIndex != -1){
                        for (int m = 0; m < m_TeamRoleEnitities.Length; m++)
                        {
                            m_TeamRoleEnitities[m].Animation.Play(contestData.ContestStandBy);
                        }
                    }
                }
            }
        }
        #region 舞步完成的结算舞台
        // After the last round: status becomes AfterPlay, then a 2 s pause. The battle analytics
        // duration is closed and SaveVideo is dispatched.
        danceStatus = DanceStatus.AfterPlay;
        yield return new WaitForSeconds(2);
        if (!curSendKey.IsNullOrEmpty())
        {
            GameFlurry.EndEventDuration(curSendKey);
            curSendKey = string.Empty;
        }
        stepSignal.Dispatch(ContestStep.SaveVideo);
        #endregion
    }

    /// <summary>
    /// 结算：摆放结算站位并转换为查看当前视频步骤
    /// </summary>
    /// <returns>The video.</returns>
    private IEnumerator AfterSaveVideo ()
    {
        // Shows the DJ and starts his pose loop, then waits for the scene camera. It sets the
        // result camera and the same result layout as SetFinalStepRolePos, and moves on to
        // ViewVideo.
        boy.gameObject.SetActive(true);
        microphone.SetActive(true);
        StartCoroutine(PlayDjPose());
        var anim =  GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_scene01", CameraAnimRoot);
        while (anim.IsPlaying) {
            yield return new WaitForEndOfFrame();
        }
        mainCamera.transform.localPosition = contestData.m_ResultStepCamPos;
        mainCamera.transform.localEulerAngles = contestData.m_ResultStepCamEular;
        
        if (contestData.playerCrewIndex != -1)
        {
            m_TeamRoleEnitities[0].transform.localPosition = contestData.m_PlayerTeamResultPos[0];
            m_TeamRoleEnitities[0].transform.localEulerAngles = new Vector3(0f, -20f, 0f);
            m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(true);
            m_TeamRoleEnitities[0].Animation.Stop();
            m_TeamRoleEnitities[0].gameObject.SetActive(true);
            m_TeamRoleEnitities[0].Animation.Play(GetRandomStandbyAnim());

            m_TeamRoleEnitities[1].transform.localPosition = contestData.m_PlayerTeamResultPos[2];
            m_TeamRoleEnitities[1].transform.localEulerAngles = new Vector3(0f, -20f, 0f);
            m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(true);
            m_TeamRoleEnitities[1].Animation.Stop();
            m_TeamRoleEnitities[1].gameObject.SetActive(true);
            m_TeamRoleEnitities[1].Animation.Play(GetRandomStandbyAnim());
        }
        m_CurRole.transform.localPosition = contestData.m_PlayerTeamResultPos[1];
        m_CurRole.transform.localEulerAngles = new Vector3 (0, -20f, 0);
        m_CurRole.Animation.SetAutoSwithEnable(true);
        m_CurRole.Animation.Stop();
        m_CurRole.gameObject.SetActive(true);
        m_CurRole.Animation.Play(GetRandomStandbyAnim());

        if (contestData.battlerCrewIndex != -1)
        {
            for (int i = 0; i < 2; i++)
            {
                m_OpponentEnitities[i].transform.localPosition = contestData.m_BattlerTeamResultPos[i];
                m_OpponentEnitities[i].transform.localEulerAngles = new Vector3(0, 20, 0);
                m_OpponentEnitities[i].Animation.SetAutoSwithEnable(true);
                m_OpponentEnitities[i].Animation.Play(GetRandomStandbyAnim());
            }
        }
        battlerRole.transform.localPosition = contestData.m_BattlerTeamResultPos[2];
        battlerRole.transform.localEulerAngles = new Vector3(0, 20, 0);
        battlerRole.Animation.SetAutoSwithEnable(true);
        gameGlobalData.DressClothStateSignal.Dispatch();
        battlerRole.Animation.Play(GetRandomStandbyAnim());
        stepSignal.Dispatch(ContestStep.ViewVideo);
    }

    private IEnumerator FinalScoreStepFlow()
    {
        // Result sequence. The camera eases to the score pose and the rank view shows the score.
        // Win or lose animations and effects play on the proper side for 4 s. The rank popup is
        // shown and awaited, task rewards run, and the scene returns to the map.
        m_CharacterCam.depth = 3;
        gameGlobalData.showSceneComplete = true;
        LeanTween.moveLocal(mainCamera.gameObject, contestData.m_ShowScoreCamPos, 0.3f);
        LeanTween.rotateLocal(mainCamera.gameObject, contestData.m_ShowScoreCamEular, 0.3f);

        yield return new WaitForSeconds(0.3f);
        m_EmojiPanelControl.TeammatesEmojiTrans[0].localScale = Vector3.one * 1.2f;
        m_EmojiPanelControl.OpponentEmojiTrans[0].localScale = Vector3.one * 1.2f;
        m_ContestRankView.gameObject.SetActive(true);
        yield return StartCoroutine(m_ContestRankView.ShowScore());
        TallenorAudio.PlaySound(TallenorAudioID.Dance_BigCheer, false);
        GameFollowName temp = m_EmojiPanelControl.TeammatesEmojiTrans[0].GetComponent<GameFollowName>();
        temp.m_OffsetPos = new Vector3(0, 0.8f, 0);
        // On a win, fans rise by one and win achievements are set. Latin plays a single win clip,
        // and Challenge plays ContestChallengeWin with teammates staggered by 0.1 to 0.4 s. Other
        // types queue the win clip twice. The opposing side plays its lose clip twice.
        if (gameGlobalData.playerWin)
        {
            LeanTween.moveLocal(mainCamera.gameObject, contestData.m_ContestWinCamPos, 0.2f);
            LeanTween.rotateLocal(mainCamera.gameObject, contestData.m_ContestWinCamEular, 0.2f);
            yield return new WaitForSeconds(0.2f);
			GameCenterData.Instance.SetWinBattleAchievements();
            recordStateModel.CharacterFans++;
            showEmojiSignal.Dispatch(EmojiOpportunity.FinalLose);
            m_PlayerWin.gameObject.SetActive(true);
            m_PlayerWin.transform.localScale = Vector3.one * 4;
            LeanTween.scale(m_PlayerWin.gameObject, Vector3.one, 0.6f).setEase(LeanTweenType.easeOutBack);
            m_PlayerWin.InitFollowParent(m_CurRole);
            if (contestData.playerCrewIndex != -1) {
                for (int i = 0; i < m_TeamRoleEnitities.Length; i++)
                {
                    if (contestData.danceType == DanceType.Latin)
                    {
                        m_TeamRoleEnitities[i].Animation.Play(contestData.ContestWin[i]);
                    }
                    else
                    {
                        if (contestData.danceType == DanceType.Challenge)
                        {
                            m_TeamRoleEnitities[i].Animation.Play(contestData.ContestChallengeWin);
                            yield return new WaitForSeconds(Random.Range(0.1f, 0.4f));
                        }
                        else
                        {
                            m_TeamRoleEnitities[i].Animation.PlayList(new List<CCAnimationData>() { contestData.ContestWin[i], contestData.ContestWin[i] });
                        }
                    }
                    m_TeamRoleEnitities[i].Animation.SetAutoSwithEnable(true);
                }
            }
            if (contestData.danceType == DanceType.Latin)
            {
                m_CurRole.Animation.Play(contestData.ContestWin[2]);
            }
            else
            {
                if (contestData.danceType == DanceType.Challenge)
                {
                    m_CurRole.Animation.Play(contestData.ContestChallengeWin);
                }
                else
                {
                    m_CurRole.Animation.PlayList(new List<CCAnimationData>() { contestData.ContestWin[2], contestData.ContestWin[2] });
                }
            }
            m_CurRole.Animation.SetAutoSwithEnable(true);
            m_ResultFlowerEffect.transform.position = m_CurRole.transform.position;
            m_ResultFlowerEffect.SetActive(true);
            if (contestData.battlerCrewIndex != -1)
            {
                for (int i = 0; i < 2; i++)
                {
                    m_OpponentEnitities[i].Animation.PlayList(new List<CCAnimationData>() { contestData.ContestLose[i], contestData.ContestLose[i] });
                    m_OpponentEnitities[i].Animation.SetAutoSwithEnable(true);
                }
            }
            battlerRole.Animation.PlayList(new List<CCAnimationData>() { contestData.ContestLose[2], contestData.ContestLose[2] });
            battlerRole.Animation.SetAutoSwithEnable(true);
            GameObject footEffect = TallenorLoad.Instantiate("DanceRoleFootEffect");
            footEffect.transform.position = m_CurRole.transform.position;
            footEffect.transform.position += new Vector3(0, -0.02f, 0);
        }
        else
        {
            // On a loss, the player team plays its lose clip twice and the battler team celebrates
            // with the same clip rules as a win. The flower and foot effects move to the battler
            // lead.
            showEmojiSignal.Dispatch(EmojiOpportunity.FinalWin);
            if (contestData.playerCrewIndex != -1)
            {
                for (int i = 0; i < m_TeamRoleEnitities.Length; i++)
                {
                    m_TeamRoleEnitities[i].Animation.PlayList(new List<CCAnimationData>() { contestData.ContestLose[i], contestData.ContestLose[i] });
                    m_TeamRoleEnitities[i].Animation.SetAutoSwithEnable(true);
                }
            }
            m_PlayerLose.transform.localScale = Vector3.one * 4;
            LeanTween.scale(m_PlayerLose.gameObject, Vector3.one, 0.6f).setEase(LeanTweenType.easeOutBack);
            m_PlayerLose.gameObject.SetActive(true);
            m_PlayerLose.InitFollowParent(m_CurRole);
            m_CurRole.Animation.PlayList(new List<CCAnimationData>() { contestData.ContestLose[2], contestData.ContestLose[2] });
            m_CurRole.Animation.SetAutoSwithEnable(true);
            if (contestData.battlerCrewIndex != -1)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (contestData.battlerType == DanceType.Latin)
                    {
                        m_OpponentEnitities[i].Animation.Play(contestData.ContestWin[i]);
                    }
                    else
                    {
                        if (contestData.danceType == DanceType.Challenge)
                        {
                            m_OpponentEnitities[i].Animation.Play(contestData.ContestChallengeWin);
                            yield return new WaitForSeconds(Random.Range(0.1f, 0.4f));
                        }
                        else
                        {
                            m_OpponentEnitities[i].Animation.PlayList(new List<CCAnimationData>() { contestData.ContestWin[i], contestData.ContestWin[i] });
                        }
                    }
                    m_OpponentEnitities[i].Animation.SetAutoSwithEnable(true);
                }
            }
            if (contestData.battlerType == DanceType.Latin)
            {
                battlerRole.Animation.Play(contestData.ContestWin[2]);
            }
            else
            {
                if (contestData.danceType == DanceType.Challenge)
                {
                    battlerRole.Animation.Play(contestData.ContestChallengeWin);
                }
                else
                {
                    battlerRole.Animation.PlayList(new List<CCAnimationData>() { contestData.ContestWin[2], contestData.ContestWin[2] });
                }
            }
            battlerRole.Animation.SetAutoSwithEnable(true);
            m_ResultFlowerEffect.transform.position = battlerRole.transform.position;
            GameObject footEffect = TallenorLoad.Instantiate("DanceRoleFootEffect");
            footEffect.transform.position = battlerRole.transform.position;
            footEffect.transform.position += new Vector3(0, -0.02f, 0);
            m_ResultFlowerEffect.SetActive(true);
        }
        // After 4 s the camera rises to y 4 above the score pose for the rank popup, then drops to
        // y 1.46 for the task panel.
        yield return new WaitForSeconds(4f);
        m_EmojiPanelControl.gameObject.SetActive(false);
        rankbutton.SetActive(true);
        LeanTween.rotateLocal(mainCamera.gameObject, contestData.m_ShowScoreCamEular, 0.5f);
        LeanTween.moveLocal(mainCamera.gameObject, new Vector3(contestData.m_ShowScoreCamPos.x, 4, contestData.m_ShowScoreCamPos.z), 0.5f);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ShowRankPopup());
        rankbutton.SetActive(false);
        LeanTween.moveLocalY(mainCamera.gameObject, 1.46f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(CheckTask());
        GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
        GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
        TallenorMainController.EnterScene(TallenorSceneID.Map);
    }


    #endregion

    private void OpenRankPopup()
    {
        // A second call while the popup is open does nothing, so only one rank popup exists at a
        // time.
        if (curRankCtrl != null)
        {
            return;
        }
        curRankCtrl = RankPopupControl.CreateRankPopup();
    }

    protected override IEnumerator CheckTaskCompleted()
    {
        // Shows rate-us at most once: only when it has never been shown and task 4 is complete,
        // and only if GlobalData.ShowRateusPopup returns true. It then waits until the popup's
        // close clears rateusShowed.
        if (recordStateModel.RateusShowedTimes == 0 && taskStateModel.IsTaskCompleted(4)){
            if (GlobalData.ShowRateusPopup()){
                rateusShowed = true;
                recordStateModel.RateusShowedTimes++;
                while(rateusShowed)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            yield break;
        }
    }

    private IEnumerator ShowRankPopup()
    {
        // Opens the rank popup and polls each frame until it is gone.
        OpenRankPopup();
        while(curRankCtrl != null)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    #region Task step
    /// <summary>
    /// Set by SceneCompleteFinished; CheckTask waits on it after dispatching
    /// finishedStarCompleteSignal.
    /// </summary>
    private bool m_SceneCompleteFinish = false;
    private IEnumerator CheckTask()
    {
        // Records the contest as the completed scene and plays the XP gain toward starPos behind
        // the XP mask. When a completed task exists, the task panel slides in from x −220. The
        // scene-complete handshake is awaited, then the panel slides back out.
        GlobalData.curCompleteScene = TallenorSceneID.Contest;
        if (m_XPMask != null) {
            m_XPMask.SetActive(true);
        }
        yield return StartCoroutine(ShowAddSemester(GetSceneCompleteXP(), Vector3.zero, starPos.position));
        if (m_XPMask != null) {
            m_XPMask.SetActive(false);
        }
        var pHaveCompleteData = GameTaskManager.Instance.CheckTaskStatus(false);
        RectTransform pRectTrans = taskUiParent.GetComponent<RectTransform>();
        bool isHaveTask = pHaveCompleteData != null;
        if (isHaveTask) {
            m_EmojiPanelControl.gameObject.SetActive(false);
            LeanTween.value(gameObject, -220, 0, 0.4f).setOnUpdate((float f) => {
                pRectTrans.anchoredPosition = new Vector2(f, 0);
            });
            yield return new WaitForSeconds(0.4f);
        }
        m_SceneCompleteFinish = false;
        finishedStarCompleteSignal.Dispatch();
        while(!m_SceneCompleteFinish){
            yield return new WaitForEndOfFrame();
        }
        if (isHaveTask) {
            LeanTween.value(gameObject, 0, -220, 0.4f).setOnUpdate((float f) => {
                pRectTrans.anchoredPosition = new Vector2(f, 0);
            });
            yield return new WaitForSeconds(0.4f);
        }
    }
    #endregion

    /// <summary>
    /// DJ随机循环播放动作
    /// </summary>
    private IEnumerator PlayDjPose()
    {
        // Endless loop that keeps the DJ and microphone in step. Each pass picks one of four poses
        // (Random.Range(0, 4) gives 0 to 3) and waits that pose's length. It runs until
        // StopAllCoroutines in PlayEnd or DanceDebugApply.
        while (true)
        {
            int random = Random.Range(0, 4);
            if (random == 0)
            {
                boy.Animation.Play(contestData.CA_Intro_BoyPose2);
                microphoneAnim.Stop();
                microphoneAnim.Play("intro_pose2");
                yield return new WaitForSeconds(3.067f);
            }
            else if (random == 1)
            {
                boy.Animation.Play(contestData.CA_Intro_BoyPose1);
                microphoneAnim.Stop();
                microphoneAnim.Play("intro_pose1");
                yield return new WaitForSeconds(2f);
            }
            else if (random == 2)
            {
                boy.Animation.Play(contestData.CA_Intro_BoyPose3);
                microphoneAnim.Stop();
                microphoneAnim.Play("intro_pose3");
                yield return new WaitForSeconds(1.9f);
            }
            else if (random == 3)
            {
                boy.Animation.Play(contestData.CA_Dance_DJStanby);
                microphoneAnim.Stop();
                microphoneAnim.Play("standby");
                yield return new WaitForSeconds(2.8667f);
            }
        }
    }

    /// <summary>
    /// 获得随机动态
    /// </summary>
    private CCAnimationData GetRandomProvocationAnim()
    {
        // Draws without replacement, so three calls in a row return each provocation once in
        // random order. With draws of 2, 1 and 3, the pool goes from [1,2,3] to [1,3], then [3],
        // then empty, and the next call refills it.
        if (provacationAnimIndexList == null || provacationAnimIndexList.Count == 0)
        {
            provacationAnimIndexList = new List<int>();
            provacationAnimIndexList.Add(1);
            provacationAnimIndexList.Add(2);
            provacationAnimIndexList.Add(3);
        }

        int indexTemp = UnityEngine.Random.Range(0, provacationAnimIndexList.Count);
        int tempValue = provacationAnimIndexList[indexTemp];
        provacationAnimIndexList.RemoveAt(indexTemp);
        switch (tempValue)
        {
            case 1:
                return contestData.ContestProvocation01;
            case 2:
                return contestData.ContestProvocation02;
            case 3:
                return contestData.ContestProvocation03;
            default:
                return contestData.ContestProvocation01;
        }
    }

    private CCAnimationData GetRandomStandbyAnim()
    {
        // index is fixed at 4, so every call returns ContestStandBy_NoLoop.
        int index = 4;
        switch (index)
        {
            case 1:
                return contestData.ContestStandBy01;
            case 2:
                return contestData.ContestStandBy02;
            case 3:
                return contestData.ContestStandBy03;
            case 4:
                return contestData.ContestStandBy_NoLoop;
            default:
                return contestData.ContestStandBy_NoLoop;
        }
    }

    /// <summary>
    /// 根据舞种获取摄像机动画控制器名字.
    /// </summary>
    /// <returns>The camera animation name.</returns>
    /// <param name="type">Type.</param>
    string GetCameraAnimName(DanceType type) {
        // Types outside the five listed return an empty name.
        string animName = string.Empty;
        switch (type)
        {
            case DanceType.Ballet:
                animName = "ShowAnimController_ballet_cam";
                break;
            case DanceType.Hiphop:
                animName = "ShowAnimController_hiphop_cam";
                break;
            case DanceType.Jazz:
                animName = "ShowAnimController_jazz_cam";
                break;
            case DanceType.Latin:
                animName = "ShowAnimController_latin_cam";
                break;
            case DanceType.Challenge:
                animName = "ShowAnimController_challenge_cam";
                break;
            default:
                break;
        }
        return animName;
    }

    /// <summary>
    /// 初始化舞蹈步骤，将角色及推友位置放置到最初状态
    /// </summary>
    private void InitDanceStep()
    {
        // Start marks for the intro. The player side stands on m_PlayerTeamStartPos facing −65°
        // and the battler side on m_BattlerTeamStartPos facing 65°; index 2 in each array is the
        // lead.
        if (contestData.playerCrewIndex != -1 )
        {
            for(int i = 0; i < m_TeamRoleEnitities.Length; i++)
            {
                m_TeamRoleEnitities[i].transform.localPosition = contestData.m_PlayerTeamStartPos[i];
                m_TeamRoleEnitities[i].transform.localEulerAngles = new Vector3(0, -65, 0);    
            }
            m_TeamRoleEnitities[0].Animation.Play(contestData.ContestStandBy01);
            m_TeamRoleEnitities[1].Animation.Play(contestData.ContestStandBy02);
        }
        m_CurRole.transform.localPosition = contestData.m_PlayerTeamStartPos[2];
        m_CurRole.transform.localEulerAngles = new Vector3(0, -65, 0);
        m_CurRole.Animation.Play(contestData.ContestStandBy);
        if (contestData.battlerCrewIndex != -1)
        {
            for (int i = 0; i < 2; i++)
            {
                m_OpponentEnitities[i].transform.localPosition = contestData.m_BattlerTeamStartPos[i];
                m_OpponentEnitities[i].transform.localEulerAngles = new Vector3(0, 65, 0);
            }
        }
        battlerRole.transform.localPosition = contestData.m_BattlerTeamStartPos[2];
        battlerRole.transform.localEulerAngles = new Vector3(0, 65, 0);
    }

    /// <summary>
    /// 最终步骤保存当前积分信息.
    /// </summary>
    private void Finish()
    {
        // Adds the contest score and a country score of 3, 2 or 1. It is 3 when a first
        // RankNum(100) call returns 1, else 2 when a second call returns 2, else 1, and it is
        // added to both the running and the current scores.
        gameGlobalData.SetContestScore(recordStateModel.ShowCompleteTimes);
        int randomCountryRank = GlobalData.RankNum(100) == 1 ? 3 : (GlobalData.RankNum(100) == 2 ? 2 : 1);
        recordStateModel.CountryScore += randomCountryRank;
        gameGlobalData.CurContestScore = randomCountryRank;
        CountryScoreData.Instance.SortCountryDataList();
        recordStateModel.SetData("Scenes_entered_after_3stars_reached", 0);
        recordStateModel.SetData("Scenes_completed_after_3stars_reached", 0);
    }

    /// <summary>
    /// 展示动作
    /// </summary>
    /// <returns>The select anim.
    /// 0 是主角，1是对战方
    /// </returns>
    private IEnumerator ShowSelectAnim(GameSkillsData data, RoleType roleType, int danceIndex)
    {
        // Plays one move for a side and waits its m_AniTime. The first move of a turn waits extra
        // frames before starting the camera animator state named after the move. Only player moves
        // drive the progress bar and fire the AfterEachDanceMove emoji chance. Battler moves use
        // battlerType for the clip prefix.
        if(data == null)
        {
            yield return null;
        }
        gameGlobalData.DressClothStateSignal.Dispatch();
        if (roleType == RoleType.Player)
        {
            if (contestData.playerCrewIndex != -1)
            {
                ChangeAndPlayAnim(m_TeamRoleEnitities[0].Animation.animator, data.m_AnimName, contestData.danceType, true);
                ChangeAndPlayAnim(m_TeamRoleEnitities[1].Animation.animator, data.m_AnimName, contestData.danceType, true);
            }
            ChangeAndPlayAnim(m_CurRole.Animation.animator, data.m_AnimName, contestData.danceType, true);
            if (firstUseCamAni)
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                firstUseCamAni = false;
            }
            camAnimatorForDanceMoves.Play(data.m_AnimName,0,0f);
        }
        else
        {
            if (contestData.battlerCrewIndex != -1)
            {
                for (int i = 0; i < 2; i++)
                {
                    ChangeAndPlayAnim(m_OpponentEnitities[i].Animation.animator, data.m_AnimName, contestData.battlerType, false);
                }
            }
            ChangeAndPlayAnim(battlerRole.Animation.animator, data.m_AnimName, contestData.battlerType, false);
            if (firstUseCamAni)
            {
                yield return new WaitForEndOfFrame();
                firstUseCamAni = false;
            }
            camAnimatorForDanceMoves.Play(data.m_AnimName, 0, 0f);
        }

        // The tween runs for both sides, but only a player move writes its progress into slot
        // danceIndex.
        LeanTween.value(playDanceUIControl.gameObject, (float temp) => 
        {
            if (roleType == RoleType.Player)
            {
                playDanceUIControl.SetProgressUi(danceIndex, temp);
            }
        }, 0, 1f, data.m_AniTime);
        yield return new WaitForSeconds(data.m_AniTime);
        gameGlobalData.DressClothStateSignal.Dispatch();
        //改为动作完成后进行播放
        if (roleType == RoleType.Player)
        {
            showEmojiSignal.Dispatch(EmojiOpportunity.AfterEachDanceMove);
        }
    }
    #region ComplexCalculation
    private IEnumerator PlayContestShowRadnom(TallenorRoleEntity role)
    {
        // Plays one of three show sequences. randomshowIndex 1 to 3 picks ContestShowAnim[index −
        // 1] and the camera camera@dance_show0<index>, then waits for the summed clip length. For
        // index 2 it uses the second list and camera@dance_show02.
        int randomshowIndex = UnityEngine.Random.Range(1, 4);
        List<CCAnimationData> animDataList = contestData.ContestShowAnim[(randomshowIndex - 1)];
        float animTime = 0f;
        foreach (var item in animDataList)
        {
            animTime += role.Animation.GetAnimatinClipLength(item);
        }
        role.Animation.PlayList(animDataList);
        GameCameraAniControl.CreateCameraAnim(string.Format("CameraAnim/camera@dance_show0{0}", randomshowIndex), CameraAnimRoot);
        yield return new WaitForSeconds(animTime);
    }

    private void UpdateCameraPos(Vector3 pos, int index)
    {
        // Drops pos to the ground (y 0) and moves both the player and the camera root there,
        // turning each by index × −90° of yaw; index 2 gives −180°.
        pos.y = 0;
        m_CurRole.transform.localPosition = pos;
        m_CurRole.transform.localEulerAngles = new Vector3(0, -90, 0) * index;
        CameraAnimRoot.transform.localPosition = pos;
        CameraAnimRoot.transform.localEulerAngles = new Vector3(0, -90, 0) * index;
    }

    private IEnumerator ScreenShoot()
    {
        // Waits a random 2 to 10 s, then stores a 600 by 480 screen capture as
        // gameGlobalData.curVideoTex.
        yield return new WaitForSeconds(Random.Range(2f, 10f));
        gameGlobalData.curVideoTex = CCShot.GetScreenShotWithRect(new Rect(0f, 0f, 600f, 480.00003f), null, TextureFormat.RGB24);
    }
    #endregion

    #region 1.9.2优化
    private void ShowSpecialOffer()
    {
        // Shows the full-version offer only when it is not purchased; owners go straight to the
        // map. Closing the offer also leads to the map through OnPopupClose.
        TallenorStoreID pId = TallenorStoreID.FullVersion;
        string pPath = "SpecialOffer";
        if (!gameGlobalData.IsPurchased(pId))
        {
            ShowPopup(pPath);
        }
        else
        {
            GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
            GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
            TallenorMainController.EnterScene(TallenorSceneID.Map);
        }
    }


    #endregion
    #region 面板信息定义
    [Inject]
    public ShapingRoleData shapingData { get; set; }

    [Inject]
    public GameCountryScoreStateModel countryScoreModel { get; set; }

    /// <summary>
    /// 角色列表
    /// </summary>
    [HideInInspector]
    public TallenorRoleEntity[] m_TeamRoleEnitities = null;
    /// <summary>
    /// Both role arrays hold two roles, made in CreateTempRole. Index 0 and 1 pair with slots 0 and
    /// 1 of the position arrays; slot 2 belongs to the lead.
    /// </summary>
    private TallenorRoleEntity[] m_OpponentEnitities = null;

    /// <summary>
    /// 场景中间DJ角色
    /// </summary>
    private  TallenorRoleEntity boy;

    /// <summary>
    /// 对手角色
    /// </summary>
    private TallenorRoleEntity battlerRole;

    //创建对手主角角色
    private TallenorRoleEntity CreateTempCharacter(int index, string name)
    {
        // Creates the opposing lead named name plus index, with pose data index. It applies a
        // random battler's face data and stores it as battlerRoleDB, which the hair colour setup
        // reads later.
        string tempName = name + index.ToString();
        var role = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(GameRoleID.Teammate), tempName, m_DancersParent.transform);
        role.Animation.SetAnimatorController("ShowAnimController_nodance");
        role.Animation.SetAnimationData(new ContestPoseAnimData(index));
        role.Animation.SetAutoSwithEnable(false);
        GameCharacterVideoData cahrVideoData = GlobalData.RandomBattlerData();
        contestData.battlerRoleDB = cahrVideoData.m_CurRoleData;
        shapingData.SetRoleData(role, cahrVideoData.m_CurRoleData);
        role.Shadow.gameObject.SetActive(true);
        return role;
    }

    private List<TallenorRoleEntity> CreateTempCrews(int crewIndex, string name)
    {
        // Creates two roles named name plus 1 and name plus 2, with pose data 1 and 2, styled from
        // the first two roles of crew crewIndex. That crew must have at least two roles.
        List<TallenorRoleEntity> tempCrews = new List<TallenorRoleEntity>();
        GameCrewRoleTeamDataModel crewData = contestData.GetCrewData(crewIndex);
        string tempName = name + "1";
        tempCrews.Add(roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(GameRoleID.Teammate), tempName, m_DancersParent.transform));
        tempCrews[0].Animation.SetAnimatorController("ShowAnimController_nodance");
        tempCrews[0].Animation.SetAnimationData(new ContestPoseAnimData(1));
        tempCrews[0].Animation.SetAutoSwithEnable(false);
        SetCrewData(tempCrews[0], crewData.roles[0]);

        tempName = name + "2";
        tempCrews.Add(roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(GameRoleID.Teammate), tempName, m_DancersParent.transform));
        tempCrews[1].Animation.SetAnimatorController("ShowAnimController_nodance");
        tempCrews[1].Animation.SetAnimationData(new ContestPoseAnimData(2));
        tempCrews[1].Animation.SetAutoSwithEnable(false);
        SetCrewData(tempCrews[1], crewData.roles[1]);
        return tempCrews;
    }

    public void SetCrewData(TallenorRoleEntity crew, GameCrewRoleDataModel roleData)
    {
        //移除部分默认服装
        for(int i = 0; i < removeDressByCategoryList.Count; i ++){
            crew.Dress.RemoveDressItemByCategory(removeDressByCategoryList[i]);
        }
		shapingData.SetHairColor(crew, roleData.hairColorIndex);
		shapingData.SetSkinColor(crew, roleData.skinColorIndex, false);
        MakeupNewControl.ChangeMakeupTexture(crew, TallenorMakeupCategory.Eyecolor, roleData.eyeColorIndex);
    }
    #endregion

    #region OnclickEvent
    /// <summary>
    /// 返回上一级按钮点击事件
    /// </summary>
    protected override void OnBackButtonClick()
    {
        // Back leaves to the map in any design step and opens the pause popup during the battle.
        // During ViewVideo it closes the judge dialog, and while saving video or showing the score
        // it is ignored.
        switch (contestData.curDanceStep)
        {
            case (ContestStep.None):
                TallenorMainController.EnterScene(TallenorSceneID.Map);
                break;
            case (ContestStep.SelectCamp):
                TallenorMainController.EnterScene(TallenorSceneID.Map);
                break;
            case (ContestStep.DesignStage):
                TallenorMainController.EnterScene(TallenorSceneID.Map);
                break;
            case (ContestStep.DesignDance):
                TallenorMainController.EnterScene(TallenorSceneID.Map);
                break;
            case (ContestStep.PlayDance):
                PausePopup.CreatePapupPopup("Popup/PausePopup");
                break;
            case (ContestStep.SaveVideo):
                break;
            case (ContestStep.ViewVideo):
                if(talkControl.DialogIsShow)
                {
                    talkControl.HideTalk();
                }
                break;
            case (ContestStep.ShowFinalScore):
                break;
        }
    }
    #endregion

    private void PauseBgMusic(bool pause)
    {
        // On pause, records whether a picked song was playing, so that resume restarts the same
        // source. Without a prior pause, resume uses the stage track.
        if (pause)
        {
            m_CurPlayMusicSong = musicManager.MusicIsPlaying();
            if (m_CurPlayMusicSong)
            {
                musicManager.MusicPause();
            }
            else
            {
                TallenorAudio.PauseOnTarget(designStageControl.m_Scene_music, true);
            }
        }
        else
        {
            if (m_CurPlayMusicSong)
            {
                musicManager.MusicPlay();
            }
            else
            {
                TallenorAudio.PauseOnTarget(designStageControl.m_Scene_music, false);
            }
        }
    }
    private bool m_CurPlayMusicSong = false;

    /// <summary>
    /// 显示弹窗GameObjectPath为弹窗路径
    /// </summary>
    /// <param name="path"></param>
    private void ShowPopup(string path, IModalMaskType maskType = IModalMaskType.NonMasked)
    {
        TallenorMainController.ShowPopup(path, maskType, TallenorAudioID.None);
    }

    private string curSendKey = string.Empty;
    private void AddScenePartFlurry(ContestStep step, bool checkSameStep = true)
    {
        // Closes any open duration event and opens the one for step; steps other than the four
        // listed map to the results key. With checkSameStep it does nothing when step equals
        // curDanceStep.
        if (checkSameStep && contestData.curDanceStep == step)
        {
            return;
        }

        string curKey = string.Empty;
        switch (step)
        {
            case (ContestStep.SelectCamp):
                curKey = "BattleArena_choose_style";
                break;
            case (ContestStep.DesignDance):
                curKey = "BattleArena_moves_design";
                break;
            case (ContestStep.PlayDance):
                curKey = "BattleArena_battle_play";
                break;
            case (ContestStep.ViewVideo):
                curKey = "BattleArena_voting";
                break;
            default:
                curKey = "BattleArena_results";
                break;
        }
        if (!curSendKey.IsNullOrEmpty())
        {
            GameFlurry.EndEventDuration(curSendKey);
            curSendKey = string.Empty;
        }
        if (curSendKey.Equals(curKey) || string.IsNullOrEmpty(curKey))
        {
            return;
        }
        GameFlurry.StartEventDuration(curKey);
        curSendKey = curKey;
    }

    /// <summary>
    /// 动态设置名字模块方法
    /// </summary>
    private void InitPlayerName(TallenorRoleEntity roleData, string name)
    {
        m_PlayerName.InitFollowParent(roleData.transform, name);
    }

    private void ShowPlayerName(bool isShow)
    {
        if (isShow)
        {
            m_PlayerName.gameObject.SetActive(true);
        }
        else
        {
            m_PlayerName.gameObject.SetActive(false);
        }
    }

    private void InitBattlerName(TallenorRoleEntity roleData, string name)
    {
        m_BattlerName.InitFollowParent(roleData.transform, name);
    }

    private void ShowBattlerName(bool isShow)
    {
        if (isShow)
        {
            m_BattlerName.gameObject.SetActive(true);
        }
        else
        {
            m_BattlerName.gameObject.SetActive(false);
        }
    }

    void Update () {
    }

    private bool needMoveCam = false;
    Transform pFlowTrans;
    void LateUpdate()
    {
        // While needMoveCam is set, the camera's x eases each frame toward the player's Bip001
        // bone by a fraction Time.deltaTime of the gap, about 1.7 % per frame at 60 fps.
        // LateUpdate runs after the frame's animation update, so the bone position is current.
        if (needMoveCam)
        {
            mainCamera.transform.position = new Vector3(Mathf.Lerp(mainCamera.transform.position.x, pFlowTrans.position.x, 1f * Time.deltaTime), mainCamera.transform.position.y, mainCamera.transform.position.z);
        }
    }

    #region 外部调用
    /// <summary>
    /// 进入设计舞台前剧情
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartStoryFirst()
    {
        //老师导引
        string tHead = "judge_02";
        // Shows a judge tutorial line with the placeholder name replaced by the player's role
        // name, then a player tip at a fixed position, each awaited, before the move-select tip
        // appears.
        string tText = GameLocalization.Get("txt_guy_tutorial_01");
        if (tText.Contains("Jordie"))
        {
            tText = tText.Replace("Jordie", gameGlobalData.curRoleInfos.name);
        }
        string[] tTexts = { tText };
        TallenorStoryDialogDataModel tDialog = TallenorStoryDialogDB.GeneralLeft(GameRoleID.Jonny, tTexts);

        tDialog.buttonEnable = false;
        tDialog.tipEnable = true;
        tDialog.hasMask = true;
        tDialog.backEvent = true;
        tDialog.autoClose = true;
        yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tDialog, null));

        //玩家指导
        TallenorStoryDialogDataModel tPlayer = TallenorStoryDialogDB.IntroDJData(StoryPerfabType.Left, new string[] { GameLocalization.Get("txt_player_tutorial_04") });
        tPlayer.itemRootPosition = new Vector3(8f, 380f, 0f);
        tPlayer.autoClose = true;
        yield return StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tPlayer, null));

        Canvas_SelectDance.ShowTip();
    }

    protected override void SceneCompleteFinished()
    {
        // The first contest consumes one ticket and clears FirstContest. Every completion releases
        // the wait in CheckTask and increases ShowCompleteTimes.
        base.SceneCompleteFinished();
        if (recordStateModel.FirstContest)
        {
            recordStateModel.FirstContest = false;
            recordStateModel.ContestTickets--;
        }
        m_SceneCompleteFinish = true;
        recordStateModel.ShowCompleteTimes++;
    }

    protected override bool SceneCompleteCanFlyStar()
    {
        // Stars do not fly here; CheckTask plays the XP gain toward starPos itself.
        return false;
    }

    public override int GetSceneCompleteXP()
    {
        // XP comes from the episode plan, the won or the lost value depending on
        // gameGlobalData.playerWin.
        if (gameGlobalData.playerWin)
        {
            return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_Contest_Won;
        }
        return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_Contest_Lost;
    }
    #endregion
    #endregion
}
