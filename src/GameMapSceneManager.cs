/*
 * Drives the world-map scene: it lays out a scrollable strip of buildings, greys out locked ones,
 * shows the player's name, fans and tickets, and slides the strip in before drag and clicks are
 * allowed. Scene entry is a chain of coroutines (CheckPreSceneStart, then OnSceneStart, then
 * MapAnimation, then CheckNewSemester) that wait on boolean flags. OnPopupClose sets or clears
 * those flags when a popup with a matching key closes, so each popup step blocks until its close
 * arrives. A building click passes purchase and class checks, then zooms the strip toward a
 * per-scene target before entering that scene. The class also renders the character with a
 * dedicated camera into PNG avatar files, reloads them into UI images, and animates reward icons
 * flying to their counters.
 */
using System;
using UnityEngine;
using System.Collections;
using TabTale;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using RestKit;
using ZenmeNia.Purchase;
using Horizon.XMLRPC.Serialization;

public class GameMapSceneManager : GameGenericSceneBase
{
    [SerializeField]
    private RankPopupControl m_RankPop;
    [SerializeField]
    private Transform m_TopLeft;
    [SerializeField]
    private Transform m_TopImgLeft;
    [SerializeField]
    private Transform m_TopImgMaxLeft;
    [SerializeField] private GameObject m_MapBuildingParent;
    [SerializeField] private Text m_NameText;
    [SerializeField] private Text m_FansText;
    [SerializeField] private Text m_TrickText;
    [SerializeField] private Image RankImage;
    [SerializeField]
    private RectTransform m_Viewport;
    [SerializeField]
    private ScrollRect m_ScrollRect;
    [SerializeField]
    private RectTransform m_ContentTrans;
    [SerializeField]
    private Image m_Starbg;
    [SerializeField]
    private Text m_StarText;
    [SerializeField]
    private Transform m_StarTarget;
    private Canvas m_MapBgCanvas;
    private Vector2 screenSize;

    /// <summary>
    /// Horizontal distance between the two top-left marker transforms, measured in InitMap. The
    /// strip starts this far left of its scene position, and MapAnimation slides it to recordPos.x
    /// + leftDis.
    /// </summary>
    private float leftDis;
    /// <summary>
    /// World position of the building strip as placed in the scene, recorded before InitMap shifts
    /// it.
    /// </summary>
    private Vector3 recordPos;
    /// <summary>
    /// Backing field for IsCanDrag; it also gates every named UI button in
    /// OnButtonClickWithButtonName.
    /// </summary>
    private bool isCanDrag;
    /// <summary>
    /// Stays false until MapAnimation finishes the intro slide, and guards both building-click
    /// handlers.
    /// </summary>
    private bool isCanClickBtn;
    private MapHouseButton[] buttons;
    /// <summary>
    /// Largest absolute local X the strip may have. This 1000 is only a default, because InitMap
    /// replaces it from the content and screen widths.
    /// </summary>
    private float moveLimit = 1000f;
    /// <summary>
    /// Buttons that start locked, plus the contest button. StoreUpdate re-checks only these and
    /// restores their tint once their scene unlocks.
    /// </summary>
    private List<MapHouseButton> lockHouseBtns;
    /// <summary>
    /// Multi-touch setting saved in OnRegister and put back in OnUnRegister.
    /// </summary>
    private bool recordTouch;
    [SerializeField]
    private GraphicRaycaster mapRayCastControl;
    [SerializeField]
    private TallenorPrivacyPolicyButton privacyBtn;

    /// <summary>
    /// Presence of this key in recordStateModel, whatever its value, is what makes RankImage
    /// visible.
    /// </summary>
    private readonly string mapRankBtnKey = "MapRankBtnShowed";
    [Header("每日赠送及")]
    public GameMapUIDailyBonusButton dailyBonusUi;
    public SpecialOfferManager specialOfferUi;
    public DanceChallengeTimeManager danceChallengeTimeManager;
    /// <summary>
    /// Polled by ShowDanceChallengePopup and cleared when the "DanceChallenge" popup closes.
    /// </summary>
    private bool showDanceChallengePopup;
    /// <summary>
    /// Records whether the come-soon popup was opened automatically. A manual open lets its close
    /// chain straight into the challenge popup.
    /// </summary>
    private bool m_AutoChallengeComeSoon;
    /// <summary>
    /// Polled by CheckPreSceneStart and cleared when the "DanceChallengeComeSoon" popup closes.
    /// </summary>
    private bool showDanceChallengeComeSoonPopup;
    /// <summary>
    /// Rank popup currently open. OpenRankPopup refuses to open a second one, and MapAnimation and
    /// CheckRankUpdate wait or skip while it is non-null.
    /// </summary>
    private RankPopupControl curRankCtrl;
    /// <summary>
    /// Last dance building whose build view was opened; while it is set, the back button dismisses
    /// that view instead of leaving the map.
    /// </summary>
    public GameDanceBuildButton m_ShowDanceBuildBtn;
    /// <summary>
    /// Local position of the strip just before a zoom, used to tween back when the dance-selection
    /// popup closes without a choice.
    /// </summary>
    private Vector3 recordMapUiPos = Vector3.zero;
    /// <summary>
    /// Zoom target for the strip, filled by SetTranstionPosAndScale and read by SwitchSceneAnim.
    /// </summary>
    private Vector3 targetUIPos = Vector3.zero;
    private Vector3 targetUIScale = Vector3.one;

    private Vector3 m_LastContentPos;

    /// <summary>
    /// File-name stems passed to GetTexturePersistentDataPath for the big, round and small avatar
    /// PNGs.
    /// </summary>
    private string characterAvatarImagePathForSmall = "characterAvatarImageSamll";
    private string characterAvatarImagePathForBig = "characterAvatarImageBig";
    private string characterAvatarImagePath = "characterAvatarImage";
    /// <summary>
    /// Display sizes applied to the target Image's rect after each avatar file loads; they do not
    /// change the captured pixel sizes.
    /// </summary>
    private Vector2 mAvatarImageSize = new Vector2(95f, 95f);
    private Vector2 mAvatarBigImageSize = new Vector2(220f, 220f);
    private Vector2 mAvatarSmallImageSize = new Vector2(36f, 36f);
    [SerializeField]
    private Image m_avatarImage;
    [SerializeField]
    private Camera m_avatarCamera;

    public GameObject shieldUI;
    public GameObject focusUIParent;
    public GameObject handTipParent;
    public GameObject showBuilding;
    public GameObject showHandPoint;

    /// <summary>
    /// Cleared when the "MainStore" popup closes.
    /// </summary>
    private bool m_MainStoreOpen = true;
    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }
    [Inject]
    public ShapingNameChangeSignal shapingNameChangeSignal { get; set; }
    [Inject]
    public ProgressData progressData { get; set; }
    [Inject]
    public GuideToEnterSceneSignal guideToEnterSceneSignal { get; set; }
    [Inject]
    public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }
    [Inject]
    public RankPopupCloseSignal rankCloseSignal { get; set; }
    /// <summary>
    /// Setting this also enables or disables the privacy button, so that button is unusable
    /// whenever map dragging is locked.
    /// </summary>
    private bool IsCanDrag
    {
        get
        {
            return isCanDrag;
        }
        set
        {
            isCanDrag = value;
            privacyBtn.enabled = isCanDrag;
        }
    }

    /// <summary>
    /// Starts the scene: builds the map and its buttons, shows the name, then decides whether the
    /// rank image is shown.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        lockHouseBtns = new List<MapHouseButton>();
        InitMap();
        InitMapUIs();

        // Level-up state is read before anything else can change it, and it feeds the rank-image
        // decision below.
        bool levelup = RankItemData.Instance.IsLevelup();
        ChangeName(gameGlobalData.curRoleInfos.name);

        // The rank key is created the first time the contest counter is positive or a level-up is
        // pending. Because it is never removed here, the rank image stays visible on every later
        // visit.
        if (recordStateModel.GetInt(TallenorSceneID.Contest.ToString()) > 0 || levelup)
        {
            if (!recordStateModel.HasKey(mapRankBtnKey))
            {
                recordStateModel.SetData(mapRankBtnKey, 0);
            }
        }

        RankImage.gameObject.SetActive(recordStateModel.HasKey(mapRankBtnKey));
    }

    /// <summary>
    /// Multi-touch is turned off while the map is registered; the previous setting is kept so
    /// OnUnRegister can restore it.
    /// </summary>
    protected override void OnRegister()
    {
        base.OnRegister();
        recordTouch = Input.multiTouchEnabled;
        Input.multiTouchEnabled = false;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
        Input.multiTouchEnabled = recordTouch;
    }

    /// <summary>
    /// InitStoryUIs runs before the signals are hooked, so the guide overlay is already hidden if a
    /// guide signal arrives early.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        InitStoryUIs();
        rankCloseSignal.AddListener(RankPopupClose);
        shapingNameChangeSignal.AddListener(ChangeName);
        guideToEnterSceneSignal.AddListener(OnGuideButtonClick);
        storeUpdateSignal.AddListener(StoreUpdate);
        GlobalData.flyRewardIconSignal.AddListener(FlyRewardIconEvent);
    }

    /// <summary>
    /// Unhooks exactly the signals added in AddListeners, and calls the base class last, the
    /// reverse of the order used when adding.
    /// </summary>
    protected override void RemoveListeners()
    {
        rankCloseSignal.RemoveListener(RankPopupClose);
        shapingNameChangeSignal.RemoveListener(ChangeName);
        guideToEnterSceneSignal.RemoveListener(OnGuideButtonClick);
        storeUpdateSignal.RemoveListener(StoreUpdate);
        GlobalData.flyRewardIconSignal.RemoveListener(FlyRewardIconEvent);
        base.RemoveListeners();
    }

    /// <summary>
    /// Decides whether to show the "challenge coming soon" popup. It returns false once a challenge
    /// wait time exists. For users already flagged Update3NewUser it needs the first-time flow
    /// finished, at least 2 sessions and a game duration of 20 or more. An unflagged user is
    /// flagged here as a side effect, so from then on the stricter session test applies.
    /// </summary>
    private bool NeedShowDanceChallengeComeSoonPopup()
    {
        if (recordStateModel.WaitTimeForDanceChallenge) return false;

        if (recordStateModel.Update3NewUser)
        {
            if (!GlobalRecordModel.FirstTimeFlowOver) return false;
            if (GlobalRecordModel.SessionNumber >= 2 && GlobalRecordModel.GameDuration >= 20)
            {
                return true;
            }
        }
        else
        {
            // The flag is set even when the next line returns false, so a user still in the
            // first-time flow is moved onto the first branch for later calls.
            recordStateModel.Update3NewUser = true;
            // 会从新手教程中退出进入这里 记录新流程
            if (!GlobalRecordModel.FirstTimeFlowOver) return false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when a wait time is set, the challenge popup has not been shown, and
    /// DanceChallengeTime is now or in the past. For example, with the time set to 10:00 and the
    /// clock at 10:00:01 the span is -1 s, so the result is true.
    /// </summary>
    private bool NeedShowDanceChallengePopup()
    {
        if (recordStateModel.IsDanceChallengeShowed) return false;
        if (!recordStateModel.WaitTimeForDanceChallenge) return false;

        TimeSpan timeSpan = recordStateModel.DanceChallengeTime - System.DateTime.Now;
        if (timeSpan.TotalSeconds <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Public entry point; it does nothing while any popup is showing, so the challenge never
    /// stacks on another popup.
    /// </summary>
    public void TryToShowDanceChallengePopup()
    {
        if (NeedShowDanceChallengePopup() && !TallenorMainController.isPopupShowing)
        {
            StartCoroutine(ShowDanceChallengePopup());
        }
    }
                        
    /// <summary>
    /// Shows the challenge popup and waits each frame until its close clears
    /// showDanceChallengePopup. It then grants one ticket, sets the challenge flags and plays the
    /// ticket fly animation. Afterwards it either goes straight to the contest scene or marks the
    /// map's contest "new" label.
    /// </summary>
    private IEnumerator ShowDanceChallengePopup()
    {
        showDanceChallengePopup = true;
        TallenorMainController.ShowPopup("GameDanceChallengePopup", IModalMaskType.NonMasked);
        while (showDanceChallengePopup)
        {
            yield return new WaitForEndOfFrame();
        }
        // The ticket count rises before the fly animation, so the UpdateRank call at the
        // animation's end shows the new total.
        recordStateModel.ContestTickets += 1;
        recordStateModel.IsDanceChallengeShowed = true;
        recordStateModel.Update3NewUser = true;
        recordStateModel.CanChallenge = true;

        DailyRewardItemData data = new DailyRewardItemData();
        data.type = DailyRewardType.Ticket;
        data.count = 1;
        data.itemIcon = "daily_Bonus_ticket";
        yield return StartCoroutine(ShowFlyRewardEffect(data));
        // When the player came from the dance challenge, the scene is left at once and
        // MapEnterContest is not set.
        if (gameGlobalData.IsFromDanceChallenge)
        {
            TallenorMainController.EnterScene(TallenorSceneID.Contest);
            yield break;
        }
        recordStateModel.MapEnterContest = true;
        SetBattleNewLable();
    }

    /// <summary>
    /// Stores whether the open was automatic before showing the popup, because the close handler
    /// reads it.
    /// </summary>
    public void ShowDanceChallengeComeSoonPopup(bool auto)
    {
        m_AutoChallengeComeSoon = auto;
        TallenorMainController.ShowPopup("GameDanceChallengeComeSoonPopup", IModalMaskType.NonMasked);
    }

    /// <summary>
    /// Runs the pre-start checks in a fixed order: wait for the scene lock, then the come-soon
    /// popup, then the challenge popup, then the base checks, then task status with task-start
    /// analytics, then the scene-enter dialogue. Only after all of these does it call OnSceneStart,
    /// which begins the map animation.
    /// </summary>
    protected override IEnumerator CheckPreSceneStart()
    {
        AddSceneLock();
        // Polls until m_SceneLock is cleared, so none of the popups below open while the scene is
        // still locked.
        while (m_SceneLock)
        {
            yield return new WaitForEndOfFrame();
        }

        if (NeedShowDanceChallengeComeSoonPopup())
        {
            showDanceChallengeComeSoonPopup = true;
            ShowDanceChallengeComeSoonPopup(true);
            while (showDanceChallengeComeSoonPopup)
            {
                yield return new WaitForEndOfFrame();
            }

            // The countdown display starts only after the come-soon popup has closed.
            danceChallengeTimeManager.ShowDanceChallengeTime();
        }

        if (NeedShowDanceChallengePopup())
        {
            yield return StartCoroutine(ShowDanceChallengePopup());
        }

        yield return StartCoroutine(ProcessBeforeSceneCheck());

        // Reset before CheckTaskStatus, so after the call the flag reflects only this scene entry.
        gameGlobalData.m_IsNewTaskOnSceneEnter = false;
        yield return StartCoroutine(CheckTaskStatus());
        if (gameGlobalData.m_IsNewTaskOnSceneEnter)
        {

            List<TaskRecordData> taskRecordDatas = taskStateModel.GetAvailableTasksBySceneId(GlobalData.CurSceneID);

            // Logs a task-started event for each task available in this scene, passing whether an
            // enter-scene task is currently set.
            for (int i = 0; i < taskRecordDatas.Count; i++)
            {
                GameFlurry.TaskStartedDeltaDNA(taskRecordDatas[i], GameTaskManager.enterSceneTask != null);
            }
        }

        yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_SceneEnter));

        //这里说是只有当地场景调用
        recordStateModel.StoryMissionRecord = -1;

        OnSceneStart();
    }

    /// <summary>
    /// Starts the intro slide and the rank-refresh loop as separate coroutines that run side by
    /// side.
    /// </summary>
    protected override void OnSceneStart()
    {
        base.OnSceneStart();
        Debug.LogError("~~~~~~~~recordStateModel.CurDialogueID : " + recordStateModel.CurDialogueID);
        StartCoroutine(MapAnimation());
        StartCoroutine(CheckRankUpdate());
    }

    /// <summary>
    /// Switches the character to the map animator before the avatar capture poses it.
    /// </summary>
    protected override void initCharacter()
    {
        base.initCharacter();
        m_CurRole.Animation.SetAnimatorController("MapAnimator");

        StartCoroutine(TakeCharacterAvatarImage());
    }

    /// <summary>
    /// Removes the avatar camera and drops the avatar sprite before the base class ends the scene.
    /// </summary>
    protected override void PlayEnd()
    {
        if (m_avatarCamera != null)
            Destroy(m_avatarCamera.gameObject);

        if (m_avatarImage != null && m_avatarImage.sprite != null)
            m_avatarImage.sprite = null;

        base.PlayEnd();
    }

    /// <summary>
    /// Central close handler. It sets or clears the flags that the waiting coroutines poll, and
    /// refreshes UI for particular popups. For every key it ends by re-enabling the map raycaster,
    /// which undoes the disables made when the profile and video popups opened.
    /// </summary>
    protected override void OnPopupClose(string key)
    {
        base.OnPopupClose(key);
        if (key == "RoleSelectPopup")
        {
            m_NameText.text = gameGlobalData.GetRoleConfigID(gameGlobalData.GetRoleId());
        }
        else if (key == "DanceVideoFullScreenPopup" || key == "DanceVideoPopup" || key == "DanceVideoPopupTimeOver")
        {
            TallenorAudio.PlayBgMusic(gameGlobalData.GetSceneBG(gameGlobalData.CurSceneID));
        }
        else if (key == "TicketCollectPopup")
        {
            m_CollectTicketShowed = true;
        }
        else if (key == "TopDancer")
        {
            m_TopDancersShowed = true;
            UpdateRank();
        }
        else if (key == "ReportCard")
        {
            m_ReportCardShowed = true;
        }
        else if (key == "ChooseSemester")
        {
            m_ChooseSemesterShowed = true;
            GameTaskManager.Instance.UpdatePopupUis();
            UpdateDanceBuildStatus();
        }
        else if (key == "MapSelectDancePopup")
        {
            // No dance was picked in the selection popup, so the zoom from SwitchSceneAnim is
            // reversed over 0.8 s. Drag, clicks and scrolling come back only when that tween ends.
            if (GlobalData.curEnterDanceType == DanceType.None)
            {
                LeanTween.scale(m_MapBuildingParent, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveLocal(m_MapBuildingParent, recordMapUiPos, 0.8f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.delayedCall(0.8f, () =>
                {
                    RankPopupClose();
                });
            }
        }
        else if (key == "MainStore")
        {
            m_MainStoreOpen = false;
        }
        else if (key == "DanceChallenge")
        {
            showDanceChallengePopup = false;
        }
        else if (key == "DanceChallengeComeSoon")
        {
            showDanceChallengeComeSoonPopup = false;
            // A come-soon popup opened by the player chains into the challenge popup if it is due
            // and no other popup is showing; an automatic open does not, because
            // CheckPreSceneStart handles that case itself.
            if (NeedShowDanceChallengePopup() && !m_AutoChallengeComeSoon && !TallenorMainController.isPopupShowing)
            {
                StartCoroutine(ShowDanceChallengePopup());
            }
        }
        else if (key == "BeTheStar")
        {
            m_TotheBestPopOpen = false;
        }
        mapRayCastControl.enabled = true;
    }

    /// <summary>
    /// Restores dragging, building clicks and scrolling. It is used both by the rank-close signal
    /// and after the un-zoom tween.
    /// </summary>
    private void RankPopupClose()
    {
        IsCanDrag = true;
        isCanClickBtn = true;
        m_ScrollRect.enabled = true;
    }

    /// <summary>
    /// Shows star progress. originStar uses -1 as "not captured yet", so the current star count is
    /// copied only once. For example, originStar 2 and maxStar 3 give "2 / 3" and a fill of 0.667.
    /// </summary>
    private void InitStarProcess()
    {
        if (progressData.originStar == -1)
        {
            progressData.originStar = recordStateModel.currentStar;
        }
        m_StarText.text = string.Format("{0} / {1}", progressData.originStar.ToString(), recordStateModel.maxStar.ToString());
        m_Starbg.fillAmount = progressData.originStar * 1.0f / recordStateModel.maxStar;
    }

    /// <summary>
    /// Measures the layout, sizes the viewport to the canvas and computes the scroll limit. For
    /// example, a content width of 3000 and a screen width of 1334 give |1666| * 0.5 + 175 = 1008.
    /// </summary>
    private void InitMap()
    {
        UpdateRank();
        leftDis = Mathf.Abs(m_TopImgLeft.position.x - m_TopLeft.position.x);
        recordPos = m_MapBuildingParent.transform.position;
        m_MapBgCanvas = m_ScrollRect.GetComponentInParent<Canvas>();
        screenSize = m_MapBgCanvas.GetComponent<RectTransform>().GetSize();
        m_Viewport.SetSize(screenSize);
        moveLimit = Math.Abs(m_ContentTrans.GetWidth() - screenSize.x) * 0.5f + 175;
        // Every scroll change clamps the strip through OnScrollValueChange.
        m_ScrollRect.onValueChanged.AddListener(OnScrollValueChange);

        // The strip starts leftDis to the left, with y and z forced to 0. MapAnimation then moves
        // it to recordPos.x + leftDis, a slide of twice leftDis.
        m_MapBuildingParent.transform.position = new Vector3(recordPos.x - leftDis, 0, 0);
    }   

    /// <summary>
    /// Refreshes the fan and ticket labels. Tickets show "x 99+" when the unlimited-tickets item is
    /// owned or the count is over 99: 150 becomes "x 99+", while 7 becomes "x 7".
    /// </summary>
    private void UpdateRank()
    {
        m_FansText.gameObject.SetActive(true);
        m_FansText.text = string.Format("x {0}", recordStateModel.CharacterFans);

        m_TrickText.gameObject.SetActive(true);
        if (GlobalData.IsPurchased(TallenorStoreID.UnlimitedTickets) || recordStateModel.ContestTickets > 99)
        {
            m_TrickText.text = string.Format("x {0}", "99+");
        }
        else
        {
            m_TrickText.text = string.Format("x {0}", recordStateModel.ContestTickets);
        }

    }

    /// <summary>
    /// Wires the building buttons. Locked scenes get every child Image tinted to 150/255 grey and
    /// are recorded. The contest button is recorded without a tint, so StoreUpdate also whitens it
    /// once its scene is unlocked.
    /// </summary>
    private void InitMapUIs()
    {
        SetBattleNewLable();
        buttons = m_MapBuildingParent.GetComponentsInChildren<MapHouseButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onButtonClick = OnMapButtonClick;
            if (gameGlobalData.IsSceneLock(buttons[i].m_SceneID))
            {
                Image[] tempImgs = buttons[i].GetComponentsInChildren<Image>();
                foreach (Image tempImg in tempImgs)
                {
                    tempImg.color = new Color32(150, 150, 150, 255);
                }
                lockHouseBtns.Add(buttons[i]);
            }
            else if (buttons[i].m_SceneID == TallenorSceneID.Contest)
            {
                lockHouseBtns.Add(buttons[i]);
            }
        }
        // Dance buildings get their own click handler, and their locked look comes from class
        // status rather than scene lock.
        GameDanceBuildButton[] tempDanceButtons = m_MapBuildingParent.GetComponentsInChildren<GameDanceBuildButton>();
        for (int i = 0; i < tempDanceButtons.Length; i++)
        {
            tempDanceButtons[i].onButtonClick = OnMapDanceButtonClick;
        }
        UpdateDanceBuildStatus();
    }

    /// <summary>
    /// Marks each dance building with true when its class status is -1, the same value
    /// OnMapButtonClick treats as needing a purchase.
    /// </summary>
    private void UpdateDanceBuildStatus()
    {
        GameDanceBuildButton[] tempDanceButtons = m_MapBuildingParent.GetComponentsInChildren<GameDanceBuildButton>();
        for (int i = 0; i < tempDanceButtons.Length; i++)
        {
            tempDanceButtons[i].SetBuildStatus(recordStateModel.GetClassStatus(tempDanceButtons[i].m_DanceType) == -1);
        }
    }

    /// <summary>
    /// Every named button is ignored while dragging is disabled, which covers the intro slide and
    /// zoom transitions.
    /// </summary>
    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        if (!IsCanDrag) return;

        base.OnButtonClickWithButtonName(button,pButtonName);

        switch (pButtonName)
        {
            case "OpenProfile":
                TallenorMainController.ShowPopup("ProfilePopup", IModalMaskType.Masked);
                // The map raycaster stays off until OnPopupClose re-enables it, so the map cannot
                // be clicked behind the popup.
                mapRayCastControl.enabled = false;
                break;
            case "rankbutton":
                OpenRankPopup();
                break;
            case "videobutton":
                TallenorMainController.ShowPopup("Map_Video", IModalMaskType.Masked);
                mapRayCastControl.enabled = false;
                break;
            case "MapStore":
                TallenorMainController.Instance.ShowMainStorePopup(button.transform.position, TallenorStoreID.FullVersion);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "Map MainStore";
                break;
            case "MapStore_build":
                StoreFlurryManager.mainStoreName = "Building_Main Store";
                TallenorMainController.Instance.ShowMainStorePopup(button.transform.position, TallenorStoreID.FullVersion);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "Map MainStore";

                break;
            case "ContestGod":
                GlobalData.ContestGod = true;
                TallenorMainController.EnterScene(TallenorSceneID.Contest);
                break;
            case "Debug":
                TallenorMainController.EnterScene(TallenorSceneID.GOD);
                break;
        }
    }

    /// <summary>
    /// Opens at most one rank popup at a time; curRankCtrl must be null first.
    /// </summary>
    private void OpenRankPopup()
    {
        if (curRankCtrl != null) return;
        curRankCtrl = RankPopupControl.CreateRankPopup();
    }

    /// <summary>
    /// Checks run in this order. For the Show scene without a full purchase: if there are no show
    /// tasks, a no-task popup opens; if tasks exist but none is available, a check popup opens and
    /// the first task's mini popup follows 0.5 s later. A dance studio or dressup scene whose class
    /// status is -1 opens that dance's mini store. Every other case zooms and switches scene.
    /// </summary>
    private void OnMapButtonClick(MapHouseButton button)
    {
        if (!isCanClickBtn) return;

        if (button.m_SceneID == TallenorSceneID.Show && !GlobalData.IsPurchased(TallenorStoreID.FullVersion) && !GlobalData.IsPurchased(TallenorStoreID.FullGame))
        {
            if (GameTaskManager.Instance.GetShowTask.Count < 1)
            {
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = button.name;
                TallenorMainController.ShowPopup("MapCheckShowNoTaskPopup", IModalMaskType.NonMasked);

                return;
            }
            else if (!GameTaskManager.Instance.IsShowTaskAvailable)
            {
                TallenorMainController.ShowPopup("MapCheckShowPopup", IModalMaskType.NonMasked);
                LeanTween.delayedCall(0.5f, () =>
                {
                    GameTaskManager.Instance.ShowMiniTaskPopup(GameTaskManager.Instance.GetShowTask[0]);
                });
                return;
            }
        }

        if (button.m_SceneID == TallenorSceneID.DanceStudioBallet || button.m_SceneID == TallenorSceneID.DressupBallet)
        {
            if (recordStateModel.GetClassStatus(DanceType.Ballet) == -1)
            {
                TallenorMainController.Instance.ShowMiniStorePopup(GlobalData.GetStoreIdByDance(DanceType.Ballet), TallenorMiniStoreOpenType.ItemClickMiniStore);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "MapBuild_" + GameFlurry.GetSceneFlurryName(button.m_SceneID);
                return;
            }
        }
        else if (button.m_SceneID == TallenorSceneID.DanceStudioHiphop || button.m_SceneID == TallenorSceneID.DressupHiphop)
        {
            if (recordStateModel.GetClassStatus(DanceType.Hiphop) == -1)
            {
                TallenorMainController.Instance.ShowMiniStorePopup(GlobalData.GetStoreIdByDance(DanceType.Hiphop), TallenorMiniStoreOpenType.ItemClickMiniStore);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "MapBuild_" + GameFlurry.GetSceneFlurryName(button.m_SceneID);
                return;
            }
        }
        else if (button.m_SceneID == TallenorSceneID.DanceStudioJazz || button.m_SceneID == TallenorSceneID.DressupJazz)
        {
            if (recordStateModel.GetClassStatus(DanceType.Jazz) == -1)
            {
                TallenorMainController.Instance.ShowMiniStorePopup(GlobalData.GetStoreIdByDance(DanceType.Jazz), TallenorMiniStoreOpenType.ItemClickMiniStore);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "MapBuild_" + GameFlurry.GetSceneFlurryName(button.m_SceneID);
                return;
            }
        }
        else if (button.m_SceneID == TallenorSceneID.DanceStudioLatin || button.m_SceneID == TallenorSceneID.DressupLatin)
        {
            if (recordStateModel.GetClassStatus(DanceType.Latin) == -1)
            {
                TallenorMainController.Instance.ShowMiniStorePopup(GlobalData.GetStoreIdByDance(DanceType.Latin), TallenorMiniStoreOpenType.ItemClickMiniStore);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "MapBuild_" + GameFlurry.GetSceneFlurryName(button.m_SceneID);
                return;
            }
        }

        // The zoom target must be set before SwitchSceneAnim reads it. Scrolling is disabled so a
        // drag cannot fight the tween.
        SetTranstionPosAndScale(button.m_SceneID);
        m_ScrollRect.enabled = false;
        StartCoroutine(SwitchSceneAnim(button));
    }

    /// <summary>
    /// Opens the dance building's build view and remembers it so the back button can close it.
    /// </summary>
    private void OnMapDanceButtonClick(GameDanceBuildButton button)
    {
        if (!isCanClickBtn) return;
        StartCoroutine(button.ShowBuild());
        m_ShowDanceBuildBtn = button;
    }

    /// <summary>
    /// While a build view is open, back closes that view instead of running the base back
    /// behaviour. m_ShowDanceBuildBtn is never cleared here, so every later back press keeps being
    /// routed to that building.
    /// </summary>
    protected override void OnBackButtonClick()
    {
        if(m_ShowDanceBuildBtn != null)
        {
            m_ShowDanceBuildBtn.ClickScreenMask();
            return;
        }

        base.OnBackButtonClick();
    }

    /// <summary>
    /// Guide-driven version of a building click, looked up by scene id. It applies the same
    /// Show-scene gating but skips the isCanClickBtn guard and the dance-class purchase checks. The
    /// button array is re-read, and the loop stops after the first match.
    /// </summary>
    private void OnGuideButtonClick(TallenorSceneID sceneID)
    {
        buttons = m_MapBuildingParent.GetComponentsInChildren<MapHouseButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].m_SceneID == sceneID)
            {

                if (sceneID == TallenorSceneID.Show && !GlobalData.IsPurchased(TallenorStoreID.FullVersion) && !GlobalData.IsPurchased(TallenorStoreID.FullGame))
                {
                    if (GameTaskManager.Instance.GetShowTask.Count < 1)
                    {
                        GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                        GameFlurry.m_CurStoreItem = buttons[i].name;
                        TallenorMainController.ShowPopup("MapCheckShowNoTaskPopup", IModalMaskType.NonMasked);
                        break;
                    }
                    else if (!GameTaskManager.Instance.IsShowTaskAvailable)
                    {
                        TallenorMainController.ShowPopup("MapCheckShowPopup", IModalMaskType.NonMasked);
                        LeanTween.delayedCall(0.5f, () =>
                        {
                            GameTaskManager.Instance.ShowMiniTaskPopup(GameTaskManager.Instance.GetShowTask[0]);
                        });

                        break;
                    }
                }

                SetTranstionPosAndScale(sceneID);
                m_ScrollRect.enabled = false;
                StartCoroutine(SwitchSceneAnim(buttons[i]));
                break;
            }
        }
    }

    protected override void OnLoadingFinished()
    {
        // Logs the map-enter step of the first-time flow only while FlowStep is below 6.
        if (recordStateModel.FlowStep < 6)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_30_Map_enter");
        }
        base.OnLoadingFinished();

        // Allows a ConsentData object in the scene, if one exists, to show its consent prompt now
        // that loading has finished.
        ConsentData cd = UnityEngine.Object.FindObjectOfType<ConsentData>();
        if (cd != null)
        {
            cd.m_CanShowConsent = true;
        }
    }




    /// <summary>
    /// Blocks touch, drag and scrolling for the 2.5 s intro slide, then re-enables them. It then
    /// branches on FlowStep: below 6 starts the Show guide; exactly 6 waits for the rank popup and
    /// then checks the semester; 7 or more checks the semester, opens and waits for the rank popup,
    /// then starts offers, bonuses and generic tasks.
    /// </summary>
    private IEnumerator MapAnimation()
    {
        TallenorMainController.Instance.TouchEnable = false;
        IsCanDrag = false;
        m_ScrollRect.enabled = false;

        LeanTween.moveX(m_MapBuildingParent.gameObject, recordPos.x + leftDis, 2.5f).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(2.5f);
        // Clears the main camera's render target once the slide has finished.
        UnityEngine.Camera.main.targetTexture = null;

        TallenorMainController.Instance.TouchEnable = true;
        IsCanDrag = true;
        isCanClickBtn = true;
        m_ScrollRect.enabled = true;
        if (recordStateModel.FlowStep < 6)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_31_Performance_invitaiton");
            StartCoroutine(StartFtueToShow());
        }
        else if (recordStateModel.FlowStep < 7)
        {
            // During step 6 any open rank popup is waited out before the semester check. In the
            // later flow the rank popup opens after the semester check and is waited out before
            // the offers start.
            yield return new WaitForEndOfFrame();

            while (curRankCtrl!=null)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return StartCoroutine(CheckNewSemester());
            if (RankItemData.Instance.isLevelup)
            {
                OpenRankPopup();
            }
        }
        else
        {
            yield return StartCoroutine(CheckNewSemester());

            if (RankItemData.Instance.isLevelup)
            {
                OpenRankPopup();
            }

            yield return new WaitForEndOfFrame();

            while (curRankCtrl!=null)
            {
                yield return new WaitForEndOfFrame();
            }

            specialOfferUi.StartCheckProgress();
            dailyBonusUi.StartCheckProgress();
            // The one-time special offer appears only at semester 4, and the "showedSP" key stops
            // it from repeating.
            if (recordStateModel.CurSemester == 4 && !recordStateModel.HasKey("showedSP"))
            {
                specialOfferUi.ShowSpecialOfferOnOneYearFinished();
                recordStateModel.SetData("showedSP", 1);
            }

            GameTaskManager.Instance.StartAddGenericTask();
        }

        if (!gameGlobalData.isSkipStory)
        {
            gameGlobalData.showSceneComplete = false;
        }

        // Runs on every branch once the intro has finished.
        taskStateModel.ResumeBuggedMission();
    }


    /// <summary>
    /// Runs after a store purchase updates. Recorded buttons whose scene is now unlocked get full
    /// white tint, and dance buildings are refreshed. Owning unlimited tickets forces the stars to
    /// 3 / 3 with a full bar.
    /// </summary>
    private void StoreUpdate()
    {
        for (int i = 0; i < lockHouseBtns.Count; i++)
        {
            if (!gameGlobalData.IsSceneLock(lockHouseBtns[i].m_SceneID))
            {
                Image[] tempImgs = lockHouseBtns[i].GetComponentsInChildren<Image>();
                foreach (Image tempImg in tempImgs)
                {
                    tempImg.color = new Color32(255, 255, 255, 255);
                }
            }
        }
        UpdateDanceBuildStatus();
        TallenorStoreID chaseId = TallenorStoreID.UnlimitedTickets;
        if (gameGlobalData.IsPurchased(chaseId))
        {
            recordStateModel.currentStar = 3;
            recordStateModel.maxStar = 3;

            m_StarText.text = string.Format("{0} / {1}", recordStateModel.currentStar.ToString(), recordStateModel.maxStar.ToString());
            m_Starbg.fillAmount = 1;
        }
    }

    /// <summary>
    /// Turns off the EventSystem while the strip zooms toward its target, then turns it back on.
    /// The zoom is skipped when the strip is already at the target; otherwise it waits 1 s, longer
    /// than the 0.8 s tween. For Show, it picks a ready show task or opens the dance-selection
    /// popup and stays on the map.
    /// </summary>
    private IEnumerator SwitchSceneAnim(MapHouseButton button)
    {
        EventSystem pCurEventSys = EventSystem.current;
        if (pCurEventSys != null)
        {
            pCurEventSys.enabled = false;
        }
        IsCanDrag = false;

        // Saved so that closing the dance-selection popup can tween the strip back to this
        // position.
        recordMapUiPos = m_MapBuildingParent.transform.localPosition;

        if (!m_MapBuildingParent.transform.localPosition.Equals(targetUIPos))
        {
            LeanTween.scale(m_MapBuildingParent, targetUIScale, 0.8f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocal(m_MapBuildingParent, targetUIPos, 0.8f).setEase(LeanTweenType.easeOutQuad);
            yield return new WaitForSeconds(1f);
        }


        if (pCurEventSys != null)
        {
            pCurEventSys.enabled = true;
        }
        TallenorSceneID sceneId = button.m_SceneID;
        GameFlurry.m_CurSceneEntryFrom = SceneEntryFrom.From_Map_Click;
        // Clears any enter-scene task, so an entry from a map click never carries one over.
        GameTaskManager.enterSceneTask = null;
        if (sceneId == TallenorSceneID.Show)
        {
            if (GameTaskManager.Instance.GetShowTask.Count > 0)
            {
                List<TaskRecordData> pShowTasks = GameTaskManager.Instance.GetShowTask;
                TaskRecordData pRandomTask = null;
                foreach (TaskRecordData pTask in pShowTasks)
                {
                    bool isComplete = true;
                    // Check lines are scanned in order, and reaching a Show line stops the scan
                    // with isComplete still true, so only earlier lines count. For example,
                    // [Makeup done, Show, Spa not done] counts as complete, while [Makeup not
                    // done, Show] does not.
                    foreach (TaskCheckLine checkLine in pTask.checkList)
                    {
                        if (checkLine.sceneId == TallenorSceneID.Show)
                        { break; }

                        if (!checkLine.isCompleted)
                        {
                            isComplete = false;
                            break;
                        }
                    }

                    if (isComplete)
                    {
                        pRandomTask = pTask;
                        break;
                    }
                }
                if (pRandomTask == null)
                {
                    // No ready task was found: the dance-selection popup is created and the scene
                    // is not left. Closing it with DanceType.None reverses the zoom.
                    GlobalData.curEnterDanceType = DanceType.None;
                    TallenorLoad.Instantiate("MapSelectDancePopup", null);
                    yield break;
                }
                else
                {
                    // The first ready task decides which dance the Show scene uses.
                    GlobalData.curEnterDanceType = pRandomTask.curDanceType;
                }
            }
            else
            {
                GlobalData.curEnterDanceType = DanceType.None;
                TallenorLoad.Instantiate("MapSelectDancePopup", null);
                yield break;
            }
        }
        else if (sceneId == TallenorSceneID.Club)
        {
            // The club scene picks a random NPC before it is entered.
            gameGlobalData.RandomClubNPC();
        }
        TallenorMainController.EnterScene(sceneId);
    }

    /// <summary>
    /// Sets a zoom of 2x and a fixed local target for each known scene; paired dance studio and
    /// dressup scenes share one target. An unknown id changes nothing, so the previous target, or
    /// zero position and unit scale at first, is kept.
    /// </summary>
    private void SetTranstionPosAndScale(TallenorSceneID sceneID)
    {
        switch (sceneID)
        {
            case TallenorSceneID.DressupBallet:
            case TallenorSceneID.DanceStudioBallet:
                targetUIScale = Vector3.one*2;
                targetUIPos = new Vector3(1916, -310, 0);
                break;
            case TallenorSceneID.Makeup:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(1940, 110, 0);
                break;
            case TallenorSceneID.Clinic:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(1600, 380, 0);
                break;
            case TallenorSceneID.Show:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(1140, -180, 0);
                break;
            case TallenorSceneID.DressupJazz:
            case TallenorSceneID.DanceStudioJazz:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(910, 390, 0);
                break;
            case TallenorSceneID.DressupHiphop:
            case TallenorSceneID.DanceStudioHiphop:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(-50, -340, 0);
                break;
            case TallenorSceneID.Contest:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(0, 265, 0);
                break;
            case TallenorSceneID.Hairsalon:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(-720, -130, 0);
                break;
            case TallenorSceneID.DressupLatin:
            case TallenorSceneID.DanceStudioLatin:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(-960, 220, 0);
                break;
            case TallenorSceneID.Spa:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(-1210, -380, 0);
                break;
            case TallenorSceneID.Gym:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(-1600, -60, 0);
                break;
            case TallenorSceneID.Club:
                targetUIScale = Vector3.one * 2;
                targetUIPos = new Vector3(-2000, -330, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Keeps the strip's local X within ±moveLimit after every scroll change. For example, with
    /// moveLimit 1008 an X of 1100 snaps to 1008 and -1200 snaps to -1008.
    /// </summary>
    private void OnScrollValueChange(Vector2 value)
    {

        if (m_MapBuildingParent.transform.localPosition.x > moveLimit)
        {
            m_MapBuildingParent.transform.SetLocal_X(moveLimit);
        }
        else if (m_MapBuildingParent.transform.localPosition.x < -moveLimit)
        {
            m_MapBuildingParent.transform.SetLocal_X(-moveLimit);
        }
    }

    private void ChangeName(string name)
    {
        m_NameText.text = name;
    }

    /// <summary>
    /// Builds the avatar file path as persistentDataPath + "/" + name + "_gymgirl.png".
    /// </summary>
    public string GetTexturePersistentDataPath(string pTextureName)
    {
        string pFilePath = Application.persistentDataPath + "/" + string.Format("{0}_{1}", pTextureName, "gymgirl") + ".png";
        return pFilePath;
    }

    //保存图片到本地
    public void SaveTextureToPersistentDataPath(Texture2D pTargetTexture, string pTextureName)
    {
        // Encodes the texture's CPU-side pixels as PNG and overwrites any file already at that
        // path.
        byte[] pImageBytes = pTargetTexture.EncodeToPNG();
        System.IO.File.WriteAllBytes(GetTexturePersistentDataPath(pTextureName), pImageBytes);
    }

    /// <summary>
    /// Puts the character on the "Role" layer, aims the avatar camera and freezes dynamic bones for
    /// a frame. It captures a 220 px image, saved as big, then cuts it to a radius-110 circle and
    /// saves it as the regular avatar. An 80 px capture cut to radius 40 becomes the small avatar.
    /// Finally it loads the regular one into the UI and restores animation, layers, visibility and
    /// bones.
    /// </summary>
    public IEnumerator TakeCharacterAvatarImage()
    {
        roleControl.CurRole.gameObject.SetActive(true);
        Transform[] objs = roleControl.CurRole.GetComponentsInChildren<Transform>();
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].gameObject.layer = LayerMask.NameToLayer("Role");
        }
        m_avatarCamera.gameObject.SetActive(true);

        List<string> ids = roleControl.CurRole.Dress.GetDressIdsByCategory("hair");
        //修正 999 10001 发型头发不是特别突出的问题
        if (ids[0] == "hair_004_001")
        {
            //carmera pos Y ->1.1f
            m_avatarCamera.transform.localPosition = new Vector3(0, 1.1f, 0.43f);
        }
        else
        {
            m_avatarCamera.transform.localPosition = new Vector3(0, 1.085f, 0.43f);
        }
        
        // Turns the camera round 180° so it looks back at the character's face.
        m_avatarCamera.transform.localEulerAngles = new Vector3(0, 180, 0);

        // Dynamic bones are disabled for the capture and re-enabled at the end; the frame wait
        // lets the disable take effect first.
        DynamicBone[] bones = m_CurRole.GetComponentsInChildren<DynamicBone>();
        if (bones != null && bones.Length > 0)
        {
            for (int i = 0; i < bones.Length; i++)
            {
                bones[i].enabled = false;
            }
            yield return new WaitForEndOfFrame();
        }
        // Plays the face pose and waits a frame, so the capture shows that pose.
        m_CurRole.Animation.Play("face_standby");
        yield return new WaitForEndOfFrame();

        Texture2D pTex = CaptureAlphaScreenBySize(m_avatarCamera, new Rect(0, 0, 220, 220));
        SaveTextureToPersistentDataPath(pTex, characterAvatarImagePathForBig);

        for (int i = 0; i < pTex.width; i++)
        {
            for (int j = 0; j < pTex.height; j++)
            {
                // A pixel is made transparent when its squared distance from the centre is greater
                // than 110². For example, corner (0,0) gives 110²+110² = 24200 > 12100, so it is
                // cleared, while (110,0) gives exactly 12100 and is kept.
                if (Vector2.SqrMagnitude(new Vector2(pTex.width * 0.5f, pTex.height * 0.5f) - new Vector2(i, j)) > 110 * 110)
                {
                    Color temp = pTex.GetPixel(i, j);
                    temp.a = 0;
                    pTex.SetPixel(i, j, temp);
                }
            }
        }
        SaveTextureToPersistentDataPath(pTex, characterAvatarImagePath);

        // A fresh, smaller render rather than a downscale of the big one, masked below with a
        // radius of 40.
        Texture2D pSmallTex = CaptureAlphaScreenBySize(m_avatarCamera, new Rect(0, 0, 80, 80));

        for (int i = 0; i < pSmallTex.width; i++)
        {
            for (int j = 0; j < pSmallTex.height; j++)
            {
                if (Vector2.SqrMagnitude(new Vector2(pSmallTex.width * 0.5f, pSmallTex.height * 0.5f) - new Vector2(i, j)) > 40 * 40)
                {
                    Color temp = pSmallTex.GetPixel(i, j);
                    temp.a = 0;
                    pSmallTex.SetPixel(i, j, temp);
                }
            }
        }
        SaveTextureToPersistentDataPath(pSmallTex, characterAvatarImagePathForSmall);
        // Loads the just-saved round avatar into m_avatarImage.
        SetAvatarImage();

        yield return new WaitForEndOfFrame();
        // Switches back to the standby animation and then stops it before the character is hidden.
        m_CurRole.Animation.Play("du_standby");
        yield return new WaitForEndOfFrame();
        m_CurRole.Animation.Stop();

        Transform[] roleObjs = roleControl.CurRole.GetComponentsInChildren<Transform>();
        for (int i = 0; i < roleObjs.Length; i++)
        {
            // Layers go back to "Default" and the role and camera are hidden, undoing the setup at
            // the start.
            roleObjs[i].gameObject.layer = LayerMask.NameToLayer("Default");
        }
        roleControl.CurRole.gameObject.SetActive(false);
        m_avatarCamera.gameObject.SetActive(false);

        if (bones != null && bones.Length > 0)
        {
            for (int i = 0; i < bones.Length; i++)
            {
                bones[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Returns early when this object is inactive in the hierarchy, because the file load runs as a
    /// coroutine on this object.
    /// </summary>
    public void SetAvatarImage(Image pImage = null)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        string pAvatarImagePath = GetTexturePersistentDataPath(characterAvatarImagePath);
        StartCoroutine(ProcessDownloadImage(pAvatarImagePath, ProcessAvatarImageDownload, pImage, mAvatarImageSize));
    }

    /// <summary>
    /// Same as SetAvatarImage but loads the big file at 220x220, and it has no check that the
    /// object is active.
    /// </summary>
    public void SetBigAvatarImage(Image pImage = null)
    {
        string pAvatarImagePath = GetTexturePersistentDataPath(characterAvatarImagePathForBig);
        StartCoroutine(ProcessDownloadImage(pAvatarImagePath, ProcessAvatarImageDownload, pImage, mAvatarBigImageSize));
    }

    public void SetSmallAvatarImage(Image pImage = null)
    {
        string pAvatarImagePath = GetTexturePersistentDataPath(characterAvatarImagePathForSmall);
        StartCoroutine(ProcessDownloadImage(pAvatarImagePath, ProcessAvatarImageDownload, pImage, mAvatarSmallImageSize));
    }

    /// <summary>
    /// Falls back to m_avatarImage when no Image is given, and does nothing if that is null too.
    /// The sprite covers the whole texture with a centred pivot, and the rect is resized to the
    /// requested display size.
    /// </summary>
    private void ProcessAvatarImageDownload(Texture2D pTex, Image pImage, Vector2 pSize)
    {
        if (pImage == null)
        {
            pImage = m_avatarImage;
        }

        if (pImage == null)
        {
            return;
        }

        pImage.sprite = Sprite.Create(pTex, new Rect(0, 0, pTex.width, pTex.height), Vector3.one * 0.5f);
        pImage.GetComponent<RectTransform>().SetSize(pSize);
    }

    public IEnumerator ProcessDownloadImage(string pImagePath, Action<Texture2D, Image, Vector2> pImageCallBack, Image pImage, Vector2 pSize)
    {
        string pHeaderPath = Application.platform == RuntimePlatform.IPhonePlayer ? "file://" : "file://";
        pImagePath = pHeaderPath + pImagePath;
        Texture2D pPreViewTexture = null;
        using (WWW www = new WWW(pImagePath))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                pPreViewTexture = null;
            }
            else
            {
                pPreViewTexture = www.textureNonReadable;
            }
        }

        if (pPreViewTexture != null)
        {
            pImageCallBack.Invoke(pPreViewTexture, pImage, pSize);
        }
    }





    /// <summary>
    /// Rebuilds a transparent image from two renders, one over black and one over white. Each pixel
    /// of the black render that is not exactly Color.clear is replaced using GetColor. The white
    /// texture is reused as the result and the black one is destroyed.
    /// </summary>
    private Texture2D CaptureAlphaScreenBySize(Camera pCamera, Rect pRect)
    {
        Texture2D pResultTexture;
        Texture2D pTex_Black = CaptureScreenBySize(pCamera, pRect, Color.black);
        Texture2D pTex_White = CaptureScreenBySize(pCamera, pRect, Color.white);

        for (int i = 0; i < pTex_White.width; i++)
        {
            for (int j = 0; j < pTex_White.height; j++)
            {
                Color pColor_0 = pTex_Black.GetPixel(i, j);
                Color pColor_1 = pTex_White.GetPixel(i, j);

                if (pColor_0 != Color.clear)
                {
                    pTex_White.SetPixel(i, j, GetColor(pColor_0, pColor_1));
                }
            }
        }
        // Apply uploads the rewritten pixels; the result is returned ready to be encoded or turned
        // into a sprite.
        pTex_White.Apply();
        pResultTexture = pTex_White;

        DestroyImmediate(pTex_Black);

        return pResultTexture;
    }

    /// <summary>
    /// Renders the camera once into a temporary render texture the size of pRect, with the given
    /// solid background colour, and copies the pixels into a new ARGB32 texture. The camera's
    /// target and the active render texture are reset afterwards.
    /// </summary>
    private Texture2D CaptureScreenBySize(Camera pCamera, Rect pRect, Color pCameraBGColor)
    {
        // 设置相机的背景 一定需要纯色的
        pCamera.clearFlags = CameraClearFlags.SolidColor;

        // 创建一个纹理 纹理的大小跟截图的区域大小一致
        Texture2D screenShot = new Texture2D((int)pRect.width, (int)pRect.height, TextureFormat.ARGB32, false);

        // 创建一个渲染纹理 渲染纹理的大小和截图区域大小一致
        RenderTexture rt = new RenderTexture((int)pRect.width, (int)pRect.height, 24);
        // 把相机的背景设置为指定颜色,然后把相机绘制到纹理上面
        pCamera.backgroundColor = pCameraBGColor;

        // 设置相机的目标纹理位置
        pCamera.targetTexture = rt;

        // 手动渲染相机  
        pCamera.Render();
        // 激活这个rt, 并从中中读取像素  
        RenderTexture.active = rt;
        screenShot.ReadPixels(pRect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        // 重置相关参数，以使用camera继续在屏幕上显示  
        pCamera.targetTexture = null;
        RenderTexture.active = null; // 防止这个渲染纹理被其他相机渲染  
        GameObject.Destroy(rt);
        rt.Release();
        rt = null;
        screenShot.Apply();

        // 相机改为只清除深度
        pCamera.clearFlags = CameraClearFlags.Depth;

        return screenShot;
    }

    /// <summary>
    /// Recovers alpha from the red channel alone, then divides the black-background colour by it to
    /// undo the blend with black. For example, red 0.8 at alpha 0.5 gives black 0.4 and white 0.9,
    /// so alpha is 0.5 and red is 0.4 / 0.5 = 0.8.
    /// </summary>
    private Color GetColor(Color pColorWhenBlack, Color pColorWhenWhite)
    {
        float pAlpha = GetAlpha(pColorWhenBlack.r, pColorWhenWhite.r);
        return new Color(pColorWhenBlack.r / pAlpha, pColorWhenBlack.g / pAlpha, pColorWhenBlack.b / pAlpha, pAlpha);
    }

    /// <summary>
    /// A pixel over black shows c·a and over white shows c·a + (1 − a), so 1 + black − white equals
    /// a. An opaque pixel has the same value on both renders, which gives 1.
    /// </summary>
    private static float GetAlpha(float pColorWhenZero, float pColorWhenOne)
    {
        return (1 + pColorWhenZero - pColorWhenOne);
    }




    /// <summary>
    /// Hides the guide shield and collapses the focus highlight by setting its scale to zero rather
    /// than deactivating it.
    /// </summary>
    private void InitStoryUIs()
    {
        shieldUI.SetActive(false);
        focusUIParent.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Waits until the focus button is clicked. The deadline starts effectively infinite, and the
    /// click sets it to 0, so the loop ends on the next frame. Afterwards all listeners are removed
    /// from that button, not only the one added here.
    /// </summary>
    private IEnumerator ProcessGuideButtonEvent()
    {
        Button pButton = focusUIParent.GetComponentInChildren<Button>();
        float time = Time.time + float.MaxValue;
        pButton.onClick.AddListener(() =>
        {
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
            time = 0;
        });
        while (time > Time.time)
        {
            yield return new WaitForEndOfFrame();
        }
        pButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// First-time guide to the Show building. It puts the highlight at 2.5x scale 20 units to the
    /// right of the building, points the hand at it and waits for the click. It then hides both and
    /// reuses the guide click path, so the Show purchase checks still apply.
    /// </summary>
    private IEnumerator StartFtueToShow()
    {
        focusUIParent.transform.localScale = Vector3.one * 2.5f;
        focusUIParent.transform.position = showBuilding.transform.TransformPoint(Vector3.right * 20);

        handTipParent.SetActive(true);
        handTipParent.transform.position = showHandPoint.transform.position;

        yield return StartCoroutine(ProcessGuideButtonEvent());

        focusUIParent.transform.localScale = Vector3.zero;
        handTipParent.SetActive(false);

        OnGuideButtonClick(TallenorSceneID.Show);
    }




    /// <summary>
    /// Builds the parameters for the "levelUp" analytics event. The class comes from the current
    /// selection or, when none is set, from the task model; a second class is added when the
    /// dialogue uses a random dance type. Year, semester, XP, mission counts and scene score are
    /// included.
    /// </summary>
    private void DeltaDNALevelUp()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();

        if (recordStateModel.curSelectDanceType != DanceType.None)
        {
            param["className"] = string.Format("{0}", recordStateModel.curSelectDanceType);
             param["classNumber"] = GameFlurry.GetShowDanceType(recordStateModel.curSelectDanceType);
        }
        else
        {
            param["className"] = string.Format("{0}", taskStateModel.recordDanceType);
            param["classNumber"] = GameFlurry.GetShowDanceType(recordStateModel.curSelectDanceType);
        }

        if (m_DialogueControl.IsRandomDanceType)
        {
            param["className2"] = string.Format("{0}", taskStateModel.GetRandomDanceType);
            param["classNumber2"] = GameFlurry.GetShowDanceType(recordStateModel.curSelectDanceType);
        }

        param["levelUpName"] = "N/A";
        param["numberOfMissionsRequired"] = taskStateModel.GetSemesterHaveStoryMissionCount(recordStateModel.CurSemester);
        param["numOfMissionsCompleted"] = taskStateModel.totalCompleteMissionCount;
        param["schoolYear"] = recordStateModel.CurYear;
        param["userLevel"] = recordStateModel.CurSemester;
        param["userXP"] = recordStateModel.CurSemesterPoint;

        param["userScore"] = gameGlobalData.m_SceneScore;

        GameFlurry.LogEventDeltaDNA("levelUp", param);
    }

    /// <summary>
    /// Polled by CheckNewSemester; OnPopupClose sets each one when the matching popup closes.
    /// </summary>
    private bool m_CollectTicketShowed;
    private bool m_TopDancersShowed;
    private bool m_ReportCardShowed;
    private bool m_ChooseSemesterShowed;
    [SerializeField]
    private Transform m_SemesterBar;
    public Transform commonUiParent;
    public Transform profileTrickIcon;
    /// <summary>
    /// True while the be-the-star popup is open; its close clears it.
    /// </summary>
    private bool m_TotheBestPopOpen = true;
    /// <summary>
    /// True for the whole reward fly animation; CheckNewSemester waits for it before showing the
    /// be-the-star popup.
    /// </summary>
    private bool isFlyingReward = false;
    /// <summary>
    /// Runs in two phases. The first runs when the XP target is met, all story missions are done
    /// and no new semester is pending: it shows the report card and top dancers, marks the new
    /// semester, waits for fly effects and may offer the full version. The second runs whenever a
    /// new semester is pending: it shows tasks, runs dialogue, picks a course or raises a dance
    /// level, clears the flags and ends the first-time flow.
    /// </summary>
    private IEnumerator CheckNewSemester()
    {
        // At or past the last course there is nothing to do, unless a new semester is still
        // pending from earlier.
        if (recordStateModel.CurSemester >= GameGlobalData.m_MaxCourse && !recordStateModel.IsNewSemester)
        {
            yield break;
        }

        int curSemesterPointCount = gameGLDData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester).m_NextCourseNeedXP;

        if (recordStateModel.CurSemesterPoint >= curSemesterPointCount && taskStateModel.isAllStoryMissionComplete(recordStateModel.CurSemester) && !recordStateModel.IsNewSemester)
        {
            if (recordStateModel.FlowStep < 7)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_43_LevelUp_popup_impression");
                GameFlurry.DeltaDNA_TutorialStepCompleted("Level_up_open", 30);
            }

            DeltaDNALevelUp();

            #region step 6(Semester level up) & step7(Choose next semester)

            // Touch is blocked for 0.1 s before the popups start.
            TallenorMainController.Instance.TouchEnable = false;
            yield return new WaitForSeconds(0.1f);
            TallenorMainController.Instance.TouchEnable = true;

            gameGlobalData.m_IsTaskCanShowTip = false;
            GameTaskManager.Instance.ShowTaskPopup();
            taskStateModel.HaveNewSemester = true;

            m_ReportCardShowed = false;
            TallenorMainController.ShowPopup("GameReportCardPopup", IModalMaskType.NonMasked);

            // Gives the report card popup the semester bar position and clears the semester
            // display before waiting for the popup to close.
            FindObjectOfType<GameReportCardPopup>().m_ClickButtonPos = m_SemesterBar.position;
            FindObjectOfType<GameSemesterControl>().ClearSemesterStatus();
            while (!m_ReportCardShowed)
            {
                yield return new WaitForEndOfFrame();
            }


            m_TopDancersShowed = false;

            TallenorMainController.ShowPopup("GameTopDancersPopup", IModalMaskType.NonMasked);

            while (!m_TopDancersShowed)
            {
                yield return new WaitForEndOfFrame();
            }

            // Set only after both popups have closed, which lets the second phase below run in
            // this same call.
            recordStateModel.IsNewSemester = true;

            // The completed-mission count starts again from zero for the new semester.
            taskStateModel.totalCompleteMissionCount = 0;


            while (isFlyingReward)
            {
                yield return new WaitForEndOfFrame();
            }


            if (recordStateModel.FlowCompleted && !gameGlobalData.IsPurchased(TallenorStoreID.FullVersion))
            {
                m_TotheBestPopOpen = true;
                TallenorMainController.ShowPopup("GameBeTheStarPopup", IModalMaskType.NonMasked);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.uncontrolled;

                while (m_TotheBestPopOpen)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            #endregion
        }


        if (recordStateModel.IsNewSemester)
        {
            // The current touch state is saved so it can be restored after the 0.25 s + 0.5 s
            // task-popup window.
            bool pTouchEnable = TallenorMainController.Instance.TouchEnable;
            TallenorMainController.Instance.TouchEnable = false;
            if (!GameTaskManager.Instance.isShowPopup)
            {
                gameGlobalData.m_IsTaskCanShowTip = false;
                GameTaskManager.Instance.ShowTaskPopup();
                taskStateModel.HaveNewSemester = true;
            }

            // HaveNewSemester stays true only for this 0.25 s window.
            yield return new WaitForSeconds(0.25f);
            taskStateModel.HaveNewSemester = false;
            yield return new WaitForSeconds(0.5f);

            TallenorMainController.Instance.TouchEnable = pTouchEnable;
            //这里直接弹的话 直接走 TriggerType_SchedulePopClose 过早会出现没有task围绕是 技能停顿的问题
            yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_ChooseClass));

            // When the course choice is offered, its popup is waited out and
            // IsChooseSemesterShowed is set. Otherwise, if it was not shown before, the selected
            // dance's level goes up by one (for example 2 becomes 3) and the selection is cleared.
            if (CanShowChooseSemester())
            {
                m_ChooseSemesterShowed = false;

                TallenorMainController.ShowPopup("ChooseSemesterPopup", IModalMaskType.NonMasked);
                if (recordStateModel.FlowStep < 7)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_46_ClassChoose_popup_impression");
                    GameFlurry.DeltaDNA_TutorialStepCompleted("Choose_course_open", 32);
                }

                while (!m_ChooseSemesterShowed)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (recordStateModel.FlowStep < 7)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_47_ClassChoose_popup_class_selected");
                    GameFlurry.DeltaDNA_TutorialStepCompleted("course_selected", 33);
                }
                //不给任务的标志位
                recordStateModel.IsChooseSemesterShowed = true;
            }
            else if(!recordStateModel.IsChooseSemesterShowed)
            {
                if (recordStateModel.curSelectDanceType != DanceType.None)
                {
                    int pCurLevel = recordStateModel.GetDanceTypeLevel(recordStateModel.curSelectDanceType) + 1;
                    recordStateModel.SetDanceTypeLevel(recordStateModel.curSelectDanceType, pCurLevel);
                }
                recordStateModel.curSelectDanceType = DanceType.None;
            }

            TallenorMainController.Instance.TouchEnable = false;
            // Waits for the task popup to close. After 2.5 s it forces the popup closed once;
            // pushing pTime to the maximum stops HideTaskPopup from being called again.
            float pTime = Time.time + 2.5f;
            while (GameTaskManager.Instance.isShowPopup)
            {
                if (pTime < Time.time)
                {
                    pTime = Time.time + float.MaxValue;
                    GameTaskManager.Instance.HideTaskPopup();
                }
                yield return new WaitForEndOfFrame();
            }

            TallenorMainController.Instance.TouchEnable = true;

            // During the first-time flow without a full purchase, the be-the-star popup is shown
            // and waited out.
            if (recordStateModel.FlowStep < 7 &&!gameGlobalData.IsPurchased(TallenorStoreID.FullVersion))
            {
                m_TotheBestPopOpen = true;
                TallenorMainController.ShowPopup("GameBeTheStarPopup", IModalMaskType.NonMasked);
                GameFlurry.m_CurStoreTrigger = StoreTrigger.uncontrolled;

                while (m_TotheBestPopOpen)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            gameGlobalData.m_IsTaskCanShowTip = true;
            yield return StartCoroutine(CheckDialogue(DialogueTriggerType.TriggerType_SchedulePopClose));

            // Both flags are cleared so the next map entry does not repeat the semester sequence.
            recordStateModel.IsNewSemester = false;
            recordStateModel.IsChooseSemesterShowed = false;

            // The first completed semester ends the first-time flow: FlowStep becomes 7, the
            // global flag is set and notifications are registered.
            if (recordStateModel.FlowStep < 7)
            {
                recordStateModel.FlowStep = 7;
                GlobalRecordModel.FirstTimeFlowOver = true;
                TallenorMainController.PluginManager.RegisterNotifications();
            }
        }
    }

    /// <summary>
    /// 不需要给任务的标志位
    /// </summary>
    private bool CanShowChooseSemester()
    {
        // Returns true only when the choice has not been shown yet, the current course unlocks a
        // pack, and there is at least one next class.
        if (recordStateModel.IsChooseSemesterShowed)
        {
            return false;
        }
        if (!gameGLDData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester).m_IsUnlockPack)
        {
            return false;
        }
        if (gameGLDData.m_EpisodePlanData.GetNextClassDatas().Count == 0)
        {
            return false;
        }

        return true;
    }



    [Inject]
    public GameDialogueControl m_DialogueControl
    {
        get;
        set;
    }

    /// <summary>
    /// Checks once a second for as long as this object runs it. When rankTime has passed and no
    /// rank popup is open, the rank list is rebuilt and the next refresh is set 24 hours ahead.
    /// </summary>
    private IEnumerator CheckRankUpdate()
    {
        while (true)
        {
            if (remainingTime.TotalSeconds < 0 && curRankCtrl == null)
            {
                RankItemData.Instance.ChangeRankListForDance();
                recordStateModel.rankTime = System.DateTime.Now.AddHours(24.0);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private TimeSpan remainingTime
    {
        get
        {
            // Negative once rankTime is in the past, which is the trigger for CheckRankUpdate.
            return recordStateModel.rankTime - System.DateTime.Now;
        }
    }

    /// <summary>
    /// Fly-reward signal handler; a null payload is ignored.
    /// </summary>
    private void FlyRewardIconEvent(DailyRewardItemData pData)
    {
        if (pData == null)
        {
            return;
        }

        StartCoroutine(ShowFlyRewardEffect(pData));
    }

    /// <summary>
    /// Touch is off and isFlyingReward is set for the whole animation. The Dress/Makeup early exit
    /// when no building is found restores both and removes the prefab.
    /// </summary>
    private IEnumerator ShowFlyRewardEffect(DailyRewardItemData pRewardData)
    {
        // Set before any yield, so waiting coroutines see the animation as running from its first
        // frame.
        isFlyingReward = true;
        
        TallenorMainController.Instance.TouchEnable = false;
        // The prefab starts at zero scale and grows to 1.2x over 0.5 s, followed by another 0.5 s
        // pause.
        GameObject pFlyPrefab = TallenorLoad.Instantiate("GoldXpPrefab", commonUiParent);
        pFlyPrefab.transform.localScale = Vector3.zero;

        Image pContentImage = pFlyPrefab.transform.Find("Gold").GetComponent<Image>();
        #region 处理类型
        // Makeup and ticket icons load from Resources by itemIcon, and dress icons come from the
        // item's config holder. Any other type, XP included, keeps the prefab's own sprite.
        switch (pRewardData.type)
        {
            case DailyRewardType.Makeup:
            case DailyRewardType.Ticket:
            case DailyRewardType.Tickets3:
                pContentImage.sprite = Resources.Load<Sprite>(pRewardData.itemIcon);
                pContentImage.SetNativeSize();
                break;
            case DailyRewardType.Dress:
                TallenorAssetControl pLobbyAssetControl = TallenorRoot.GetInstance<TallenorAssetControl>();
                TallenorDressItemHolder pDressHolder = pLobbyAssetControl.ConfigHolder.GetItemHolder(pRewardData.itemId);
                pDressHolder.LoadIconImage(pContentImage);
                break;
        }
        #endregion

        #region 缩放动画
        float pScaleAnimTime = 0.5f;
        // 飞星星出现音效
        TallenorAudio.PlaySound(GameAudioData.burstAppear);
        LeanTween.scale(pFlyPrefab, Vector3.one * 1.2f, pScaleAnimTime).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(pScaleAnimTime + 0.5f);
        #endregion

        #region 飘散动画
        float pAnimTime = 0.7f;
        // XP spins 360° while moving to the semester star icon; on arrival a particle plays and
        // the points are added with their effect.
        if (pRewardData.type == DailyRewardType.XP)
        {
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06);
            LeanTween.scale(pFlyPrefab, Vector3.one, pAnimTime);
            LeanTween.move(pFlyPrefab, GameSemesterControl.instance.GetStarIcon.position, pAnimTime);
            LeanTween.value(pFlyPrefab, 0, 360, pAnimTime).setOnUpdate((float f) =>
            {
                pFlyPrefab.transform.localEulerAngles = Vector3.forward * f;
            });
            yield return new WaitForSeconds(pAnimTime);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);
            // 加星星的音效
            GameObject pParticleEffect = TallenorLoad.Instantiate("semester_flystar_particle", GameSemesterControl.instance.GetStarIcon.parent);
            pParticleEffect.transform.position = GameSemesterControl.instance.GetStarIcon.position; 
            Destroy(pParticleEffect, 1f);
            Destroy(pFlyPrefab);
            GameSemesterControl.instance.AddSemesterPointEffect(pRewardData.count);
        }
        else if (pRewardData.type == DailyRewardType.Ticket || pRewardData.type == DailyRewardType.Tickets3)
        {
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06);
            LeanTween.scale(pFlyPrefab, Vector3.one * 0.1f, pAnimTime);
            LeanTween.move(pFlyPrefab, profileTrickIcon.position, pAnimTime);
            yield return new WaitForSeconds(pAnimTime);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);
            GameObject pParticleEffect = TallenorLoad.Instantiate("semester_flystar_particle", profileTrickIcon);
            pParticleEffect.transform.position = profileTrickIcon.position;
            Destroy(pParticleEffect, 1f);
            Destroy(pFlyPrefab);
            UpdateRank();
        }
        else if (pRewardData.type == DailyRewardType.Dress || pRewardData.type == DailyRewardType.Makeup)
        {
            // Finds the building for the reward's scene. Makeup uses the button's own transform,
            // and other scenes use the button's parent.
            MapHouseButton[] pButtons = m_MapBuildingParent.GetComponentsInChildren<MapHouseButton>();
            Transform pBuildingTrans = null;
            
            for (int i = 0; i < pButtons.Length; i++)
            {
                if (pButtons[i].m_SceneID == pRewardData.sceneId)
                {
                    pBuildingTrans = pRewardData.sceneId == TallenorSceneID.Makeup ? pButtons[i].transform : pButtons[i].transform.parent;
                    break;
                }
            }

            if (pBuildingTrans == null)
            {
                Debug.LogError("!!!!!!!!! " + pRewardData.sceneId);
                Destroy(pFlyPrefab);
                TallenorMainController.Instance.TouchEnable = true;
                isFlyingReward = false;
                yield break;
            }
            Vector3 pLocalPos = m_MapBuildingParent.transform.parent.InverseTransformPoint(pBuildingTrans.position);

            CanvasScaler pScaler = m_MapBuildingParent.GetComponentInParent<CanvasScaler>();
            float pScreenWidth = pScaler.GetComponent<RectTransform>().GetWidth();

            // A building closer than 200 units to a screen edge is first scrolled inward so it
            // sits exactly 200 from that edge. For example, a width of 1334 gives a limit of 467,
            // so a building at x 600 moves the strip by −133.
            if (Mathf.Abs(pLocalPos.x) > pScreenWidth * 0.5f - 200)
            {
                float pDir = pLocalPos.x > 0 ? 1 : -1;
                Vector3 pTempLocalPos = pDir * Vector3.right * (pScreenWidth * 0.5f - 200);
                float pEndPosX = (pTempLocalPos - pLocalPos + m_MapBuildingParent.transform.localPosition).x;
                LeanTween.moveLocalX(m_MapBuildingParent, pEndPosX, 0.5f);
                yield return new WaitForSeconds(0.5f);
            }

            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06);
            LeanTween.scale(pFlyPrefab, Vector3.zero, pAnimTime);
            LeanTween.move(pFlyPrefab, pBuildingTrans.position, pAnimTime);
            yield return new WaitForSeconds(pAnimTime);
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);
            GameObject pParticleEffect = TallenorLoad.Instantiate("semester_flystar_particle", pBuildingTrans);
            pParticleEffect.transform.position = pBuildingTrans.position;
            Destroy(pParticleEffect, 1f);
            Destroy(pFlyPrefab);
        }
        #endregion

        #region
        // Every branch that reaches this point ends with a 0.3 s pause, then touch is restored and
        // the flying flag is cleared.
        yield return new WaitForSeconds(0.3f);
        TallenorMainController.Instance.TouchEnable = true;
        isFlyingReward = false;
        #endregion
    }

    /// <summary>
    /// Refreshes the fan and ticket labels after a store update, for example after buying unlimited
    /// tickets.
    /// </summary>
    protected override void OnStoreUpdateEvent()
    {
        base.OnStoreUpdateEvent();
        UpdateRank();
    }

    [SerializeField]
    private GameObject m_BattleNewLable;
    /// <summary>
    /// When the contest has been reached from the map, the label is shown and pops in from zero to
    /// full scale over 0.3 s; otherwise it is hidden, with its scale reset to one.
    /// </summary>
    private void SetBattleNewLable()
    {
        if (recordStateModel.MapEnterContest)
        {
            m_BattleNewLable.transform.localScale = Vector3.zero;
            m_BattleNewLable.SetActive(recordStateModel.MapEnterContest);
            LeanTween.scale(m_BattleNewLable, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            m_BattleNewLable.transform.localScale = Vector3.one;
            m_BattleNewLable.SetActive(recordStateModel.MapEnterContest);
        }
    }
}
