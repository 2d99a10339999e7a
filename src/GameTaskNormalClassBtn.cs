/*
 * A class button for one dance type and course slot, where the slot is the button's sibling index.
 * InitUis reads the class from the episode plan data, sets the localized label with a one-based
 * level, and derives the lock state from the saved class status: status 1 or 0 unlocks, and 0 also
 * shows the selection marker. Any other status is IAP-locked unless the dance's store product was
 * purchased. The lock state goes to a child GameButtonStateControl, which handles clicks while
 * locked; InitUis runs again on store updates and when that control reports a release.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using Game;
using ZenmeNia;

/// <summary>
/// 跳转商店
/// </summary>
public class GameTaskNormalClassBtn : TallenorUINormalButton
{
    [Inject] public GameRecordStateModel recordStateModel { get; set; }
    [Inject] public GameGLDData gldData { get; set; }
    [Inject] public GameGlobalData globalData { get; set; }
    [Inject] public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }
    public DanceType selfDanceType = DanceType.Ballet;
    private int curClassLevel = -1;
    public GameObject selectUi;
    public Image disableImage;
    public GameObject newImage;
    public ParticleSystem unlockParticle;
    private Text contentText;//按钮文本
    private int selfCourseIndex = 0;
    private string recordKey = "";//本地存储key值
    private GameClassData selfClassData;
    private TallenorLockType lockType;
    private GameButtonStateControl buttonStateControl;
    protected override void OnRegister()
    {
        base.OnRegister();
        int offset = 0;
        // With offset 0, the sibling order alone decides which class each button shows and which
        // unlock key it uses.
        selfCourseIndex = transform.GetSiblingIndex() + offset;
        curClassLevel = recordStateModel.GetDanceTypeLevel(selfDanceType);
        contentText = GetComponentInChildren<Text>();
        // One key per dance type and slot, for example "RecordClass_Ballet_2", marking that the
        // unlock animation was already played.
        recordKey = string.Format("RecordClass_{0}_{1}",selfDanceType,selfCourseIndex);
        newImage.SetActive(false);
    }

    protected override void OnUnRegister()
    {
        // Removes the listener added in Start.
        storeUpdateSignal.RemoveListener(InitUis);

        base.OnUnRegister();
        LeanTween.cancel(gameObject);
        disableImage = null;
        newImage = null;
        unlockParticle = null;
        contentText = null;
    }
    protected override void Start()
    {
        base.Start();
        InitUis();
        storeUpdateSignal.AddListener(InitUis);
    }
    /// <summary>
    /// 根据本地关卡数显示界面
    /// </summary>
    public void InitUis()
    {
        // Stops any unlock animation still running before the UI is rebuilt.
        LeanTween.cancel(gameObject);
        selfClassData = gldData.m_EpisodePlanData.GetClassData(selfDanceType,selfCourseIndex);
        if (selfClassData.m_DanceType == DanceType.Ballet)
        {
            contentText.text = GameLocalization.Get("txt_class_ballet");
        }
        else if (selfClassData.m_DanceType == DanceType.Jazz)
        {
            contentText.text = GameLocalization.Get("txt_class_jazz");
        }
        else if (selfClassData.m_DanceType == DanceType.Latin)
        {
            contentText.text = GameLocalization.Get("txt_class_latin");
        }
        else
        {
            contentText.text = GameLocalization.Get("txt_class_hiphop");
        }
        // m_DanceLevel is zero-based, so level 0 is labelled 1.
        contentText.text = string.Format("{0} {1}", contentText.text, (selfClassData.m_DanceLevel + 1).ToString());
        selectUi.SetActive(false);
        // The disabled overlay is shown by default; SetLockStatus hides it when the class is open.
        disableImage.gameObject.SetActive(true);
        disableImage.color = Color.white;
        if (recordStateModel.GetClassStatus(selfDanceType, selfCourseIndex) == 1)
        {
            SetLockStatus();
        }
        else if (recordStateModel.GetClassStatus(selfDanceType, selfCourseIndex) == 0)
        {
            selectUi.SetActive(true);
            SetLockStatus();
        }
        else
        {
            lockType = TallenorLockType.IAP;
        }
        // A purchase of the dance's store product overrides the IAP lock.
        if (lockType == TallenorLockType.IAP)
        {
            if (globalData.IsPurchased(globalData.GetStoreIdByDance(selfDanceType)))
            {
                SetLockStatus();
            }
        }
        InitLockStatus();
    }
    //跳转商店
    protected override void OnClick()
    {

        //当点击锁时，调用迷你商店
        if (buttonStateControl != null && buttonStateControl.IsLocked)
        {
            GameFlurry.miniStorePrefix = "notebook";
            GameFlurry.miniStoreDanceType = selfDanceType;
            buttonStateControl.Work();
        }
        else
        {
            base.OnClick();
        }
    }
    /// <summary>
    /// 设置解锁样式
    /// </summary>
    private void SetLockStatus()
    {
        disableImage.gameObject.SetActive(false);
        lockType = TallenorLockType.Non;
        // The animation plays only the first time a key is seen, and the key is stored at once so
        // later calls skip it. Ballet slot 0 stores its key without animating.
        if (!recordStateModel.HasKey(recordKey))//补丁
        {
            recordStateModel.SetData(recordKey, 1);
            if (selfDanceType == DanceType.Ballet && selfCourseIndex == 0) { return; }
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15);
            unlockParticle.Play();
            disableImage.gameObject.SetActive(true);
            disableImage.color = Color.white;
            // Fades the overlay from alpha 1 to 0 over one second, then hides it and scales the
            // new badge in.
            LeanTween.value(gameObject, 1.0f, 0.0f, 1.0f).
                setOnUpdate((float f) =>
                {
                    disableImage.color = new Color(1, 1, 1, f);
                })
                .setOnComplete(()=> 
                {
                    disableImage.gameObject.SetActive(false);
                    newImage.SetActive(true);
                    newImage.transform.localScale = Vector3.zero;
                    LeanTween.scale(newImage, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
                });
            if (selectUi.activeSelf)
            {
                selectUi.SetActive(false);
                // The selection marker is hidden during the fade and shown again after one second,
                // if it still exists.
                LeanTween.delayedCall(1.0f, () => { if (selectUi != null) { selectUi.SetActive(true); } });
            }
        }
    }
    
    [Inject] public TallenorDressStateModel dressStateModel { get; set; }

    /// <summary>
    /// 初始化锁状态
    /// </summary>
    void InitLockStatus()
    {
        // The child control is looked up once and cached; without one, no lock state is set up and
        // clicks go to the base button.
        if (buttonStateControl == null) 
        {
            buttonStateControl = GetComponentInChildren<GameButtonStateControl>();
            if (buttonStateControl == null){ return; }
        }
        // The item is identified by the GameObject name, with price 0 and the lock type worked out
        // in InitUis.
        TallenorLockableItemData pItemData = new TallenorLockableItemData();
        pItemData.itemId = name;
        pItemData.storeProductId = globalData.GetStoreIdByDance(selfDanceType);
        pItemData.price = 0;
        pItemData.lockType = lockType;
        buttonStateControl.InitState(pItemData, dressStateModel);
        buttonStateControl.OnReleased = OnReleaseEvent;
    }

    private void OnReleaseEvent()
    {
        UnityEngine.Debug.LogError("SSSSSSFFFAA");
        InitUis();
    }
}
