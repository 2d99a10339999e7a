/*
 * Replays a recorded dance contest into the render texture `curRenderTex`. `InitAllAssets` must
 * run first: it builds the camera rig and every dancer that `StartPlayVideo` later moves. A short
 * video replays only the player's skill list on the lead and two crew members. A full video adds
 * an intro with avatar downloads, a VS card and camera fly-ins, then alternates player and
 * opponent turns of four skills each. Each skill swaps a clip into the dancers' animators through
 * `ChangeAndPlayAnim` and plays a camera state of the same name, while `StartTimeCount` adds or
 * removes timed stage effects. `danceStatus` tells `PauseVideo` which audio source is live.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ZenmeNia;
using Game;
using TabTale;
public class ContestRecordVideoManager : RecordVideoBase
{
    [Inject]
    public GameVideoRecordModel videoStateModel { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }
    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    [Inject]
    public ContestData contestData { get; set; }
    [Inject]
    public ShapingRoleData shapingData { get; set; }
    [Inject]
    public NetworkCheck m_Network { get; set; }
    /// <summary>
    /// Renders into `curRenderTex` only between `InitAllAssets`/`StartPlayVideo` and the stop or
    /// unregister paths, which clear `targetTexture` again.
    /// </summary>
    public Camera sceneCamera;
    public GameObject environment;
    public Transform effectRoot;

    /// <summary>
    /// Created at runtime by `InitAllAssets` and shared through `videoStateModel`, so an inspector
    /// value is replaced.
    /// </summary>
    public DanceVideoMusicControl musicControl;
    /// <summary>
    /// Carries the player's looping track. `InitCharacter` starts and pauses it, `PlayBgMusic` and
    /// `PausePlayerBgMusic` fade it in and out, and `PauseVideo` toggles it during the player's
    /// turn.
    /// </summary>
    public GameObject musicObject;
    /// <summary>
    /// Carries the opponent's looping track. Full videos only; it is faded in and out around each
    /// opponent turn.
    /// </summary>
    public GameObject battlerMusicObject;
    /// <summary>
    /// Lead dancers of each side. They use slot 2 of every position array in `contestData` and
    /// `ContestPoseAnimData(3)`, while crew use slots 0 and 1.
    /// </summary>
    private TallenorRoleEntity playerRole;
    private TallenorRoleEntity battlerRole;
    /// <summary>
    /// Always two entries each. `m_OpponentEnitities` is filled only for full videos, so the
    /// short-video path must not touch it.
    /// </summary>
    private TallenorRoleEntity[] m_TeamRoleEnitities;
    private TallenorRoleEntity[] m_OpponentEnitities;

    private Animator playerAnimator;
    private Animator battlerAnimator;

    private Animator camAnimator;
    private CommonTransFollow camFollow;
    private Transform camPos;
    private Transform camFocus;

    /// <summary>
    /// Side whose turn is playing. `PauseVideo` uses it to choose which audio to pause; `NoPlay`
    /// means the crowd loop on this object.
    /// </summary>
    private DancePlayEffectControl playEffectControl;
    [SerializeField]
    private ContestPlayDanceUIControl playDanceUIControl;
    [SerializeField]
    private GameDanceVSControl m_DanceVSControl;
    [SerializeField]
    private GameObject m_TurnObj;
    [SerializeField]
    private GameObject m_RoundObj;

    [SerializeField]
    private GameFollowName m_PlayerName;
    [SerializeField]
    private GameFollowName m_BattlerName;

    private GameSceneVideoData sceneVideoData;

    private Coroutine m_CurShowEffectCoroutine;
    private Coroutine m_ShowDanceCoroutine;
    private Coroutine m_ShowDanceMoveCoroutine;
    private Coroutine m_PopupTimeCoroutine;

    private DanceStatus danceStatus;
    /// <summary>
    /// 1-based index of the current turn pair. `StartTimeCount` reads it to choose the round-1 or
    /// round-2 effect list.
    /// </summary>
    private int round = 1;
    /// <summary>
    /// Handle of the running effect timer. `StartTimeCount` loops forever, so the handle is needed
    /// to stop it at the end of each turn.
    /// </summary>
    private Coroutine m_TimeCoroutine;
    /// <summary>
    /// True before the first move of a turn. `ShowSelectAnim` then delays the camera clip by one or
    /// two frames and clears the flag, and each turn end sets it back.
    /// </summary>
    private bool firstUseCamAni = true;

    /// <summary>
    /// Base controllers captured from the lead animators at creation. `ChangeAndPlayAnim` wraps one
    /// of them in a new override controller for every move.
    /// </summary>
    private RuntimeAnimatorController runTimeAni;
    private RuntimeAnimatorController playerRunTimeAni;

    /// <summary>
    /// Pool of provocation indices 1–3 drawn without replacement by `GetRandomProvocationAnim`; it
    /// refills when empty.
    /// </summary>
    private List<int> provacationAnimIndexList = new List<int>();
    /// <summary>
    /// Rebuilt by each `StartTimeCount` call and filled by `PlayRecordEffect` with every effect it
    /// spawns.
    /// </summary>
    private List<GameObject> allEffectList;

    /// <summary>
    /// Records at pause time whether the music manager or `musicObject` was playing, so resume
    /// restarts the same source.
    /// </summary>
    private bool m_CurPlayMusicSong;

    protected override void Start()
    {
        base.Start();
    }
    protected override void OnRegister()
    {
        base.OnRegister();
        
    }
    /// <summary>
    /// Detaches the camera from the render texture before dropping the reference, so the texture is
    /// not left bound.
    /// </summary>
    protected override void OnUnRegister()
    {
        sceneCamera.targetTexture = null;
        sceneCamera = null;
        base.OnUnRegister();
    }
    /// <summary>
    /// Coroutine that prepares the scene before `StartPlayVideo`. It waits a frame, binds the
    /// camera and music control, builds the camera rig and then all dancers. The camera pose is set
    /// after `InitCharacter` completes, and only then is `videoReadySignal` dispatched and the
    /// camera enabled, so listeners see a fully built scene.
    /// </summary>
    public override IEnumerator InitAllAssets()
    {
        yield return new WaitForEndOfFrame();
        sceneCamera.targetTexture = curRenderTex;
        musicControl = gameObject.AddComponent<DanceVideoMusicControl>();
        videoStateModel.videoMusicControl = musicControl;
        yield return new WaitForEndOfFrame();
        InitSceneAssets();
        yield return StartCoroutine(InitCharacter());

        sceneCamera.transform.localPosition = new Vector3(0.008f, 0.68f, 2.748f);
        sceneCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
        sceneCamera.targetTexture = curRenderTex;
        videoStateModel.videoReadySignal.Dispatch();
        sceneCamera.gameObject.SetActive(true);
    }
    /// <summary>
    /// 首先初始化相机
    /// </summary>
    private void InitSceneAssets()
    {
        // Instantiates the camera animation rig under `environment` and links its
        // `CommonTransFollow` to `sceneCamera`. Later `StartFollow`/`StopFollow` calls limit the
        // following to skill playback. It also sets the static `GameCameraAniControl.mainCamera`
        // used by the intro camera clips.
        camAnimator = TallenorLoad.Instantiate<Animator>("camera@empty", environment.transform, TallenorLoad.TransStayOption.Non);
        camFollow = camAnimator.GetComponent<CommonTransFollow>();
        camFollow.SetFollowTrans(sceneCamera.transform);
        GameCameraAniControl.mainCamera = sceneCamera;
    }

    #region 全员登场
    /// <summary>
    /// Lines both teams up for the full-video intro. The player side stands at
    /// `m_PlayerTeamStartPos` facing -65° yaw and the opponents at `m_BattlerTeamStartPos` facing
    /// +65°. The opponent crew is hidden so the intro can reveal it, and the battler's activity is
    /// left to the caller.
    /// </summary>
    private void InitPlayerForWholeShowPos()
    {
        playerRole.gameObject.SetActive(true);
        playerRole.transform.localPosition = contestData.m_PlayerTeamStartPos[2];
        playerRole.transform.localEulerAngles = new Vector3(0, -65, 0);
        playerRole.Animation.Play(contestData.ContestStandBy);

        battlerRole.transform.localPosition = contestData.m_BattlerTeamStartPos[2];
        battlerRole.transform.localEulerAngles = new Vector3(0, 65, 0);

        for (int i = 0; i < m_TeamRoleEnitities.Length; i++)
        {
            m_TeamRoleEnitities[i].transform.localPosition = contestData.m_PlayerTeamStartPos[i];
            m_TeamRoleEnitities[i].transform.localEulerAngles = new Vector3(0, -65, 0);
            m_TeamRoleEnitities[i].Animation.Play(contestData.ContestStandBy);

            m_OpponentEnitities[i].transform.localPosition = contestData.m_BattlerTeamStartPos[i];
            m_OpponentEnitities[i].transform.localEulerAngles = new Vector3(0, 65, 0);
            m_OpponentEnitities[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Attaches a name label that follows the given role's transform. The `Show*Name` methods then
    /// only toggle its active state.
    /// </summary>
    private void InitPlayerName(TallenorRoleEntity roleData, string name)
    {
        m_PlayerName.InitFollowParent(roleData.transform, name);
    }
    private void ShowPlayerName(bool isShow)
    {
        if (isShow)
            m_PlayerName.gameObject.SetActive(true);
        else
            m_PlayerName.gameObject.SetActive(false);
    }

    private void InitBattlerName(TallenorRoleEntity roleData, string name)
    {
        m_BattlerName.InitFollowParent(roleData.transform, name);
    }
    private void ShowBattlerName(bool isShow)
    {
        if (isShow)
            m_BattlerName.gameObject.SetActive(true);
        else
            m_BattlerName.gameObject.SetActive(false);
    }
    #endregion

    #region 初始化角色
    /// <summary>
    /// 初始化角色
    /// </summary>
    private IEnumerator InitCharacter()
    {
        string roleName = "Player";
        playerRole = roleControl.CreateTempRole(globalData.GetRoleConfigID(GameRoleID.Ava), roleName, environment.transform);
        playerRole.transform.localPosition = contestData.m_PlayDancePos[2];
        string pAnimControl = globalData.GetAnimControllerByDanceTypeInContest((DanceType)curVideoData.m_DanceType);
        playerRole.Animation.SetAnimatorController(pAnimControl);
        playerRole.Animation.SetAnimationData(new ContestPoseAnimData(3));
        // Auto-switching is off so the recorded skill clips fully control the animator. The
        // opponent lead, by contrast, is created with it on.
        playerRole.Animation.SetAutoSwithEnable(false);

        playerAnimator = playerRole.Animation.animator;
        // Saved before any override is applied. Every later move builds its override from this
        // original controller.
        playerRunTimeAni = playerAnimator.runtimeAnimatorController;

        playerRole.Shadow.EnableFollowFreezeY(0.002f);

        playerRole.Dress.AddDressItem(curVideoData.m_CurCharacterData.m_CurPlayerDressData);
        playerRole.Animation.Play("standby");
        shapingData.SetRoleData(playerRole, curVideoData.m_CurCharacterData.m_CurRoleData);

        // Clothing is loaded in a separate coroutine that this method does not wait for.
        StartCoroutine(globalData.AddCloth(playerRole));

        yield return new WaitForEndOfFrame();

        List<TallenorRoleEntity> temp = new List<TallenorRoleEntity>();
        m_TeamRoleEnitities = new TallenorRoleEntity[2];
        // Always yields two teammates. The player's crew index selects which crew's skin and eye
        // colours they receive.
        temp = CreateTempCrews(curVideoData.m_PlayerCrewIndex, "teammate", curVideoData.m_PlayerTeamatesClothes);

        pAnimControl = globalData.GetAnimControllerByDanceType((DanceType)curVideoData.m_DanceType);
        for (int i = 0; i < 2; i++)
        {
            m_TeamRoleEnitities[i] = temp[i];
            m_TeamRoleEnitities[i].transform.localPosition = contestData.m_PlayDancePos[i];
            m_TeamRoleEnitities[i].Animation.SetAnimatorController(pAnimControl);
            m_TeamRoleEnitities[i].Animation.SetAnimationData(new ContestPoseAnimData(i + 1));
            m_TeamRoleEnitities[i].Animation.SetAutoSwithEnable(false);
            m_TeamRoleEnitities[i].Animation.Play("standby");
            yield return new WaitForEndOfFrame();
        }

        shapingData.SetRoleData(m_TeamRoleEnitities[0], curVideoData.m_PlayerTeammate01FaceData);
        shapingData.SetRoleData(m_TeamRoleEnitities[1], curVideoData.m_PlayerTeammate02FaceData);

        // Loads the player's track onto `musicObject` and pauses it. `PlayBgMusic` later starts
        // playback on that same object.
        TallenorAudio.PlayOnTarget(musicObject, curVideoData.m_CurSceneData.m_PlayerMusicName, true);
        TallenorAudio.PauseOnTarget(musicObject, true);

        yield return new WaitForEndOfFrame();
        if (!isShortVideo)
        {
            roleName = "opponent";
            battlerRole = roleControl.CreateTempRole(globalData.GetRoleConfigID(GameRoleID.Ava), roleName, environment.transform);
            battlerRole.transform.localPosition = contestData.m_BattlerTeamWaitPos[2];
            pAnimControl = globalData.GetAnimControllerByDanceTypeInContest((DanceType)curVideoData.m_BattlerDanceType);
            battlerRole.Animation.SetAnimatorController(pAnimControl);
            battlerRole.Animation.SetAnimationData(new ContestPoseAnimData(3));
            battlerRole.Animation.SetAutoSwithEnable(true);
            battlerRole.Shadow.EnableFollowFreezeY(0.002f);

            battlerAnimator = battlerRole.Animation.animator;
            runTimeAni = battlerAnimator.runtimeAnimatorController;

            battlerRole.gameObject.SetActive(false);
            battlerRole.Dress.AddDressItem(curVideoData.m_BattlerCharacterData.m_CurPlayerDressData);
            shapingData.SetRoleData(battlerRole, curVideoData.m_BattlerCharacterData.m_CurRoleData);

            StartCoroutine(globalData.AddCloth(battlerRole));

            m_OpponentEnitities = new TallenorRoleEntity[2];
            temp = CreateTempCrews(curVideoData.m_BattlerCrewIndex, "opponent", curVideoData.m_BattlerTeammatesCloths);
            pAnimControl = globalData.GetAnimControllerByDanceType((DanceType)curVideoData.m_BattlerDanceType);
            for (int i = 0; i < 2; i++)
            {
                m_OpponentEnitities[i] = temp[i];
                m_OpponentEnitities[i].transform.localPosition = contestData.m_BattlerTeamWaitPos[i];
                m_OpponentEnitities[i].Animation.SetAnimatorController(pAnimControl);
                m_OpponentEnitities[i].Animation.SetAnimationData(new ContestPoseAnimData(i + 1));
                m_OpponentEnitities[i].Animation.SetAutoSwithEnable(false);
                yield return new WaitForEndOfFrame();
            }

            shapingData.SetRoleData(m_OpponentEnitities[0], curVideoData.m_BattlerTeammate01FaceData);
            shapingData.SetRoleData(m_OpponentEnitities[1], curVideoData.m_BattlerTeammate02FaceData);

            TallenorAudio.PlayOnTarget(battlerMusicObject, curVideoData.m_CurSceneData.m_BattlerMusicName, true);
            TallenorAudio.PauseOnTarget(battlerMusicObject, true);
        }
    }

    /// <summary>
    /// Creates exactly two temporary roles named `name` plus 1 and 2, for example "teammate1" and
    /// "teammate2". It styles them from `roles[0]` and `roles[1]` of the crew data, so the crew
    /// must hold at least two roles.
    /// </summary>
    private List<TallenorRoleEntity> CreateTempCrews(int crewIndex, string name, List<string> clothlist)
    {
        List<TallenorRoleEntity> pEntityList = new List<TallenorRoleEntity>();
        GameCrewRoleTeamDataModel crewData = contestData.GetCrewData(crewIndex);
        string tempName;

        tempName = name + 1;
        pEntityList.Add(roleControl.CreateTempRole(globalData.GetRoleConfigID(GameRoleID.Ava), tempName, environment.transform));
        SetCrewData(pEntityList[0], crewData.roles[0], clothlist);

        tempName = name + 2;
        pEntityList.Add(roleControl.CreateTempRole(globalData.GetRoleConfigID(GameRoleID.Ava), tempName, environment.transform));
        SetCrewData(pEntityList[1], crewData.roles[1], clothlist);

        return pEntityList;
    }

    /// <summary>
    /// Applies clothes, skin colour and eye colour to one crew role. The cloth loading itself runs
    /// as a separate coroutine.
    /// </summary>
    public void SetCrewData(TallenorRoleEntity crew, GameCrewRoleDataModel roleData, List<string> clothlist)
    {
        crew.Dress.AddDressItem(clothlist);
        shapingData.SetSkinColor(crew, roleData.skinColorIndex);
        MakeupNewControl.ChangeMakeupTexture(crew, TallenorMakeupCategory.Eyecolor, roleData.eyeColorIndex);
        StartCoroutine(globalData.AddCloth(crew));
    }
    #endregion

    /// <summary>
    /// Main playback coroutine. It stops background music and pauses all audio, then replays either
    /// the short video or the full contest. The short path plays every player skill back-to-back
    /// and dispatches `videoEndSignal`. The full path runs the intro, then `frequency` rounds in
    /// which the player and the opponent each play four skills.
    /// </summary>
    public override IEnumerator StartPlayVideo()
    {
        TallenorAudio.StopBgMusic();
        TallenorAudio.PauseAll(true);
        if (isShortVideo)
        {
            PlayBgMusic(false);
            sceneCamera.gameObject.SetActive(true);
            sceneCamera.targetTexture = curRenderTex;
            m_TimeCoroutine = StartCoroutine(StartTimeCount(false));

            // Dressing is refreshed repeatedly through this signal: here at the start, again after
            // every move and at each scene change, so clothing stays in step with the newly
            // swapped animations.
            globalData.DressClothStateSignal.Dispatch();
            globalData.DressClothStateSignal.Dispatch();
            List<GameSkillsData> pSkillList = curVideoData.m_CurSceneData.m_CurPlayerSkillData;
            // The camera controller is loaded only on first use, so a replay reuses the one
            // already set.
            if (camAnimator.runtimeAnimatorController == null)
            {
                camAnimator.runtimeAnimatorController = Resources.Load(GetCameraAnimName((DanceType)curVideoData.m_DanceType)) as RuntimeAnimatorController;
            }
            camFollow.StartFollow();
            // On this path the lead and both teammates always dance, with no crew-index check.
            // Each move lasts `m_AniTime` seconds.
            for (int i = 0; i < pSkillList.Count; i++)
            {
                ChangeAndPlayAnim(playerAnimator, pSkillList[i].m_AnimName, (DanceType)curVideoData.m_DanceType, true);
                ChangeAndPlayAnim(m_TeamRoleEnitities[0].Animation.animator, pSkillList[i].m_AnimName, (DanceType)curVideoData.m_DanceType, true);
                ChangeAndPlayAnim(m_TeamRoleEnitities[1].Animation.animator, pSkillList[i].m_AnimName, (DanceType)curVideoData.m_DanceType, true);

                camAnimator.Play(pSkillList[i].m_AnimName, 0, 0);
                yield return new WaitForSeconds(pSkillList[i].m_AniTime);
                globalData.DressClothStateSignal.Dispatch();
            }
            camFollow.StopFollow();
            sceneCamera.targetTexture = null;
            sceneCamera.gameObject.SetActive(false);
            if (m_TimeCoroutine != null)
                StopCoroutine(m_TimeCoroutine);
            videoStateModel.videoEndSignal.Dispatch();
        }
        else
        {
            sceneCamera.gameObject.SetActive(true);
            sceneCamera.targetTexture = curRenderTex;
            // Both avatar images are downloaded at 190×190, battler first, before the intro
            // begins.
            yield return StartCoroutine(m_DanceVSControl.ProcessDownloadImage(curVideoData.m_BattlerAvatarPath, false, new Vector2(190, 190)));
            yield return StartCoroutine(m_DanceVSControl.ProcessDownloadImage(curVideoData.m_PlayerAvatarPath, true, new Vector2(190, 190)));

            InitPlayerForWholeShowPos();

            AudioSource battlerAudio = battlerMusicObject.GetComponent<AudioSource>();
            // `NoPlay` means a pause acts on the crowd cheer loop started on this object.
            danceStatus = DanceStatus.NoPlay;
            TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);

            sceneCamera.transform.localPosition = contestData.m_DesignDanceStepCamPos;

            globalData.DressClothStateSignal.Dispatch();


            InitPlayerName(playerRole, "You");
            InitBattlerName(battlerRole, curVideoData.m_BattlerName);

            m_DanceVSControl.gameObject.SetActive(true);

            yield return StartCoroutine(m_DanceVSControl.ShowVSFirstStep("You", curVideoData.m_PlayerRankIndex));
            // The VS card pauses a random 3–5 seconds between showing the player's rank and the
            // opponent's.
            yield return new WaitForSeconds(Random.Range(3f, 5f));
            m_DanceVSControl.ShowVSSecondStep(curVideoData.m_BattlerName, curVideoData.m_BattlerRankIndex);

            // Reveals each opponent crew member with a card sound, 0.2 s apart, then the opponent
            // lead.
            for (int i = 0; i < m_OpponentEnitities.Length; i++)
            {
                if (curVideoData.m_PlayerCrewIndex != -1)
                {
                    m_OpponentEnitities[i].gameObject.SetActive(true);
                    m_OpponentEnitities[i].Animation.Play(contestData.ContestStandBy);

                    TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);

                    yield return new WaitForSeconds(0.2f);
                }
            }
            battlerRole.gameObject.SetActive(true);

            globalData.DressClothStateSignal.Dispatch();

            TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);

            battlerRole.Animation.Play(contestData.ContestStandBy);

            // Together these hold the full line-up on screen for 1.7 s before the VS card closes.
            yield return new WaitForSeconds(0.2f);

            yield return new WaitForSeconds(1.5f);

            m_DanceVSControl.gameObject.SetActive(false);

            ShowPlayerName(true);
            ShowBattlerName(true);

            yield return new WaitForSeconds(0.5f);

            ShowBattlerName(false);

            for (int i = 0; i < m_OpponentEnitities.Length; i++)
            {
                m_OpponentEnitities[i].gameObject.SetActive(false);
            }
            battlerRole.gameObject.SetActive(false);

            // The player side taunts while the first intro camera clip plays. Its Y position is
            // forced to 0 so the clip sits on the stage floor.
            playerRole.Animation.Play(GetRandomProvocationAnim());
            for (int i = 0; i < m_TeamRoleEnitities.Length; i++)
            {
                if (curVideoData.m_PlayerCrewIndex != -1)
                {
                    m_TeamRoleEnitities[i].Animation.Play(GetRandomProvocationAnim());
                }
            }
            GameCameraAniControl anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@contest_enter01", environment.transform);
            anim.transform.localPosition = new Vector3(anim.transform.localPosition.x, 0, anim.transform.localPosition.z);

            TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering);

            // Polls each frame until the camera clip reports it has finished.
            while (anim.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            // The shot switches to the opponent side. Its members are shown taunting and the
            // player side is hidden for the second intro clip.
            ShowBattlerName(true);
            ShowPlayerName(false);

            if (curVideoData.m_BattlerCrewIndex != -1)
            {
                for (int i = 0; i < 2; i++)
                {
                    m_OpponentEnitities[i].gameObject.SetActive(true);
                    m_OpponentEnitities[i].Animation.Play(GetRandomProvocationAnim());
                }
            }
            battlerRole.gameObject.SetActive(true);

            globalData.DressClothStateSignal.Dispatch();

            battlerRole.Animation.Play(GetRandomProvocationAnim());

            playerRole.gameObject.SetActive(false);

            for (int i = 0; i < m_TeamRoleEnitities.Length; i++)
            {
                m_TeamRoleEnitities[i].gameObject.SetActive(false);
            }

            anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@contest_enter02", environment.transform);
            anim.transform.localPosition = new Vector3(anim.transform.localPosition.x, 0, anim.transform.localPosition.z);

            TallenorAudio.PlaySound(TallenorAudioID.Dance_Cheering);

            while (anim.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            ShowBattlerName(false);
            anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_scene01", environment.transform);
            anim.transform.localPosition = new Vector3(anim.transform.localPosition.x, 0, anim.transform.localPosition.z);

            TallenorAudio.PlaySound(TallenorAudioID.Dance_Alright);

            while (anim.IsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

#region 动起来
            if (curVideoData.m_BattlerCrewIndex != -1)
            {
                for (int i = 0; i < 2; i++)
                {
                    m_OpponentEnitities[i].Animation.Play(contestData.ContestStandBy);
                }
            }
            battlerRole.Animation.Play(contestData.ContestStandBy);
            // Each round gives each side four skills, and the round count is the integer quotient.
            // For example, 8 player skills give 2 rounds using indices 0–3 and 4–7, and 7 skills
            // give 1 round with the last three unused. Fewer than 4 skills skip the rounds and go
            // straight to the 2-second ending.
            int frequencySkillCount = 4;
            int frequency = curVideoData.m_CurSceneData.m_CurPlayerSkillData.Count / frequencySkillCount;
            for (int i = 0; i < frequency; i++)
            {
                round = i + 1;
                #region 数据复位
                // Resets positions at the start of every round. The opponents go back to their
                // hidden wait slots and the player side to the dance slots facing forward.
                if (curVideoData.m_BattlerCrewIndex != -1)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        m_OpponentEnitities[k].transform.localPosition = contestData.m_BattlerTeamWaitPos[k];
                        m_OpponentEnitities[k].transform.localEulerAngles = new Vector3(0, 65, 0);
                        m_OpponentEnitities[k].Animation.SetAutoSwithEnable(true);
                        m_OpponentEnitities[k].Animation.Stop();
                        m_OpponentEnitities[k].gameObject.SetActive(false);
                    }
                }

                battlerRole.transform.localPosition = contestData.m_BattlerTeamWaitPos[2];
                battlerRole.transform.localEulerAngles = new Vector3(0, 65, 0);
                battlerRole.Animation.SetAutoSwithEnable(true);
                battlerRole.Animation.Stop();
                battlerRole.gameObject.SetActive(false);

                if (curVideoData.m_PlayerCrewIndex != -1)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        m_TeamRoleEnitities[j].transform.localPosition = contestData.m_PlayDancePos[j];
                        m_TeamRoleEnitities[j].transform.localEulerAngles = Vector3.zero;
                        m_TeamRoleEnitities[j].gameObject.SetActive(true);
                        m_TeamRoleEnitities[j].Animation.SetAutoSwithEnable(false);
                    }
                }

                playerRole.transform.localPosition = contestData.m_PlayDancePos[2];
                playerRole.transform.localEulerAngles = Vector3.zero;
                playerRole.gameObject.SetActive(true);
                playerRole.Animation.Play(contestData.ContestStandBy);
                playerRole.Animation.SetAutoSwithEnable(false);
                #endregion

                anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_ready", environment.transform);

                globalData.DressClothStateSignal.Dispatch();
                // From the second round on (`i == 1`), a round banner pops in over 0.3 s, holds 2
                // s and shrinks away over 0.2 s.
                if (i == 1)
                {
                    m_RoundObj.transform.localScale = Vector3.zero;
                    m_RoundObj.SetActive(true);

                    LeanTween.scale(m_RoundObj, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);

                    yield return new WaitForSeconds(2f);

                    LeanTween.scale(m_RoundObj, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                    yield return new WaitForSeconds(0.2f);

                    m_RoundObj.SetActive(false);
                }

                playDanceUIControl.m_TurnText.text = GameLocalization.Get("txt_battle_yourturn");
                // The turn label starts 1000 units to the left and slides to centre in 0.5 s, then
                // hides after 1 s.
                playDanceUIControl.m_TurnText.transform.localPosition = new Vector3(-1000, 0, 0);
                m_TurnObj.SetActive(true);

                TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);

                LeanTween.moveLocalX(playDanceUIControl.m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
                yield return new WaitForSeconds(1);
                m_TurnObj.SetActive(false);

                while (anim.IsPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }

                // The music fades in over `changeMusicTime` while the crowd loop on this object
                // stops. The status switch means a pause now affects the player track.
                PlayBgMusic(true);

                TallenorAudio.StopOnTarget(gameObject);


                danceStatus = DanceStatus.PlayerPlay;
                camAnimator.runtimeAnimatorController = Resources.Load(GetCameraAnimName((DanceType)curVideoData.m_DanceType)) as RuntimeAnimatorController;
                m_TimeCoroutine = StartCoroutine(StartTimeCount(false));
                camFollow.StartFollow();
                // Plays this round's player skills. For round `i`, j runs from `i*4` to `i*4+3`.
                // Each move coroutine is awaited before the next starts.
                for (int j = i * frequencySkillCount; j < (i + 1) * frequencySkillCount; j++)
                {
                    if (m_ShowDanceMoveCoroutine != null)
                        StopCoroutine(m_ShowDanceMoveCoroutine);

                    m_ShowDanceMoveCoroutine = StartCoroutine(ShowSelectAnim(curVideoData.m_CurSceneData.m_CurPlayerSkillData[j], RoleType.Player, j));
                    yield return m_ShowDanceMoveCoroutine;
                }
                firstUseCamAni = true;
                camFollow.StopFollow();

                if (m_TimeCoroutine != null)
                    StopCoroutine(m_TimeCoroutine);

                TallenorAudio.PlaySound(TallenorAudioID.Dance_Battle_Applause); //拍手

                // This crew check reads `contestData.playerCrewIndex`, while the other checks read
                // `curVideoData`.
                if (contestData.playerCrewIndex != -1)
                {
                    for (int j = 0; j < m_TeamRoleEnitities.Length; j++)
                    {
                        m_TeamRoleEnitities[j].Animation.Play(contestData.ContestWin[j]);
                        m_TeamRoleEnitities[j].Animation.SetAutoSwithEnable(true);
                    }
                }

                playerRole.Animation.SetAutoSwithEnable(true);
                // The turn waits on the lead's win animation. The crew's win clips start alongside
                // it without being awaited.
                yield return playerRole.Animation.StartPlay(contestData.ContestWin[2]);

                // Clears the turn's spawned `ContestEffect` objects before the stage switches
                // sides.
                ContestEffect[] effects = effectRoot.GetComponentsInChildren<ContestEffect>();
                foreach (var item in effects)
                {
                    Destroy(item.gameObject);
                }
                // Fades the player music out; if the music manager was playing, it is paused at
                // once instead. The crowd loop restarts right away.
                PausePlayerBgMusic(true);

                TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);

                yield return new WaitForEndOfFrame();

                // The opponents reappear taunting with auto-switch off. Three draws can give three
                // different provocations when the pool is full.
                for (int j = 0; j < 2; j++)
                {
                    m_OpponentEnitities[j].Animation.Stop();
                    m_OpponentEnitities[j].gameObject.SetActive(true);
                    m_OpponentEnitities[j].Animation.Play(GetRandomProvocationAnim());
                    m_OpponentEnitities[j].Animation.SetAutoSwithEnable(false);
                }
                battlerRole.Animation.Stop();
                battlerRole.gameObject.SetActive(true);
                battlerRole.Animation.Play(GetRandomProvocationAnim());
                battlerRole.Animation.SetAutoSwithEnable(false);

                anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_right", environment.transform);
                anim.transform.localPosition = new Vector3(anim.transform.localPosition.x, 0, anim.transform.localPosition.z);

                while (anim.IsPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }

                anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_scene02", environment.transform);
                anim.transform.localPosition = new Vector3(anim.transform.localPosition.x, 0, anim.transform.localPosition.z);

                TallenorAudio.PlaySound(TallenorAudioID.Dance_Alright);

                while (anim.IsPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Swaps the sides: the opponents take the dance slots facing forward, and the
                // player side moves to its wait slots facing -65° and is hidden.
                if (curVideoData.m_BattlerCrewIndex != -1)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        m_OpponentEnitities[j].transform.localPosition = contestData.m_PlayDancePos[j];
                        m_OpponentEnitities[j].transform.localEulerAngles = Vector3.zero;
                        m_OpponentEnitities[j].Animation.Play(contestData.ContestStandBy);
                    }
                }
                battlerRole.transform.localPosition = contestData.m_PlayDancePos[2];
                battlerRole.transform.localEulerAngles = Vector3.zero;
                battlerRole.Animation.Play(contestData.ContestStandBy);

                playerRole.transform.localPosition = contestData.m_PlayerTeamWaitPos[2];
                playerRole.transform.localEulerAngles = new Vector3(0, -65, 0);
                playerRole.Animation.SetAutoSwithEnable(true);
                playerRole.gameObject.SetActive(false);

                if (curVideoData.m_PlayerCrewIndex != -1)
                {
                    for (int j = 0; j < m_TeamRoleEnitities.Length; j++)
                    {
                        m_TeamRoleEnitities[j].transform.localPosition = contestData.m_PlayerTeamWaitPos[j];
                        m_TeamRoleEnitities[j].transform.localEulerAngles = new Vector3(0, -65, 0);
                        m_TeamRoleEnitities[j].Animation.SetAutoSwithEnable(true);
                        m_TeamRoleEnitities[j].gameObject.SetActive(false);
                    }
                }

                globalData.DressClothStateSignal.Dispatch();

                anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_ready", environment.transform);



                // The localized text's "XXX" placeholder is replaced with the opponent's name. The
                // label enters from the right (+1000).
                playDanceUIControl.m_TurnText.text = GameLocalization.Get("txt_battle_battlerturn").Replace("XXX", curVideoData.m_BattlerName);
                playDanceUIControl.m_TurnText.transform.localPosition = new Vector3(1000, 0, 0);
                m_TurnObj.SetActive(true);

                TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);

                LeanTween.moveLocalX(playDanceUIControl.m_TurnText.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
                yield return new WaitForSeconds(1);
                m_TurnObj.SetActive(false);

                while (anim.IsPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }

                TallenorAudio.StopOnTarget(gameObject);

                // The opponent track is resumed at volume 0 and raised to 1 over `changeMusicTime`
                // seconds.
                TallenorAudio.PlayTargetSound(battlerMusicObject, true);

                battlerAudio.volume = 0;
                LeanTween.value(battlerMusicObject, (float percent) =>
                {
                    battlerAudio.volume = percent;
                }, 0, 1, changeMusicTime).setOnComplete(() =>
                {
                    battlerAudio.volume = 1;
                });

                // Camera clips now come from the controller for the opponent's dance type, and the
                // effect timer uses the opponent lists.
                danceStatus = DanceStatus.BattlerPlay;
                camAnimator.runtimeAnimatorController = Resources.Load(GetCameraAnimName((DanceType)curVideoData.m_BattlerDanceType)) as RuntimeAnimatorController;
                camFollow.StartFollow();
                m_TimeCoroutine = StartCoroutine(StartTimeCount(true));
                // The opponent skill list is indexed with the same range as the player's, so it
                // needs at least `frequency*4` entries.
                for (int j = i * frequencySkillCount; j < (i + 1) * frequencySkillCount; j++)
                {
                    if (m_ShowDanceMoveCoroutine != null)
                        StopCoroutine(m_ShowDanceMoveCoroutine);

                    m_ShowDanceMoveCoroutine = StartCoroutine(ShowSelectAnim(curVideoData.m_CurSceneData.m_CurBattlerSkillData[j], RoleType.Oppenont, j));
                    yield return m_ShowDanceMoveCoroutine;
                }
                firstUseCamAni = true;
                camFollow.StopFollow();

                if (m_TimeCoroutine != null)
                    StopCoroutine(m_TimeCoroutine);


                effects = effectRoot.GetComponentsInChildren<ContestEffect>();
                foreach (var item in effects)
                {
                    Destroy(item.gameObject);
                }

                // The fade-out sets `danceStatus` to `NoPlay` only when it completes 2 s later.
                // Until then, a pause still targets the opponent track.
                LeanTween.value(battlerMusicObject, (float percent) =>
                {
                    battlerAudio.volume = percent;
                }, 1, 0, changeMusicTime).setOnComplete(() =>
                {
                    battlerAudio.volume = 0;
                    TallenorAudio.PauseOnTarget(battlerMusicObject, true);
                    danceStatus = DanceStatus.NoPlay; //切换舞台
                });

                TallenorAudio.PlayOnTarget(gameObject, TallenorAudioID.Dance_CheerLoop, true);

                TallenorAudio.PlaySound(TallenorAudioID.Dance_Battle_Applause); //拍手

                if (contestData.battlerCrewIndex != -1)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        m_OpponentEnitities[j].Animation.Play(contestData.ContestWin[j]);
                        m_OpponentEnitities[j].Animation.SetAutoSwithEnable(true);
                    }
                }
                battlerRole.Animation.SetAutoSwithEnable(true);
                yield return battlerRole.Animation.StartPlay(contestData.ContestWin[2]);

                // Only between round one and two of a two-round video: the player side is brought
                // back taunting and flown in with two camera clips. The next round's reset then
                // places everyone.
                if (i == 0 && frequency == 2)
                {
                    globalData.DressClothStateSignal.Dispatch();

                    playerRole.gameObject.SetActive(true);
                    playerRole.Animation.Play(GetRandomProvocationAnim());
                    if (curVideoData.m_PlayerCrewIndex != -1)
                    {
                        for (int j = 0; j < m_TeamRoleEnitities.Length; j++)
                        {
                            m_TeamRoleEnitities[j].gameObject.SetActive(true);
                            m_TeamRoleEnitities[j].Animation.Play(GetRandomProvocationAnim());
                        }
                    }
                    anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_entrance_left", environment.transform);
                    anim.transform.localPosition = new Vector3(anim.transform.localPosition.x, 0, anim.transform.localPosition.z);

                    while (anim.IsPlaying)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_scene01", environment.transform);

                    TallenorAudio.PlaySound(TallenorAudioID.Dance_Alright);

                    anim.transform.localPosition = new Vector3(anim.transform.localPosition.x, 0, anim.transform.localPosition.z);
                    while (anim.IsPlaying)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    playerRole.Animation.Play(contestData.ContestStandBy);
                    if (curVideoData.m_PlayerCrewIndex != -1)
                    {
                        for (int j = 0; j < m_TeamRoleEnitities.Length; j++)
                        {
                            m_TeamRoleEnitities[j].Animation.Play(contestData.ContestStandBy);
                        }
                    }
                }
            }
#endregion
            // After the last round, waits 2 seconds and stops the player track and the crowd loop.
            // No end signal is dispatched on this path.
            danceStatus = DanceStatus.NoPlay;
            yield return new WaitForSeconds(2f);
            TallenorAudio.StopOnTarget(musicObject);
            TallenorAudio.StopOnTarget(gameObject);
        }
    }
    /// <summary>
    /// Replaces the "play" state's clip with the skill clip through a fresh
    /// `AnimatorOverrideController`, based on the player's or the opponent's original controller.
    /// The clip path is built from the dance type. Ballet with skill name X loads
    /// "player@ballet_X"; any type other than Ballet, Hiphop, Jazz or Challenge uses the latin
    /// prefix. Every shown call passes `isPlayer` true, so opponents also use `playerRunTimeAni`.
    /// </summary>
    private void ChangeAndPlayAnim(Animator animator, string ClipName, DanceType pDanceType, bool isPlayer)
    {
        AnimatorOverrideController runtimeController = new AnimatorOverrideController();
        if (isPlayer)
        {
            runtimeController.runtimeAnimatorController = playerRunTimeAni;
        }
        else
        {
            runtimeController.runtimeAnimatorController = runTimeAni;
        }

        string clipName = string.Empty;
        if (pDanceType == DanceType.Ballet)
        {
            clipName = string.Format("player@ballet_{0}", ClipName);
        }
        else if (pDanceType == DanceType.Hiphop)
        {
            clipName = string.Format("player@hiphop_{0}", ClipName);
        }
        else if (pDanceType == DanceType.Jazz)
        {
            clipName = string.Format("player@jazz_{0}", ClipName);
        }
        else if (pDanceType == DanceType.Challenge)
        {
            clipName = string.Format("player@challenge_{0}", ClipName);
        }
        else
        {
            clipName = string.Format("player@latin_{0}", ClipName);
        }
        AnimationClip pTempClip = Resources.Load(clipName, typeof(AnimationClip)) as AnimationClip;
        runtimeController["play"] = pTempClip;
        // Clearing the controller first, then toggling the object off and on, resets the animator.
        // This lets "play" start at time 0 with the new clip.
        animator.runtimeAnimatorController = null;
        animator.runtimeAnimatorController = runtimeController;

        animator.gameObject.SetActive(false);
        animator.gameObject.SetActive(true);

        animator.Play("play", 0, 0);
        // Unloads clips that earlier override controllers no longer reference.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 开始进行时间计算，当不满足当前需要添加的特效时，对特效进行赋值
    /// </summary>
    protected IEnumerator StartTimeCount(bool isBattler = false)
    {
        // Chooses the effect timeline for this side and round: round 1 uses the first list, and
        // every later round uses the round-2 list.
        List<GameSceneEffectData> pEffctDataList = new List<GameSceneEffectData>();
        if (isBattler)
        {
            if (round == 1)
            {
                pEffctDataList = curVideoData.m_CurSceneData.m_CurBattlerEffectData;
                Debug.LogError(pEffctDataList.Count);
            }
            else
            {
                pEffctDataList = curVideoData.m_CurSceneData.m_CurBattlerRound2EffectData;
            }
        }
        else
        {
            if (round == 1)
            {
                pEffctDataList = curVideoData.m_CurSceneData.m_CurPlayerEffectData;
            }
            else
            {
                pEffctDataList = curVideoData.m_CurSceneData.m_CurPlayerRound2EffectData;
            }
        }

        allEffectList = new List<GameObject>();
        videoTimeCount = 0;
        // Runs until stopped by the caller. Each frame it adds `deltaTime` to `videoTimeCount`,
        // rounded to two decimals. It fires and removes every entry whose `m_Time` is below the
        // count, so each entry plays once. For example, an entry at 1.5 fires on the first frame
        // the count passes 1.5.
        while (true)
        {
            videoTimeCount = (float)System.Math.Round(videoTimeCount + Time.deltaTime * 1f, 2);
            for (int i = 0; i < pEffctDataList.Count; i++)
            {
                if (pEffctDataList[i].m_Time < videoTimeCount)
                {
                    PlayRecordEffect(pEffctDataList[i], isBattler);
                    pEffctDataList.RemoveAt(i);
                    // Steps back after `RemoveAt` so the entry shifted into slot `i` is not
                    // skipped.
                    i--;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Applies one timeline entry to the children of `effectRoot`, looked up by the name
    /// `m_Prefab`. An add entry is skipped when a child of that name already exists, so effects
    /// never double up. Otherwise the prefab is instantiated and renamed so a later remove entry
    /// can find it. A remove entry destroys the found child, if any.
    /// </summary>
    private void PlayRecordEffect(GameSceneEffectData pEffectData, bool isBattler = false)
    {
        Transform pTransEffectPrefab = effectRoot.transform.Find(pEffectData.m_Prefab);
        if (pEffectData.m_Add)
        {
            if (pTransEffectPrefab != null)
            {
                return;
            }
            DanceEffectPrefabBase pEffectInstence = TallenorLoad.Instantiate<DanceEffectPrefabBase>(pEffectData.m_Prefab, effectRoot.transform, TallenorLoad.TransStayOption.Non);
            pEffectInstence.name = pEffectData.m_Prefab;

            pEffectInstence.InitEffectData(null);

            // StartTimeCount passes the turn's flag, so effects follow the lead dancer of the side
            // whose turn it is.
            if (!isBattler)
            {
                pEffectInstence.Flower = playerRole.transform;
            }
            else
            {
                pEffectInstence.Flower = battlerRole.transform;
            }
            allEffectList.Add(pEffectInstence.gameObject);
        }
        else
        {
            if (pTransEffectPrefab != null)
            {
                Destroy(pTransEffectPrefab.gameObject);
            }
        }
    }

    /// <summary>
    /// Destroys every `DanceEffectPrefabFollow` under `effectRoot`. It is used by both stop paths,
    /// while the turn ends clear `ContestEffect` objects instead.
    /// </summary>
    private void cleanAllEffect()
    {
        var dancePrefabs = effectRoot.GetComponentsInChildren<DanceEffectPrefabFollow>();
        for (int i = 0; i < dancePrefabs.Length; i++)
        {
            Destroy(dancePrefabs[i].gameObject);
        }
    }

    /// <summary>
    /// Pauses or resumes only the audio that belongs to the current `danceStatus`, plus all
    /// one-shot sounds. During the player's turn it remembers whether the music manager or
    /// `musicObject` was playing, and on resume restarts that same source.
    /// </summary>
    public override void PauseVideo(bool pPause)
    {
        base.PauseVideo(pPause);
        if (pPause)
        {
            switch (danceStatus)
            {
                case DanceStatus.PlayerPlay:
                    m_CurPlayMusicSong = musicManager.MusicIsPlaying();
                    if (m_CurPlayMusicSong)
                    {
                        musicManager.MusicPause();
                    }
                    else
                    {
                        TallenorAudio.PauseOnTarget(musicObject, true);
                    }
                    break;
                case DanceStatus.BattlerPlay:
                    TallenorAudio.PauseOnTarget(battlerMusicObject, true);
                    break;
                case DanceStatus.NoPlay:
                    TallenorAudio.PauseOnTarget(gameObject, true);
                    break;
            }
            TallenorAudio.PauseSound(true);
        }
        else
        {
            switch (danceStatus)
            {
                case DanceStatus.PlayerPlay:
                    if (m_CurPlayMusicSong)
                    {
                        musicManager.MusicPlay();
                    }
                    else
                    {
                        TallenorAudio.PauseOnTarget(musicObject, false);
                    }
                    break;
                case DanceStatus.BattlerPlay:
                    TallenorAudio.PauseOnTarget(battlerMusicObject, false);
                    break;
                case DanceStatus.NoPlay:
                    TallenorAudio.PauseOnTarget(gameObject, false);
                    break;
            }
            TallenorAudio.PauseSound(false);
        }
    }

    /// <summary>
    /// Stops playback but keeps the objects for reuse. The player clip is read before stopping and
    /// put back afterwards, so `musicObject` still holds its track. `PauseAll(false)` undoes the
    /// pause made at the start of `StartPlayVideo`.
    /// </summary>
    public override void StopVideo()
    {
        if (musicObject != null)
        {
            AudioSource player = musicObject.GetComponent<AudioSource>();
            AudioClip temp = player.clip;
            TallenorAudio.StopOnTarget(musicObject);
            player.clip = temp;
        }
        if (musicManager.MusicIsPlaying())
        {
            musicManager.MusicPause();
        }

        TallenorAudio.StopSound();
        TallenorAudio.PauseAll(false);
        StopAllCoroutines();
        cleanAllEffect();
        
        sceneCamera.targetTexture = null;
        sceneCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Final teardown. It drops the shared music control, stops coroutines and effects, then
    /// destroys both music objects before the base close runs.
    /// </summary>
    public override void CloseVieo()
    {
        videoStateModel.videoMusicControl = null;
        StopAllCoroutines();
        cleanAllEffect();

        if (musicControl != null)
        {
            musicControl.StopSceneMusic();
        }
        TallenorAudio.StopSound();

        if (musicManager.MusicIsPlaying())
        {
            musicManager.MusicPause();
        }
        if (battlerMusicObject != null)
        {
            Destroy(battlerMusicObject);
        }
        if (musicObject != null)
        {
            Destroy(musicObject);
        }
        base.CloseVieo();
    }
    #region 舞蹈播放及技能

    /// <summary>
    /// Plays one recorded move on a side's lead and, when the crew index is not -1, its crew. Then
    /// it plays the camera state named after the move and waits `m_AniTime` seconds, which sets the
    /// move length for the awaiting turn loop. A null entry ends at once without waiting.
    /// </summary>
    private IEnumerator ShowSelectAnim(GameSkillsData data, RoleType roleType, int danceIndex)
    {
        if (data == null)
        {
            yield break;
        }
        if (roleType == RoleType.Player)
        {
            ChangeAndPlayAnim(playerRole.Animation.animator, data.m_AnimName, (DanceType)curVideoData.m_DanceType, true);
            if (curVideoData.m_PlayerCrewIndex != -1)
            {
                ChangeAndPlayAnim(m_TeamRoleEnitities[0].Animation.animator, data.m_AnimName, (DanceType)curVideoData.m_DanceType, true);
                ChangeAndPlayAnim(m_TeamRoleEnitities[1].Animation.animator, data.m_AnimName, (DanceType)curVideoData.m_DanceType, true);
            }

            // On a turn's first move, the camera clip starts two frames after the dancers for the
            // player and one frame after for the opponent. Later moves start it in the same frame.
            if (firstUseCamAni)
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                firstUseCamAni = false;
            }

            camAnimator.Play(data.m_AnimName, 0, 0);
        }
        else
        {
            if (curVideoData.m_BattlerCrewIndex != -1)
            {
                for (int i = 0; i < 2; i++)
                {
                    ChangeAndPlayAnim(m_OpponentEnitities[i].Animation.animator, data.m_AnimName, (DanceType)curVideoData.m_BattlerDanceType, true);
                }
            }
            ChangeAndPlayAnim(battlerRole.Animation.animator, data.m_AnimName, (DanceType)curVideoData.m_BattlerDanceType, true);

            if (firstUseCamAni)
            {
                yield return new WaitForEndOfFrame();
                firstUseCamAni = false;
            }
            camAnimator.Play(data.m_AnimName, 0, 0);
        }
        globalData.DressClothStateSignal.Dispatch();

        yield return new WaitForSeconds(data.m_AniTime);
    }

    /// <summary>
    /// Draws without replacement from indices 1–3, refilling when the pool is empty. For example,
    /// if the first pick is 2, the pool becomes {1,3}; the third call takes the last index and the
    /// fourth refills. The default branch cannot be reached with this pool.
    /// </summary>
    private CCAnimationData GetRandomProvocationAnim()
    {
        if (provacationAnimIndexList == null || provacationAnimIndexList.Count == 0)
        {
            provacationAnimIndexList = new List<int>();
            provacationAnimIndexList.Add(1);
            provacationAnimIndexList.Add(2);
            provacationAnimIndexList.Add(3);
        }
        int pRandom = Random.Range(0, provacationAnimIndexList.Count);
        int pAnimIndex = provacationAnimIndexList[pRandom];
        provacationAnimIndexList.RemoveAt(pRandom);
        switch (pAnimIndex)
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
        // The selector is fixed at 4, so this always returns `ContestStandBy_NoLoop`.
        int pRand = 4;
        switch (pRand)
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
    /// 获取不同舞蹈类型下动画播放器
    /// </summary>
    private string GetCameraAnimName(DanceType type)
    {
        string name = string.Empty;
        switch (type)
        {
            case DanceType.Ballet:
                name = "ShowAnimController_ballet_cam";
                break;
            case DanceType.Hiphop:
                name = "ShowAnimController_hiphop_cam";
                break;
            case DanceType.Jazz:
                name = "ShowAnimController_jazz_cam";
                break;
            case DanceType.Latin:
                name = "ShowAnimController_latin_cam";
                break;
            case DanceType.Challenge:
                name = "ShowAnimController_challenge_cam";
                break;
            default:
                break;
        }
        return name;
    }
    #endregion


    #region Play Music


    [Inject]
    public TabTale.MusicManager musicManager { get; set; }

    /// <summary>
    /// A picked song plays through the music manager when the device is online or the song is not
    /// from Apple Music. If audio is off (`IsOn` false), nothing plays, and the method still
    /// returns without using `musicObject`. Otherwise `musicObject` resumes, optionally fading from
    /// 0 to 1 over `changeMusicTime`.
    /// </summary>
    private void PlayBgMusic(bool needGradient)
    {
        if (curVideoData.m_CurSceneData.m_havePickedSong)
        {
            if (m_Network.HasInternetConnection() || !curVideoData.m_CurSceneData.m_PickedSongInfo.IsSongFromAppleMusic)
            {
                if (TallenorAudio.IsOn)
                {
                    musicManager.MusicPlayBySongInfo(curVideoData.m_CurSceneData.m_PickedSongInfo);
                    musicManager.MusicSetLoop(true);
                }
                return;
            }
        }

        if (musicObject != null)
        {
            if (!needGradient)
                TallenorAudio.PlayTargetSound(musicObject, true);
            else
            {
                TallenorAudio.PlayTargetSound(musicObject, true);
                AudioSource playerAudio = musicObject.GetComponent<AudioSource>();
                playerAudio.volume = 0;
                LeanTween.value(playerAudio.gameObject, (float percent) =>
                {
                    playerAudio.volume = percent;
                }, 0, 1, changeMusicTime).setOnComplete(() =>
                {
                    playerAudio.volume = 1;
                });
            }
        }
    }

    /// <summary>
    /// If the music manager is playing, it is paused immediately even when a fade is requested.
    /// Otherwise `musicObject` stops at once or fades from 1 to 0, pausing and setting
    /// `danceStatus` to `NoPlay` when the fade completes.
    /// </summary>
    private void PausePlayerBgMusic(bool needGradient)
    {
        if (musicManager.MusicIsPlaying())
        {
            musicManager.MusicPause();
        }
        else
        {
            if (!needGradient)
            {
                TallenorAudio.PauseOnTarget(musicObject, true);
            }
            else {
                AudioSource playerAudio = musicObject.GetComponent<AudioSource>();
                LeanTween.value(playerAudio.gameObject, (float percent) =>
                {
                    playerAudio.volume = percent;
                }, 1, 0, changeMusicTime).setOnComplete(() =>
                {
                    playerAudio.volume = 0;
                    TallenorAudio.PauseOnTarget(musicObject, true);
                    danceStatus = DanceStatus.NoPlay;
                });
            }
        }
    }

    /// <summary>
    /// Length in seconds of every music fade in this class.
    /// </summary>
    private float changeMusicTime = 2;
    #endregion
}
