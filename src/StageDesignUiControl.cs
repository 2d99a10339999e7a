/*
 * Runs the stage designer screen. It slides the panel in and out, builds category and item buttons
 * for the chosen dance, and keeps one placed prefab per stage type in curStageAssetsDic. Category
 * and item clicks arrive through stageData signals registered in Start. Item picks swap scene
 * assets or music, then dispatch the select signal that the item buttons redraw from. curTipIndex
 * moves a first-run hand tip from the item list to the category list to the next button, and tips
 * stop once ShowCompleteTimes reaches 1.
 */
using System.Xml.Linq;
using System.Linq;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TabTale;

public class StageDesignUiControl : TabTale.GameView
{
    public float tweenAnimTime = 0.3f;

    public GameObject uiRoot;

    public GameObject homeButton;
    public GameObject nextButton;
    public GameObject pauseButton;

    public Transform environmentParent;

    [Header("大分类数据")]
    public GridLayoutGroup cateGride;
    [Header("小分类数据")]
    public GridLayoutGroup itemsGride;

    private List<StageCateData> curCateDataList = new List<StageCateData>();
    private Dictionary<StageType, GameObject> curStageAssetsDic = new Dictionary<StageType, GameObject>();

    public bool SoundEnable = true;
    private int curTipIndex;
    private bool uiShowed;
    private StageType tempStageType;

    private StageItemData curClickedItemData;

    public Image pauseSoundImage;
    public Sprite pauseSoundSprite;
    public Sprite resumeSoundSprite;

    private GameObject curHandTip;

    [Inject()]
    public StageDesignData stageData { get; set; }
    [Inject()]
    public MusicSuccessPlaySignal successPlaySignal { get; set; }
    [Inject()]
    public TabTale.MusicManager musicManager { get; set; }
    [Inject()]
    public Game.GameRecordStateModel recordStateModel { get; set; }
    [Inject()]
    public Game.GameGlobalData globalData { get; set; }

    /// <summary>
    /// Starts hidden, with the panel and buttons at the same off-screen spots HideUi tweens to, so
    /// ShowUi slides them in from there.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        gameObject.SetActive(false);
        uiRoot.transform.localPosition = new Vector3(465, -26, 0);
        homeButton.SetActive(recordStateModel.FlowCompleted);
        homeButton.transform.localPosition = new Vector3(-165, -65, 0);
        pauseButton.transform.localPosition = new Vector3(-165, 65, 0);
        nextButton.SetActive(false);

        stageData.curStageCateClickSignal.AddListener(OnStageCateClickEvent);
        stageData.curStageItemClickSignal.AddListener(OnStageItemClickEvent);
        stageData.playOrPauseAppleMusicSignal.AddListener(EnableSound);
        successPlaySignal.AddListener(OnMusicPluinPlaySuccess);
    }

    protected override void OnUnRegister()
    {
        stageData.curStageItemClickSignal.RemoveListener(OnStageItemClickEvent);
        stageData.curStageCateClickSignal.RemoveListener(OnStageCateClickEvent);
        stageData.playOrPauseAppleMusicSignal.RemoveListener(EnableSound);
        successPlaySignal.RemoveListener(OnMusicPluinPlaySuccess);
        base.OnUnRegister();
    }

    public void ShowUi()
    {
        gameObject.SetActive(true);
        uiShowed = true;

        LeanTween.moveLocal(uiRoot, new Vector3(0, -26, 0), tweenAnimTime);
        LeanTween.moveLocal(homeButton, new Vector3(65, -65, 0), tweenAnimTime);
        LeanTween.moveLocal(pauseButton, new Vector3(65, 65, 0), tweenAnimTime);
    }

    public void HideUi()
    {
        HideItemTip();
        uiShowed = false;

        // The object is deactivated only after the slide-out ends, so the tween stays visible.
        LeanTween.moveLocal(uiRoot, new Vector3(465, -26, 0), tweenAnimTime).setOnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        LeanTween.moveLocal(homeButton, new Vector3(-165, -65, 0), tweenAnimTime);
        LeanTween.moveLocal(pauseButton, new Vector3(-165, 65, 0), tweenAnimTime);
    }

    public void ShowNextButton()
    {
        // Does nothing while the button is already up or the panel is hidden. Otherwise the button
        // pops from scale 0 to 1 in 0.2 s, then pulses between 1 and 1.1 in a looping 1 s
        // ping-pong.
        if (nextButton.activeSelf || !uiShowed) { return; }
        nextButton.SetActive(true);
        nextButton.transform.localScale = Vector3.zero;
        LeanTween.scale(nextButton, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.scale(nextButton, Vector3.one * 1.1f, 1f).setLoopPingPong();
        });
    }

    public void InitDefault(DanceType pDance = DanceType.Ballet)
    {
        gameObject.SetActive(true);

        stageData.curDanceType = pDance;
        curCateDataList = stageData.GetStageCateList(pDance);
        // Categories are sorted by orderIndex, so their order does not depend on what
        // GetStageCateList returns.
        curCateDataList = curCateDataList.OrderBy(s => s.orderIndex).ToList();

        List<string> assetStr = new List<string>();
        // Only Ballet and Hiphop have a base environment prefab.
        switch (pDance)
        {
            case DanceType.Ballet:
                assetStr.Add("ballet_base");
                break;
            case DanceType.Hiphop:
                assetStr.Add("hiphop_base");
                break;
            case DanceType.Jazz:
                break;
            case DanceType.Latin:
                break;
            default:
                break;
        }

        assetStr.ForEach(f =>
        {
            ZenmeNia.TallenorLoad.Instantiate(f, environmentParent);
        });

        // Each category's first item is sent through the click signal, so the default pieces are
        // placed by the same path as a user click. The listener that handles this is added in
        // Start.
        for (int i = 0; i < curCateDataList.Count; i++)
        {
            stageData.curStageItemClickSignal.Dispatch(curCateDataList[i].itemDataList[0]);
        }

        InitUiCategories();

        if (curCateDataList.Count > 0)
        {
            stageData.curStageCateClickSignal.Dispatch(curCateDataList[0]);
        }
    }

    private void InitUiCategories()
    {
        cateGride.transform.RemoveAllChildren();
        for (int i = 0; i < curCateDataList.Count; i++)
        {
            StageDesignCateButton.CreateCateButton(curCateDataList[i], cateGride.transform);
        }
    }

    private void OnStageCateClickEvent(StageCateData pCateData)
    {
        HideCateTip();
        StartCoroutine(InitUiItems(pCateData));
    }

    /// <summary>
    /// Input and scrolling are blocked on both grids while the list is rebuilt. Any old list slides
    /// to y -1400 and is cleared, new buttons are made, and the grid is resized before input
    /// returns and the tip advances.
    /// </summary>
    private IEnumerator InitUiItems(StageCateData pCateData)
    {
        tempStageType = pCateData.curStageType;
        ChangeCamera(pCateData.curStageType);
        cateGride.GetComponent<CanvasGroup>().blocksRaycasts = false;
        itemsGride.GetComponent<CanvasGroup>().blocksRaycasts = false;
        var pScrollRect = itemsGride.transform.parent.GetComponent<ScrollRect>();
        pScrollRect.enabled = false;
        // 因为ScrollRect组件，动态增加或者减少子物体的时候，必须要等着新帧来了才会刷新UI布局
        yield return new WaitForEndOfFrame();

        if (itemsGride.transform.childCount > 0)
        {
            LeanTween.moveLocalY(itemsGride.gameObject, -1400, 0.3f);
            yield return new WaitForSeconds(0.3f);

            itemsGride.transform.RemoveAllChildren();
            yield return new WaitForEndOfFrame();
        }

        if (pCateData.itemDataList.Count > 0)
        {

            if (pCateData.curStageType == StageType.Music)
            {
                bool MusicPluginIsAvailable = GameMusicControl.Instance.MusicPluginIsAvailable;
                if (MusicPluginIsAvailable)
                {
                    // When the music plugin is available, a picker button with id
                    // stageData.appleMusicBtn goes ahead of the tracks. Its data is built here,
                    // and it does not go through InitInfo.
                    var musicBtn = ZenmeNia.TallenorLoad.InstantiateOrCreate<StageDesignItemButton>("AppleMusicButton", itemsGride.transform);
                    musicBtn.selfData = new StageItemData();
                    musicBtn.selfData.curStageType = StageType.Music;
                    musicBtn.selfData.itemId = stageData.appleMusicBtn;
                    musicBtn.InitStatus();
                }
            }

            for (int i = 0; i < pCateData.itemDataList.Count; i++)
            {
                StageDesignItemButton.CreateItemButton(pCateData.itemDataList[i], itemsGride.transform);
            }

            // 因为ScrollRect组件，动态增加或者减少子物体的时候，必须要等着新帧来了才会刷新UI布局
            yield return new WaitForEndOfFrame();

            int childCount = itemsGride.transform.childCount;
            // Each child is counted as one row: cells plus the gaps between them plus 50. For
            // example, a 200 cell, 20 spacing and 5 children give 1000 + 80 + 50 = 1130.
            float height = itemsGride.cellSize.y * childCount + itemsGride.spacing.y * (childCount - 1) + 50;

            itemsGride.GetComponent<RectTransform>().SetHeight(height);
            Vector3 oldPos = itemsGride.transform.localPosition;
            oldPos.y = -1400;
            itemsGride.transform.localPosition = oldPos;
        }

        pScrollRect.enabled = true;
        cateGride.GetComponent<CanvasGroup>().blocksRaycasts = true;
        itemsGride.GetComponent<CanvasGroup>().blocksRaycasts = true;

        ShowItemTip();
    }

    private void OnStageItemClickEvent(StageItemData pItemData)
    {
        // Clicking the current non-music item again only offers the next button again; music items
        // always take the full path.
        if (curClickedItemData == pItemData && pItemData != null && pItemData.curStageType != StageType.Music)
        {
            ShowNextButton();
            return;
        }

        HideItemTip();
        bool oldExist = false;
        if (curStageAssetsDic.ContainsKey(pItemData.curStageType))
        {
            GameObject pOldAssets = curStageAssetsDic[pItemData.curStageType];
            // While the old asset is still fading in, the click is dropped and curClickedItemData
            // stays unchanged. After the fade-in, the asset fades out and is destroyed 1 s later;
            // assets without a fade view are destroyed at once.
            if (pOldAssets.GetComponentInChildren<TallenorShowModelFadeView>() != null)
            {
                if (!pOldAssets.GetComponentInChildren<TallenorShowModelFadeView>().EffectShowFinished)
                {
                    return;
                }
                pOldAssets.GetComponentInChildren<TallenorShowModelFadeView>().Close();
                LeanTween.delayedCall(1f, () =>
                {
                    Destroy(pOldAssets);
                });
            }
            else
            {
                Destroy(pOldAssets);
            }
            oldExist = true;
            curStageAssetsDic.Remove(pItemData.curStageType);
        }

        curClickedItemData = pItemData;

        // Music picks are not stored in curStageAssetsDic. The picker button hands off to
        // GameMusicControl, while a built-in track pauses plugin music, clears the picked song and
        // plays its clip on environmentParent.
        if (pItemData.curStageType == StageType.Music)
        {
            if (pItemData.itemId == stageData.appleMusicBtn)
            {
                GameMusicControl.Instance.OnClickPickMusicButton();
            }
            else
            {
                EnableSound(true);
                if (musicManager.MusicIsPlaying())
                {
                    musicManager.MusicPause();
                }

                stageData.havePickedSong = false;
                stageData.pickedSongInfo = null;
                stageData.curMusicName = pItemData.instancePrefab;
                ZenmeNia.TallenorAudio.PlayOnTarget(environmentParent.gameObject, stageData.curMusicName, true);
                stageData.curStageItemSelectSignal.Dispatch(curClickedItemData);
                ShowNextButton();
            }
        }
        else
        {
            string pPath = pItemData.instancePrefab;

            GameObject pNewAssets = ZenmeNia.TallenorLoad.Instantiate(pPath, environmentParent);
            // The fade-in and sound play only when an existing piece is replaced, so the defaults
            // from InitDefault appear without them.
            if (pNewAssets.GetComponentInChildren<TallenorShowModelFadeView>() != null
                && oldExist)
            {
                pNewAssets.GetComponentInChildren<TallenorShowModelFadeView>().Open();
                ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_15);
            }

            if (pItemData.curStageType == StageType.Background && oldExist)
            {
                pNewAssets.GetComponentsInChildren<ParticleSystem>().ForEach(f => f.Play());
                ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_15);
            }

            // The earlier branch removed any entry for this type, so Add never meets a duplicate
            // key.
            curStageAssetsDic.Add(pItemData.curStageType, pNewAssets);
            stageData.AddStageData(pItemData.curStageType, pItemData.instancePrefab);
            stageData.curStageItemSelectSignal.Dispatch(curClickedItemData);
            ShowNextButton();
        }
    }

    /// <summary>
    /// Once plugin playback starts, the built-in clip stops and curMusicName is cleared. The select
    /// signal is then sent again for the last clicked item.
    /// </summary>
    private void OnMusicPluinPlaySuccess()
    {
        ShowNextButton();
        ZenmeNia.TallenorAudio.StopTargetSound(environmentParent.gameObject);
        stageData.curMusicName = string.Empty;
        stageData.curStageItemSelectSignal.Dispatch(curClickedItemData);
        EnableSound(true);
    }

    private void ChangeCamera(StageType pType)
    {
        GameObject pMainCamera = Camera.main.gameObject;
        // Only Floor, Background and Decoration move the camera, over 0.5 s; other types leave it
        // where it is.
        switch (pType)
        {
            case StageType.Floor:
                LeanTween.moveLocal(pMainCamera, new Vector3(-1.73f, 5.45f, 17.32f), 0.5f);
                LeanTween.rotateLocal(pMainCamera, new Vector3(14f, -180, 0), 0.5f);
                break;
            case StageType.Background:
            case StageType.Decoration:
                LeanTween.moveLocal(pMainCamera, new Vector3(-2.65f, 4.63f, 19.54f), 0.5f);
                LeanTween.rotateLocal(pMainCamera, new Vector3(7f, -180, 0), 0.5f);
                break;
        }
    }

    public void EnableSound(bool pEnable)
    {
        // Only the icon and the flag change here; the pause sprite shows while sound is enabled.
        pauseSoundImage.sprite = pEnable ? pauseSoundSprite : resumeSoundSprite;
        pauseSoundImage.SetNativeSize();
        SoundEnable = pEnable;
    }

    void HideCateTip()
    {
        if (recordStateModel.ShowCompleteTimes >= 1)
            return;

        bool isNeedDestory = false;
        // Leaving state 1 (tip on an item) or state 2 (tip on a category) by opening a category
        // removes the tip and sets state 3.
        if (curTipIndex == 1)
        {
            isNeedDestory = true;
            curTipIndex = 3;
        }
        else if (curTipIndex == 2)
        {
            isNeedDestory = true;
            curTipIndex = 3;
        }

        if (isNeedDestory && curHandTip != null)
        {
            var tempTip = curHandTip;
            Destroy(tempTip);
        }
    }

    void ShowItemTip()
    {
        if (recordStateModel.ShowCompleteTimes >= 1)
            return;

        // The tip goes on item child 1 for a music list without the picker button, otherwise on
        // child 2. When the picker button is present it is child 0, so child 2 is the second
        // track.
        int index = (tempStageType == StageType.Music && !GameMusicControl.Instance.MusicPluginIsAvailable) ? 1 : 2;
        // A tip is placed only from state 0, which becomes 1, or from state 3, which keeps its
        // value.
        if (curTipIndex == 0)
        {
            curTipIndex = 1;
            curHandTip = ZenmeNia.TallenorLoad.Instantiate("HandTipPrefab", itemsGride.transform.GetChild(index));
        }
        else if (curTipIndex == 3)
        {
            curHandTip = ZenmeNia.TallenorLoad.Instantiate("HandTipPrefab", itemsGride.transform.GetChild(index));
        }
    }

    void HideItemTip()
    {
        if (recordStateModel.ShowCompleteTimes >= 1)
            return;

        bool isNeedDestory = false;
        // The old tip is captured before any new one spawns, so only the previous tip is
        // destroyed. From 1 the state goes to 2 with a tip on category child 1, and from 3 it goes
        // to 6 with a tip on the next button. From 2 it goes to 6 with no new tip; at 6 or above
        // the tip is only cleared.
        var tempTip = curHandTip;
        if (curTipIndex == 1)
        {
            isNeedDestory = true;
            curTipIndex = 2;
            curHandTip = ZenmeNia.TallenorLoad.Instantiate("HandTipPrefab", cateGride.transform.GetChild(1));
        }
        else if (curTipIndex == 2)
        {
            isNeedDestory = true;
            curTipIndex = 6;
        }
        else if (curTipIndex == 3)
        {
            curTipIndex = 6;
            isNeedDestory = true;
            curHandTip = ZenmeNia.TallenorLoad.Instantiate("HandTipPrefab", nextButton.transform);
        }
        else if (curTipIndex >= 6)
        {
            isNeedDestory = true;
        }

        if (isNeedDestory && tempTip != null)
        {
            Destroy(tempTip);
        }
    }
}
