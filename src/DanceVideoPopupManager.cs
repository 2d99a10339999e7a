/*
 * Plays a short recorded dance clip inside a popup, rendered to a RawImage, with a 15 second
 * countdown bar and a vote of one to three. Start runs StartInitVideoData, which takes the video
 * JSON from the record model, or random video data when none is set, instantiates the scene's
 * playback prefab, builds a RenderTexture sized to the image, loads the assets, scales the popup
 * in and starts playback. StartTimeCount drives the bar and the clock regardless of
 * Time.timeScale. When the bar fills, the video stops and the popup either closes, if a vote was
 * cast, or dispatches a time-over signal and shows replay. Voting after that point closes it at
 * once, and every close runs CloseVideo's scale-out tween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Game;
using LitJson;

/// <summary>
/// Dance video popup manager.
/// </summary>
public class DanceVideoPopupManager : GameView, IBackButtonListener
{
    [Inject]
    public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }
    [Inject]
    public TallenorPopupClosedSignal popupCloseSignal { get; set; }
    [Inject]
    public GameVideoRecordModel videoStateModel { get; set; }
    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    [Inject]
    public IBackButtonService backService { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }

    public RawImage videoRawImage;
    public RenderTexture videoRenderTex;

    public GameObject scaleParent;

    public GameObject playButton;
    public GameObject replayButton;
    public Image progressFillImage;
    public Image cacheFillImage;
    public Text fillTimeText;
    public Text playerNameText;

    private RecordVideoBase curRecordVideo;
    private GameVideoData recordVideoData;
    private Coroutine startPlayDanceCoro;

    /// <summary>
    /// Countdown length in seconds, also shown before playback; the tween in StartTimeCount uses
    /// the literal 15 for its range and duration, so both must agree for the clock to reach 00:00
    /// as the bar fills.
    /// </summary>
    private const int curTimeCount = 15;
    private Coroutine timeCountCoro;

    public GameObject[] allVoteUIs;
    public GameObject handTipUI;

    /// <summary>
    /// Set by any vote of 1 to 3; decides whether the end of the countdown closes the popup or
    /// dispatches the time-over signal.
    /// </summary>
    private bool voteFinished = false;
    private bool handleBackEvent = false;

    protected override void OnRegister()
    {
        base.OnRegister();

        uiButtonClickSignal.AddListener(OnUIButtonClick);
        SubscribeToBackButtonEvent();

        // Starts at zero scale so the popup stays invisible until the scale-in tween.
        scaleParent.transform.localScale = Vector3.zero;
    }

    protected override void OnUnRegister()
    {
        scaleParent = null;

        // The RenderTexture made in InitPopupUI is destroyed explicitly here.
        Destroy(videoRenderTex);
        videoRenderTex = null;

        playButton = null;
        replayButton = null;
        progressFillImage = null;
        cacheFillImage = null;
        fillTimeText = null;
        playerNameText = null;

        uiButtonClickSignal.RemoveListener(OnUIButtonClick);
        UnSubscribeFromBackButtonEvent();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        base.OnUnRegister();
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(StartInitVideoData());
    }

    private void OnUIButtonClick(TallenorUINormalButton button)
    {
        switch (button.ButtonKey)
        {
            case "VideoPopupClose":
                CloseVideo();
                break;
            case "VideoPopupPlay":
            case "VideoPopupReplay":
                StartPlayVideo();
                break;
            
            // Each vote button turns on that many vote images.
            case "DanceVote01":
                SetVoteUIsByNum(1);
                break;
            case "DanceVote02":
                SetVoteUIsByNum(2);
                break;
            case "DanceVote03":
                SetVoteUIsByNum(3);
                break;
            default:
                break;
        }
    }

    private void InitPopupUI()
    {
        SetVoteUIsByNum(0);
        SetTimeText(curTimeCount);

        playButton.SetActive(false);
        replayButton.SetActive(false);
        progressFillImage.fillAmount = 0f;
        cacheFillImage.fillAmount = 0f;

        // The render texture matches the RawImage's rect size, truncated to whole pixels, with a
        // 16-bit depth buffer and 2x anti-aliasing.
        RectTransform tRect = videoRawImage.GetComponent<RectTransform>();
        int width = (int)tRect.GetWidth();
        int height = (int)tRect.GetHeight();

        videoRenderTex = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
        videoRenderTex.antiAliasing = 2;
        videoRawImage.texture = videoRenderTex;
        curRecordVideo.curRenderTex = videoRenderTex;

        // For the player's own video the current role name is shown; for others, the name stored
        // in the video data.
        string tRoleName = recordVideoData.m_IsMine ? globalData.curRoleInfos.name : recordVideoData.m_CurCharacterData.m_CurRoleData.name;
        playerNameText.text = tRoleName;
    }

    private void StartPlayVideo()
    {
        if (startPlayDanceCoro != null)
        {
            StopCoroutine(startPlayDanceCoro);
        }
        startPlayDanceCoro = StartCoroutine(StartPlayDance());
    }
        
    private IEnumerator StartInitVideoData()
    {
        TallenorLoadingControl.ShowLoadingUI();
        videoStateModel.isPlayingVideo = true;
        scaleParent.transform.localScale = Vector3.zero;

        // Empty JSON falls back to random video data so the popup still has something to show.
        if (string.IsNullOrEmpty(videoStateModel.curVideoJsonData))
        {
            recordVideoData = globalData.RandomVideoData(false, DanceType.None, "TempRoleName");
        }
        else
        {
            recordVideoData = JsonMapper.ToObject<GameVideoData>(videoStateModel.curVideoJsonData);
        }
        string pVideoPrefab = string.Empty;
        Debug.LogError(recordVideoData.m_SceneId);
        switch (recordVideoData.m_SceneId)
        {
            case TallenorSceneID.Show:
                pVideoPrefab = "ShowRecordVideo";
                break;
            case TallenorSceneID.Contest:
                pVideoPrefab = "ContestRecordVideo";
                break;
            default:
                break;
        }

        // An unsupported scene closes the popup right away through the normal scale-out and
        // destroy.
        if (string.IsNullOrEmpty(pVideoPrefab))
        {
            TallenorLoadingControl.HideLoadingUI();
            CloseVideo();
            yield break;
        }

        curRecordVideo = TallenorLoad.Instantiate<RecordVideoBase>(pVideoPrefab, transform, TallenorLoad.TransStayOption.Non);
        curRecordVideo.curVideoData = recordVideoData;
        curRecordVideo.isShortVideo = true;

        yield return new WaitForEndOfFrame();

        // Needs curRecordVideo, so it must come after the instantiation above.
        InitPopupUI();

        yield return StartCoroutine(curRecordVideo.InitAllAssets());
        TallenorLoadingControl.HideLoadingUI();

        float pTweenTime = 0.4f;
        LeanTween.scale(scaleParent, Vector3.one, pTweenTime).setEase(LeanTweenType.easeOutBack);
        // Back presses are only honoured once the scale-in tween has finished.
        yield return new WaitForSeconds(pTweenTime);

        handleBackEvent = true;
        StartPlayVideo();
    }

    private void CloseVideo()
    {
        if (timeCountCoro != null)
        {
            StopCoroutine(timeCountCoro);
        }
        if (startPlayDanceCoro != null)
        {
            StopCoroutine(startPlayDanceCoro);
        }
        // Also stops coroutines with no stored handle, such as the video's StartPlayVideo and
        // StartInitVideoData itself.
        StopAllCoroutines();

        if (curRecordVideo != null)
        {
            curRecordVideo.StopVideo();
        }

        handleBackEvent = false;
        videoStateModel.isPlayingVideo = false;

        LeanTween.cancel(gameObject);

        Time.timeScale = 1;
        GraphicRaycaster tGrap = GetComponentInChildren<GraphicRaycaster>();
        if (tGrap != null)
        {
            tGrap.enabled = false;
        }

        // Destroy and the closed signal wait for the 0.4 second scale-out to complete.
        LeanTween.scale(scaleParent, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            Destroy(gameObject);
            popupCloseSignal.Dispatch("DanceVideoPopup");
        });
    }

    private IEnumerator StartPlayDance()
    {
        playButton.SetActive(false);
        replayButton.SetActive(false);

        yield return new WaitForEndOfFrame();

        if (timeCountCoro != null)
        {
            StopCoroutine(timeCountCoro);
        }
        timeCountCoro = StartCoroutine(StartTimeCount());
        // No handle is kept for this coroutine; only StopAllCoroutines stops it.
        StartCoroutine(curRecordVideo.StartPlayVideo());
    }

    private IEnumerator StartTimeCount()
    {
        int pVideoTime = curTimeCount;
        progressFillImage.fillAmount = 0f;
        cacheFillImage.fillAmount = 0f;

        SetTimeText(pVideoTime);
        handTipUI.SetActive(false);

        // Tweens 0 to 15 over 15 seconds of real time; for f = 3.7 the fill is about 0.25 and the
        // clock shows 15 - 3 = 12, that is "00:12".
        LeanTween.value(gameObject, 0, 15, 15f).setIgnoreTimeScale(true).setOnUpdate((float f) => 
        {
            progressFillImage.fillAmount = f / 15f;
            pVideoTime = curTimeCount - Mathf.FloorToInt(f);
            SetTimeText(pVideoTime);
        }).setOnComplete(() => 
        {
            // Shows the hand tip to prompt a vote if none was cast.
            if (!voteFinished)
                handTipUI.SetActive(true);
        });

        // Exits once the tween's final update sets the fill to 1.
        while (progressFillImage.fillAmount < 1f)
        {
            yield return new WaitForEndOfFrame();
        }

        Time.timeScale = 1;
        replayButton.SetActive(true);
        curRecordVideo.StopVideo();

        if (voteFinished)
        {
            CloseVideo();
        }
        else
        {
            popupCloseSignal.Dispatch("DanceVideoPopupTimeOver");
            // Stops this view's coroutines but leaves the popup open with replay showing, so the
            // player can still vote or replay.
            StopAllCoroutines();
        }
    }

    private void SetTimeText(int pTime)
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(pTime);
        // For example 12 shows "00:12" and 75 shows "01:15".
        fillTimeText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

        // The cached bar runs 0.05 to 0.2 ahead of progress, never moves back and is clamped to 1;
        // progress 0.4 with 0.1 gives 0.5 unless the cache already shows more.
        float tCacheValue = progressFillImage.fillAmount + Random.Range(0.05f, 0.2f);
        tCacheValue = tCacheValue > cacheFillImage.fillAmount ? tCacheValue : cacheFillImage.fillAmount;
        cacheFillImage.fillAmount = Mathf.Clamp(tCacheValue, 0, 1);
    }

    private void SetVoteUIsByNum(int pNum)
    {
        for (int i = 0; i < allVoteUIs.Length; i++)
        {
            // The first pNum vote images are shown; 0 hides them all.
            allVoteUIs[i].SetActive(i < pNum);
        }

        handTipUI.SetActive(false);

        if (pNum > 0)
        {
            voteFinished = true;
            // A visible replay button means the countdown has ended, so a vote then closes the
            // popup immediately.
            if (replayButton.activeSelf)
            {
                CloseVideo();
            }
        }
    }

    #region IBackButtonListener implementation

    public void SubscribeToBackButtonEvent()
    {
        backService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
        if (!handleBackEvent)
        {
            // Returns true whether or not the popup is closed.
            return true;
        }
        CloseVideo();
        return true;
    }

    #endregion

}
