/*
 * Runs a slide-out music picker for the contest scene. On Start it finds the Music category for
 * the contest's dance type, then over several frames builds a grid of track buttons, plus an
 * appleMusicButton when the music plugin is available. It selects and plays the first track and
 * slides the panel in. Clicking a track plays it on PlayMusicObj and records it in contestData,
 * while the appleMusicButton hands off to GameMusicControl and waits for the success signal.
 * Update hides the panel after closeWaitTime seconds without interaction, and dragging suspends
 * that countdown.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;
using TabTale;

public class ContestMusicUIControl : GameView
{
    /// <summary>
    /// Only InitDatas fills this table: four dance types with six entries each. Dictionary.Add
    /// throws if a key already exists, so filling it a second time would fail.
    /// </summary>
    Dictionary<DanceType, List<MusicButtonData>> danceTypeMatchMusicBtnDataDic = new Dictionary<DanceType, List<MusicButtonData>>();
    /// <summary>
    /// Holds the item list of the Music category chosen by InitItemLists. It stays empty when no
    /// Music category exists, and LoadItems then creates no track buttons.
    /// </summary>
    List<StageItemData> curDanceTypeDatas = new List<StageItemData>();
    List<StageCateData> curCateDataList = new List<StageCateData>();
    [Inject]
    public GameGlobalData globalData { get; set; }

    [Inject]
    public ContestData contestData { get; set; }
    [Inject]
    public MusicManager musicManager { get; set; }

    [Inject]
    public MusicSuccessPlaySignal successPlaySignal { get; set; }
    [Inject]
    public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

    [Inject]
    public StageDesignData stageData { get; set; }
    [Inject]
    public TallenorStoreUpdateStateSignal storeUpdata { get; set; }

    public GameObject PlayMusicObj;
    public TallenorScrollControl itemsGride;
    /// <summary>
    /// Show and Hide flip this as soon as they start, not when the tween ends, so a second click
    /// during an animation reverses direction.
    /// </summary>
    bool isShow = false;

    /// <summary>
    /// Only LoadItems assigns this, and only when the music plugin is available.
    /// OnMusicPluginPlaySuccess calls into it without a null check.
    /// </summary>
    ContestMusicItemButton appleMusicButton;
    /// <summary>
    /// Holds the button currently shown as selected. Every selection first deselects it, so at most
    /// one button appears selected at a time.
    /// </summary>
    ContestMusicItemButton lastButton;
    [SerializeField]
    GameObject m_ItemPanel;

    /// <summary>
    /// Holds the seconds counted toward auto-hide. Update adds Time.deltaTime while canCount is
    /// true and calls Hide once this reaches closeWaitTime.
    /// </summary>
    float curTime = 0f;
    float closeWaitTime = 2f;
    bool canCount = false;
    /// <summary>
    /// Each signal added here is removed in RemoveListeners, so the view stops reacting once it is
    /// torn down.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        successPlaySignal.AddListener(OnMusicPluginPlaySuccess);
        uiButtonClickSignal.AddListener(OnUIButtonClick);
        contestData.contestMusicButtonClickSignal.AddListener(OnButtonClick);
        contestData.contestMusicButtonOndragSignal.AddListener(CheckOnDrag);
        storeUpdata.AddListener(UpdateStore);
    }

    /// <summary>
    /// Mirrors AddListeners in the same order. The base listeners are removed last, the reverse of
    /// how they were added.
    /// </summary>
    protected override void RemoveListeners()
    {
        successPlaySignal.RemoveListener(OnMusicPluginPlaySuccess);
        uiButtonClickSignal.RemoveListener(OnUIButtonClick);
        contestData.contestMusicButtonClickSignal.RemoveListener(OnButtonClick);
        contestData.contestMusicButtonOndragSignal.RemoveListener(CheckOnDrag);
        storeUpdata.RemoveListener(UpdateStore);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        Init();
    }

    /// <summary>
    /// InitItemLists must finish before the coroutine runs, because LoadItems reads
    /// curDanceTypeDatas to build the buttons.
    /// </summary>
    public void Init()
    {
        InitItemLists();
        StartCoroutine(InitUIItems());
    }

    /// <summary>
    /// Takes the first category whose curStageType is Music and ignores any later ones. If none
    /// matches, curDanceTypeDatas keeps its previous contents, which at startup is an empty list.
    /// </summary>
    void InitItemLists()
    {
        curCateDataList = stageData.GetStageCateList(contestData.danceType);
        for (int i = 0; i < curCateDataList.Count; i++)
        {
            if(curCateDataList[i].curStageType == StageType.Music)
            {
                curDanceTypeDatas = curCateDataList[i].itemDataList;
                break;
            }
        }
    }

    /// <summary>
    /// Builds a fixed table with the same pattern for each dance type: entries 1–2 are Non, entry 3
    /// is RV and entries 4–6 are IAP. danceType holds the lowercased enum name, so DanceType.Ballet
    /// becomes "ballet".
    /// </summary>
    void InitDatas()
    {
        List<MusicButtonData> singleDanceMatch = new List<MusicButtonData>();
        MusicButtonData musicData = new MusicButtonData();
        musicData.itemID = "ballet001";
        musicData.clipName = "bgm/Ballet/ballet_1";
        musicData.iconName = "ItemUI/music_ballet_01";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Ballet.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "ballet002";
        musicData.clipName = "bgm/Ballet/ballet_2";
        musicData.iconName = "ItemUI/music_ballet_02";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Ballet.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);
        
        musicData = new MusicButtonData();
        musicData.itemID = "ballet003";
        musicData.clipName = "bgm/Ballet/ballet_3";
        musicData.iconName = "ItemUI/music_ballet_03";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Ballet.ToString().ToLower();
        musicData.lockType = TallenorLockType.RV;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "ballet004";
        musicData.clipName = "bgm/Ballet/ballet_4";
        musicData.iconName = "ItemUI/music_ballet_04";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Ballet.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "ballet005";
        musicData.clipName = "bgm/Ballet/ballet_5";
        musicData.iconName = "ItemUI/music_ballet_05";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Ballet.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "ballet006";
        musicData.clipName = "bgm/Ballet/ballet_6";
        musicData.iconName = "ItemUI/music_ballet_06";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Ballet.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        danceTypeMatchMusicBtnDataDic.Add(DanceType.Ballet, singleDanceMatch);

        singleDanceMatch = new List<MusicButtonData>();
        musicData = new MusicButtonData();
        musicData.itemID = "hiphop001";
        musicData.clipName = "bgm/HipHop/hiphop_1";
        musicData.iconName = "ItemUI/music_hiphop_01";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Hiphop.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "hiphop002";
        musicData.clipName = "bgm/HipHop/hiphop_2";
        musicData.iconName = "ItemUI/music_hiphop_02";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Hiphop.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "hiphop003";
        musicData.clipName = "bgm/HipHop/hiphop_3";
        musicData.iconName = "ItemUI/music_hiphop_03";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Hiphop.ToString().ToLower();
        musicData.lockType = TallenorLockType.RV;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "hiphop004";
        musicData.clipName = "bgm/HipHop/hiphop_4";
        musicData.iconName = "ItemUI/music_hiphop_04";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Hiphop.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "hiphop005";
        musicData.clipName = "bgm/HipHop/hiphop_5";
        musicData.iconName = "ItemUI/music_hiphop_05";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Hiphop.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "hiphop006";
        musicData.clipName = "bgm/HipHop/hiphop_6";
        musicData.iconName = "ItemUI/music_hiphop_06";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Hiphop.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        danceTypeMatchMusicBtnDataDic.Add(DanceType.Hiphop, singleDanceMatch);

        singleDanceMatch = new List<MusicButtonData>();
        musicData = new MusicButtonData();
        musicData.itemID = "jazz001";
        musicData.clipName = "bgm/Jazz/jazz_1";
        musicData.iconName = "ItemUI/music_jazz_01";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Jazz.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "jazz002";
        musicData.clipName = "bgm/Jazz/jazz_2";
        musicData.iconName = "ItemUI/music_jazz_02";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Jazz.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "jazz003";
        musicData.clipName = "bgm/Jazz/jazz_3";
        musicData.iconName = "ItemUI/music_jazz_03";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Jazz.ToString().ToLower();
        musicData.lockType = TallenorLockType.RV;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "jazz004";
        musicData.clipName = "bgm/Jazz/jazz_4";
        musicData.iconName = "ItemUI/music_jazz_04";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Jazz.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "jazz005";
        musicData.clipName = "bgm/Jazz/jazz_5";
        musicData.iconName = "ItemUI/music_jazz_05";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Jazz.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "jazz006";
        musicData.clipName = "bgm/Jazz/jazz_6";
        musicData.iconName = "ItemUI/music_jazz_06";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Jazz.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        danceTypeMatchMusicBtnDataDic.Add(DanceType.Jazz, singleDanceMatch);

        singleDanceMatch = new List<MusicButtonData>();
        musicData = new MusicButtonData();
        musicData.itemID = "latin001";
        musicData.clipName = "bgm/Latin/latin_1";
        musicData.iconName = "ItemUI/music_latin_01";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Latin.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "latin002";
        musicData.clipName = "bgm/Latin/latin_2";
        musicData.iconName = "ItemUI/music_latin_02";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Latin.ToString().ToLower();
        musicData.lockType = TallenorLockType.Non;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "latin003";
        musicData.clipName = "bgm/Latin/latin_3";
        musicData.iconName = "ItemUI/music_latin_03";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Latin.ToString().ToLower();
        musicData.lockType = TallenorLockType.RV;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "latin004";
        musicData.clipName = "bgm/Latin/latin_4";
        musicData.iconName = "ItemUI/music_latin_04";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Latin.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "latin005";
        musicData.clipName = "bgm/Latin/latin_5";
        musicData.iconName = "ItemUI/music_latin_05";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Latin.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        musicData = new MusicButtonData();
        musicData.itemID = "latin006";
        musicData.clipName = "bgm/Latin/latin_6";
        musicData.iconName = "ItemUI/music_latin_06";
        musicData.isAppleMusic = false;
        musicData.danceType = DanceType.Latin.ToString().ToLower();
        musicData.lockType = TallenorLockType.IAP;
        singleDanceMatch.Add(musicData);

        danceTypeMatchMusicBtnDataDic.Add(DanceType.Latin, singleDanceMatch);
    }

    /// <summary>
    /// Blocks touch, moves m_ItemPanel to local x 236 over 0.3 s and then this object to -146 over
    /// 0.4 s. Touch comes back and the auto-hide countdown starts from zero only after both steps
    /// end, about 0.7 s later.
    /// </summary>
    public void Show()
    {
        LeanTween.cancel(gameObject);
        isShow = true;
        TallenorMainController.Instance.TouchEnable = false;
        LeanTween.moveLocalX(m_ItemPanel, 236f, 0.3f).setOnComplete(delegate () 
        {
            LeanTween.moveLocalX(gameObject, -146, 0.4f).setOnComplete(delegate ()
            {
                canCount = true;
                curTime = 0;
                TallenorMainController.Instance.TouchEnable = true;
            });
        });
        
    }

    public void Hide()
    {
        // Cancels only tweens on this object, so a half-finished Show step on this object is
        // stopped before it can re-enable counting.
        LeanTween.cancel(gameObject);
        isShow = false;
        // Stops the auto-hide countdown right away so Update cannot call Hide again while this
        // slide is running.
        canCount = false;
        curTime = 0f;
        TallenorMainController.Instance.TouchEnable = false;
        // Runs in the reverse order of Show: this object moves to x 4 first, then m_ItemPanel
        // moves to 336. Touch stays off until both steps end.
        LeanTween.moveLocalX(gameObject, 4f, 0.4f).setOnComplete(delegate ()
        {
            LeanTween.moveLocalX(m_ItemPanel, 336f, 0.3f).setOnComplete(delegate ()
            {
                TallenorMainController.Instance.TouchEnable = true;
            });            
        });
    }

    /// <summary>
    /// Runs after the music plugin reports a successful play. It stops the built-in track, moves
    /// the selection to appleMusicButton, and copies the picked-song state from stageData into
    /// contestData.
    /// </summary>
    void OnMusicPluginPlaySuccess()
    {
        TallenorAudio.StopTargetSound(PlayMusicObj);
        if (lastButton != null)
        {
            lastButton.SetSelectStatus(false);
        }
        appleMusicButton.SetSelectStatus(true);
        lastButton = appleMusicButton;
        contestData.havePickedSong = stageData.havePickedSong;
        contestData.pickedSongInfo = stageData.pickedSongInfo;
    }

    /// <summary>
    /// Sends clicks to the ID handler or the name handler, depending on the button's UseButtonID
    /// flag.
    /// </summary>
    void OnUIButtonClick(TallenorUINormalButton button)
    {
        if(button.UseButtonID)
        {
            OnButtonClickWithButtonId(button, button.ButtonID);
        }
        else
        {
            OnButtonClickWithButtonName(button, button.ButtonKey);
        }
    }

    /// <summary>
    /// Has no cases here, so ID-based clicks do nothing unless a subclass overrides this.
    /// </summary>
    protected virtual void OnButtonClickWithButtonId(TallenorUINormalButton button, TallenorUIButtonID buttonID)
    {
        switch (buttonID)
        {

        }
    }

    protected virtual void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        switch (pButtonName)
        {
            // Toggles the panel: a click while shown or sliding in hides it, otherwise it shows
            // it.
            case "showMusicPanel":
                if (isShow)
                {
                    Hide();
                }
                else
                {
                    Show();
                }
                break;
        }
    }

    /// <summary>
    /// Disables scrolling while the grid is built. Each end-of-frame wait lets layout settle: the
    /// buttons are created, then the grid is sized once they exist, then the panel slides in.
    /// Scrolling is turned back on only after Show has started.
    /// </summary>
    IEnumerator InitUIItems()
    {
        itemsGride.ScrollRect.enabled = false;
        yield return new WaitForEndOfFrame();
        LoadItems();
        yield return new WaitForEndOfFrame();
        itemsGride.InitSize();
        itemsGride.SetGridEnable(true);
        yield return new WaitForEndOfFrame();
        Show();
        itemsGride.ScrollRect.enabled = true;
    }

    void LoadItems()
    {
        // Each cell is 92×130 with 10 px vertical spacing and 10 px padding at top and bottom.
        // There is no horizontal spacing, so the grid lays out as a single vertical column.
        GridInfo gridInfo = new GridInfo();
        gridInfo.padding = new RectOffset(0, 0, 10, 10);
        gridInfo.cellSize = new Vector2(92f, 130f);
        gridInfo.spacing = new Vector2(0, 10);
        itemsGride.GridGroup.SetInfo(gridInfo);

        // This flag decides whether the appleMusicButton takes the first slot, and it shifts every
        // track's RVIndex by one.
        bool isMusicPluginAvailable = GameMusicControl.Instance.MusicPluginIsAvailable;

        if(isMusicPluginAvailable)
        {
            var temp = TallenorLoad.InstantiateOrCreate<ContestMusicItemButton>("IosMusicButton", itemsGride.GridGroup.transform, TallenorLoad.TransStayOption.Non);
            // This button gets a fresh StageItemData with only itemId set. OnButtonClick
            // recognises it by matching that id against stageData.appleMusicBtn.
            temp.selfData = new StageItemData();
            temp.selfData.itemId = stageData.appleMusicBtn;
            temp.buttonIndex = 0;
            temp.RVIndex = 1;
            temp.SetSelectStatus(false);
            appleMusicButton = temp;
        }

        for (int i = 0; i < curDanceTypeDatas.Count; i++)
        {
            var temp = ContestMusicItemButton.CreateItemButton(curDanceTypeDatas[i], itemsGride.GridGroup.transform);
            temp.buttonIndex = i + 1;
            // buttonIndex is always i + 1. RVIndex also counts the appleMusicButton when it
            // exists, which itself holds RVIndex 1. For example, the first track (i = 0) gets
            // RVIndex 2 with the plugin and 1 without it.
            temp.RVIndex = isMusicPluginAvailable ? i + 2 : i + 1;
            temp.Init(curDanceTypeDatas[i]);
            // The first track starts selected and playing, so the contest has music even if the
            // player picks nothing. This line is reached only when the list is non-empty.
            if (i == 0)
            {
                temp.SetSelectStatus(true);
                lastButton = temp;
                TallenorAudio.PlayOnTarget(PlayMusicObj, curDanceTypeDatas[0].instancePrefab, true);
            }
            else
            {
                temp.SetSelectStatus(false);
            }
        }
    }

    /// <summary>
    /// Runs on the store update signal and re-runs InitState on every active ContestMusicItemButton
    /// under the grid, including the appleMusicButton. This lets lock states reflect purchases.
    /// </summary>
    void UpdateStore()
    {
        ContestMusicItemButton[] itemButtonList = itemsGride.GridGroup.transform.GetComponentsInChildren<ContestMusicItemButton>();
        for (int i = 0; i < itemButtonList.Length; i++)
        {
            itemButtonList[i].InitState();
        }
    }

    /// <summary>
    /// For the appleMusicButton, this only asks GameMusicControl to open its picker, and the
    /// selection changes later in OnMusicPluginPlaySuccess. Any other button plays its track,
    /// pauses musicManager and records the prefab as m_playerBGMusic.
    /// </summary>
    void OnButtonClick(ContestMusicItemButton pItemBtn)
    {
        if(pItemBtn.selfData.itemId == stageData.appleMusicBtn)
        {
            GameMusicControl.Instance.OnClickPickMusicButton();
        }
        else
        {
            if (lastButton != null)
            {
                lastButton.SetSelectStatus(false);
            }

            TallenorAudio.PlayOnTarget(PlayMusicObj, pItemBtn.selfData.instancePrefab, true);
            musicManager.MusicPause();
            pItemBtn.SetSelectStatus(true);
            lastButton = pItemBtn;
            contestData.m_playerBGMusic = pItemBtn.selfData.instancePrefab;
            // Clears any song picked through the plugin, so the built-in track just chosen is the
            // one contestData reports.
            contestData.havePickedSong = false;
            contestData.pickedSongInfo = null;
            // Resetting the timer gives the player the full closeWaitTime again after each pick.
            // It does not change canCount.
            curTime = 0f;
        }
    }

    /// <summary>
    /// Drives the auto-hide. For example, with canCount true and frames of about 0.016 s, curTime
    /// passes 2 after roughly 125 frames; the next frame then stops counting and calls Hide.
    /// </summary>
    private void Update()
    {
        if(canCount)
        {
            if(curTime < closeWaitTime)
            {
                curTime += Time.deltaTime;
            }
            else
            {
                canCount = false;
                curTime = 0;
                Hide();
            }
        }
    }

    /// <summary>
    /// While a drag is active the countdown stops, and on release it restarts from zero. Each
    /// release therefore gives a fresh full closeWaitTime before hiding.
    /// </summary>
    void CheckOnDrag(bool dragStatus)
    {
        if(dragStatus)
        {
            canCount = false;
            curTime = 0;
        }
        else
        {
            canCount = true;
            curTime = 0;
        }
    }
}
/// <summary>
/// Holds one track's ids and paths, its lowercased dance type, and how it is unlocked. InitDatas
/// fills these objects.
/// </summary>
public class MusicButtonData
{
    public string itemID = string.Empty;
    public string clipName = string.Empty;
    public string iconName = string.Empty;
    public bool isAppleMusic;
    public string danceType = string.Empty;
    public TallenorLockType lockType;
}
