/*
 * Result popup for the three cover photos. Awake loads each CSResultItem child's sprite from
 * CoverShootSceneManager, stores the items by PhotoID and preselects CS_Cover_03. Start plays the
 * slide-in and chooses the next scene. Button names drive the flow: "SureSelect" runs the
 * celebration and dispatches CSCreateStarSignal. "covershootRetry" slides everything out and then
 * dispatches CSRetrySingal. "SaveImage" dispatches SaveImageSignal and moves to the next scene in
 * its callback. Touch input is turned off while each animation coroutine runs and turned back on
 * at its end.
 */
using UnityEngine;
using System;
using System.Collections;
using Game;
using ZenmeNia;
using System.Collections.Generic;

public class CoverShootResultPopup : TallenorGenericPopupBase
{
    /// <summary>
    /// Keyed by PhotoID; Add in Awake throws if two children share an ID, and the animation
    /// coroutines index CS_Cover_01 to 03 directly, so all three must be present.
    /// </summary>
    private Dictionary<CoverPhotoID, CSResultItem> m_PhotoViewDict;
    public GameObject m_Character;
    public GameObject mPeopleTalk;
    public GameObject mBtnSave;
    [SerializeField]
    private GameObject m_BtnClose;
    [SerializeField]
    private GameObject mBtnOk;
    [SerializeField]
    private GameObject mNextButton;
    [SerializeField]
    private GameObject mRetryButton;
    [SerializeField]
    private Transform m_Root_Low;
    [SerializeField]
    private Transform m_Root_High;
    /// <summary>
    /// Set on the first SaveImage tap and not reset here, so later taps return at once.
    /// </summary>
    bool issaveImage;
    [Inject]
    public SaveImageSignal m_SavePhotoSingal { get; set; }

    [Inject]
    public CSRetrySingal csRetrySingal { get; set; }

    [Inject]
    public CSCreateStarSignal crateStarSignal { get; set; }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public TallenorStoreControl storeControl { get; set; }

    /// <summary>
    /// The highlighted item: parented under m_Root_High at scale 1.2 so it draws above the others.
    /// It starts as CS_Cover_03.
    /// </summary>
    private CSResultItem m_SelectedItem;
    private CoverShootSceneManager covershootSceneManager;
    /// <summary>
    /// Defaults to Gym; Start switches it to Contest under the star and purchase condition.
    /// </summary>
    private TallenorSceneID nextScene = TallenorSceneID.Gym;

    protected override void Awake()
    {
        base.Awake();
        // The character starts off to the left at x -100; showAppear slides it in to 330.
        CCPosition.SetLocal_X(m_Character.transform, -100);
        m_Character.SetActive(false);
        mPeopleTalk.transform.localScale = Vector3.zero;
        m_PhotoViewDict = new Dictionary<CoverPhotoID, CSResultItem>();
        CSResultItem[] _resultItemArray = GetComponentsInChildren<CSResultItem>();
        // GetPhotoSprite reads the manager's dictionary, which the manager builds in its own
        // Start, so that Start must already have run.
        covershootSceneManager = FindObjectOfType<CoverShootSceneManager>();
        foreach (CSResultItem _item in _resultItemArray)
        {
            _item.onPhotoClick = OnPhotoClick;
            m_PhotoViewDict.Add(_item.PhotoID, _item);
            // Items start at local y 768 and are raised to 50 or 100 by showAppear.
            CCPosition.SetLocal_Y(_item.transform, 768);
            Sprite _photo = covershootSceneManager.GetPhotoSprite(_item.PhotoID);

            _item.SetSprite(_photo);
            if (_item.PhotoID == CoverPhotoID.CS_Cover_03)
            {
                m_SelectedItem = _item;
                m_SelectedItem.SetSelected(true);
                m_SelectedItem.transform.parent = m_Root_High;
                m_SelectedItem.transform.localScale = Vector3.one * 1.2f;
            }
            else
            {
                _item.SetSelected(false);
            }
        }

        mBtnSave.SetActive(false);
        m_BtnClose.SetActive(false);

        mNextButton.SetActive(false);
        mRetryButton.SetActive(true);
    }


    protected override void Start()
    {
        base.Start();
        StartCoroutine(showAppear());
        TallenorStoreID ID = TallenorStoreID.UnlimitedTickets;
        // For example, with currentStar 5 and maxStar 5 and UnlimitedTickets not bought, the next
        // scene becomes Contest; in any other case it stays Gym.
        if (recordStateModel.currentStar >= recordStateModel.maxStar && !storeControl.IsPurchased(ID))
        {
            nextScene = TallenorSceneID.Contest;
        }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    /// <summary>
    /// The three photos rise 0.2 s apart, then the character slides in and the speech bubble grows.
    /// Touch stays off for the whole 2.4 s of waits.
    /// </summary>
    IEnumerator showAppear()
    {
        m_MainController.TouchEnable = false;
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_01].gameObject, 50, 0.8f, LeanTweenType.easeOutBack);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_12);
        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_02].gameObject, 100, 0.8f, LeanTweenType.easeOutBack);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_12);
        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_03].gameObject, 50, 0.8f, LeanTweenType.easeOutBack);
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_12);
        yield return new WaitForSeconds(0.8f);
        m_Character.SetActive(true);
        CCAction.MoveLocalX(m_Character, 330, 0.5f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.8f);
        CCAction.ScaleTo(mPeopleTalk, Vector3.one, 0.4f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.4f);
        m_MainController.TouchEnable = true;
    }

    /// <summary>
    /// Reverses the entrance. It runs the action before ClosePopup, so the retry signal fires while
    /// this popup still exists.
    /// </summary>
    IEnumerator HidePanel(Action action)
    {
        m_MainController.TouchEnable = false;
        mBtnOk.gameObject.SetActive(false);
        LeanTween.scale(mPeopleTalk, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).onComplete = (() =>
        {
            CCAction.MoveLocalX(m_Character.gameObject, -100, 0.5f, LeanTweenType.linear);
        });
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_01].gameObject, 768, 0.8f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_02].gameObject, 768, 0.8f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.2f);
        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_03].gameObject, 768, 0.8f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.8f);
        m_Character.SetActive(true);
        if (action != null)
        {
            action();
        }
        ClosePopup();
        m_MainController.TouchEnable = true;
    }

    /// <summary>
    /// Plays when the player confirms a choice: the other photos drop away and the chosen one is
    /// centered and enlarged. Then the particles play and the save and next buttons appear.
    /// </summary>
    IEnumerator showSelectEffect()
    {
        m_MainController.TouchEnable = false;
        mRetryButton.SetActive(false);
        LeanTween.scale(mPeopleTalk, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
        mBtnOk.gameObject.SetActive(false);
        m_SelectedItem.SetAbleClick(false);
        // Only unselected items move off, each starting 0.2 s after the previous one.
        foreach (KeyValuePair<CoverPhotoID, CSResultItem> keyValue in m_PhotoViewDict)
        {
            if (keyValue.Value != m_SelectedItem)
            {
                LeanTween.moveLocalY(keyValue.Value.gameObject, 768, 0.5f);
                yield return new WaitForSeconds(0.2f);
            }
        }
        string[] tLan = { "txt_covershoot_congratulation" };
        CCAction.ScaleTo(mPeopleTalk, Vector3.zero, 0.4f,LeanTweenType.linear).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.4f);
        CCAction.MoveLocalX(m_Character.gameObject, -100, 0.4f, LeanTweenType.linear);
        // Centers the chosen photo, scales it to 1.5 and clears any rotation, all over the same
        // 0.5 s.
        CCAction.MoveLocal(m_SelectedItem.gameObject, new Vector3(0,-3,0), 0.5f,LeanTweenType.linear);
        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one*1.5f, 0.5f,LeanTweenType.linear);
        CCAction.RotateTo(m_SelectedItem.gameObject, new Vector3(0, 0, 0),0.5f,LeanTweenType.linear);

        yield return new WaitForSeconds(0.5f);
        // Expects a ParticleSystem somewhere under the chosen item.
        m_SelectedItem.GetComponentInChildren<ParticleSystem>().Play();
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_15);
        yield return new WaitForSeconds(0.5f);

        mBtnSave.SetActive(true);
        // Scaled to zero first so the tween grows the save button in from nothing.
        mBtnSave.transform.localScale = Vector3.zero;
        LeanTween.scale(mBtnSave, Vector3.one, 0.2f);
        yield return new WaitForEndOfFrame();

        mNextButton.SetActive(true);
        // The integer Random.Range excludes its maximum, so this is 20 to 50 inclusive;
        // CreateStarControl splits it across 5 stars.
        int addFansNum = UnityEngine.Random.Range(20, 51);
        crateStarSignal.Dispatch(5, addFansNum, AddScore);
        int gold = 0;
        m_MainController.TouchEnable = true;
    }

    private void AddScore(int value)
    {
    }

    /// <summary>
    /// Shrinks the speech bubble after a 5 s delay, then slides the character off to x -100.
    /// </summary>
    private  void HideTalk()
    {
        LeanTween.scale(mPeopleTalk, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setDelay(5).onComplete = (() =>
        {
            CCAction.MoveLocalX(m_Character.gameObject, -100, 0.5f, LeanTweenType.linear);
        });
    }
    
    /// <summary>
    /// Swaps the highlight. The old item goes back to scale 1 under m_Root_Low, and the new one
    /// goes to 1.2 under m_Root_High. Clicking the already-selected item lowers it and raises it
    /// again.
    /// </summary>
    private void OnPhotoClick(CSResultItem item)
    {
        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one * 1, 0.25f,LeanTweenType.linear);
        m_SelectedItem.SetSelected(false);
        m_SelectedItem.transform.SetParent(m_Root_Low);
        m_SelectedItem = item;
        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one * 1.2f, 0.3f,LeanTweenType.linear);
        m_SelectedItem.SetSelected(true);
        m_SelectedItem.transform.SetParent(m_Root_High);
       
    }

    protected override void ShowPopup()
    {
    }



    protected override void CloseBtnClick()
    {
        ClosePopup();
    }

    protected override void OnButtonClickWithButtonId(TallenorUIButtonID buttonID)
    {
        if (buttonID == TallenorUIButtonID.Common_Back)
        {
            ClosePopup();
            return;
        }
        base.OnButtonClickWithButtonId(buttonID);
    }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        switch (buttonName)
        {
            case "SureSelect":
                StartCoroutine(showSelectEffect());
                break;
            case "nextScene":
                GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Done_Click;
                TallenorMainController.EnterScene(nextScene);
                ClosePopup();
                break;
            case "SaveImage":
                // A repeat tap returns before dispatching again.
                if (issaveImage)
                    return;
                issaveImage = true;
                    string path = covershootSceneManager.GetPhotoPath(m_SelectedItem.PhotoID);
                    // The callback changes scene no matter what value saved has.
                    m_SavePhotoSingal.Dispatch(path, saved =>
                    {
                    GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Done_Click;
                    TallenorMainController.EnterScene(nextScene);
                    CloseBtnClick();
                });

                break;
            case "covershootRetry":
                // The retry signal waits until the slide-out finishes; CoverShootSceneManager
                // handles it by reopening the start popup.
                StartCoroutine(HidePanel(() =>
                {
                    csRetrySingal.Dispatch();
                }));

                break;

            default:
                base.OnButtonClickWithButtonName(buttonName);
                break;
        }
    }

    /// <summary>
    /// Leaves for the Map scene; returning true reports the back press as handled.
    /// </summary>
    protected override bool OnBackButtonPress()
    {
        ClosePopup();

        TallenorMainController.EnterScene(TallenorSceneID.Map);
        return true;
    }
}
