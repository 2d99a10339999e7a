/*
 * Shows a recorded dance video full screen: Start runs a coroutine that decodes the video JSON
 * held by the record model, picks a playback prefab by scene, instantiates it, waits for its
 * assets and then plays it, closing the view when playback ends. The pause button toggles
 * Time.timeScale together with the video's own pause. The close button, the back button and the
 * end of playback all go through CloseVideo, which restores time, clears the model's playing flag,
 * destroys the view and dispatches a popup-closed signal. Back presses are ignored until loading
 * has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Game;
using LitJson;

/// <summary>
/// Dance video full screen manager.
/// </summary>
public class DanceVideoFullScreenManager : GameView, IBackButtonListener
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

    private TallenorRoleEntity curRole;
    private Animator playerAnimtor;
    private Animator cameraAnimtor;
    private Transform camPos;
    private Transform camFocus;

    public Image pauseButton;
    public Sprite pauseSprite;
    public Sprite playSprite;

    public GameObject uiParent;

    private GameVideoData recordVideoData;
    private GameSceneVideoData sceneVideoData;
    private RecordVideoBase curRecordVideo;
    private Coroutine startPlayDanceCoro;

    private bool isPause;
    /// <summary>
    /// Time scale saved when pausing so unpausing can restore it; starts at 1 so an unpause without
    /// a prior pause gives normal speed.
    /// </summary>
    private float oldTimeScale = 1;
    /// <summary>
    /// False while loading and after closing; HandleBackButtonPress closes the view only while this
    /// is true.
    /// </summary>
    private bool handleBackEvent = false;

    private readonly string flurryEventName = "VideoPlay";

    protected override void OnRegister()
    {
        base.OnRegister();

        uiButtonClickSignal.AddListener(OnUIButtonClick);
        SubscribeToBackButtonEvent();

        // Started here and ended in OnUnRegister, so the timed event spans the whole life of the
        // view.
        GameFlurry.StartEventDuration(flurryEventName);
    }

    protected override void OnUnRegister()
    {
        GameFlurry.EndEventDuration(flurryEventName);
        pauseButton = null;
        pauseSprite = null;
        playSprite = null;

        uiButtonClickSignal.RemoveListener(OnUIButtonClick);
        UnSubscribeFromBackButtonEvent();

        // Runs after listeners are removed so assets no longer referenced by the view can be
        // released.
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
            case "VideoPopupPause":
                // The flag must flip before PauseGame, because PauseGame reads this field and not
                // its argument.
                isPause = !isPause;
                pauseButton.sprite = isPause ? playSprite : pauseSprite;
                pauseButton.SetNativeSize();
                PauseGame(isPause);

                if (curRecordVideo != null)
                {
                    curRecordVideo.PauseVideo(isPause);
                }
                break;
            default:
                break;
        }
    }

    private IEnumerator StartInitVideoData()
    {
        TallenorLoadingControl.ShowLoadingUI();
        uiParent.SetActive(false);
        videoStateModel.isPlayingVideo = true;

        // The scene id stored in the JSON decides which playback prefab is loaded.
        recordVideoData = JsonMapper.ToObject<GameVideoData>(videoStateModel.curVideoJsonData);
        string pVideoPrefab = string.Empty;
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

        // Scenes other than Show and Contest have no video; the loading UI is hidden and back
        // presses are handled so the view can still be closed.
        if (string.IsNullOrEmpty(pVideoPrefab))
        {
            TallenorLoadingControl.HideLoadingUI();
            uiParent.SetActive(true);
            handleBackEvent = true;
            yield break;
        }

        yield return new WaitForEndOfFrame();

        curRecordVideo = TallenorLoad.Instantiate<RecordVideoBase>(pVideoPrefab, transform, TallenorLoad.TransStayOption.Non);
        curRecordVideo.curVideoData = recordVideoData;

        yield return new WaitForEndOfFrame();

        // The UI stays hidden until every asset of the video has been prepared.
        yield return StartCoroutine(curRecordVideo.InitAllAssets());

        TallenorLoadingControl.HideLoadingUI();
        uiParent.SetActive(true);
        handleBackEvent = true;

        // Stops an earlier play coroutine so only one StartPlayDance runs at a time.
        if (startPlayDanceCoro != null)
        {
            StopCoroutine(startPlayDanceCoro);
        }
        startPlayDanceCoro = StartCoroutine(StartPlayDance());
    }

    private void CloseVideo()
    {
        videoStateModel.isPlayingVideo = false;
        handleBackEvent = false;

        PauseGame(false);

        if (curRecordVideo != null)
        {
            curRecordVideo.PauseVideo(false);
        }

        if (curRecordVideo != null)
        {
            curRecordVideo.StopVideo();
        }

        LeanTween.cancel(gameObject);

        // Forces normal speed, since PauseGame just above leaves the scale at 0 when isPause is
        // still true.
        Time.timeScale = 1;
        GraphicRaycaster tGrap = GetComponentInChildren<GraphicRaycaster>();
        if (tGrap != null)
        {
            // Destroy only takes effect at the end of the frame, so the raycaster is disabled to
            // stop clicks reaching the view meanwhile.
            tGrap.enabled = false;
        }
        Destroy(gameObject);
        popupCloseSignal.Dispatch("DanceVideoFullScreenPopup");
    }

    private IEnumerator StartPlayDance()
    {
        // Waits for the whole playback coroutine, so a video that plays to its end closes the view
        // by itself.
        yield return StartCoroutine(curRecordVideo.StartPlayVideo());
        yield return new WaitForEndOfFrame();

        CloseVideo();
    }

    private void PauseGame(bool pPause)
    {
        // Branches on the isPause field: when paused it saves the current scale, for example 1,
        // and sets 0; otherwise it restores the saved value.
        if (isPause)
        {
            oldTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = oldTimeScale;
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
            // Returns true whether or not the view is closed.
            return true;
        }

        CloseVideo();

        return true;
    }

    #endregion

}
