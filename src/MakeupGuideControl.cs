/*
 * Runs the makeup screen's guidance hints through CCGuideManager. Clicking a category starts a
 * repeating drag hint. It runs from the item button nearest AbsPos by height to a face position
 * for that category. It first appears after 1.5 seconds on the very first click and after 5
 * seconds on later clicks or finger-ups, then replays every 14 seconds. Touching the scene stops
 * it. While an item is being dragged, a finger hint runs from that button to the near face
 * position until the paint-end signal arrives. PlayPosGuide separately blinks a highlight object
 * for a category. endPos and the coroutine handles are shared between these paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using strange.extensions.mediation.impl;
using ZenmeNia;
using Game;

public class MakeupGuideControl : GameView
{
    #region Inject Dependency

    [Inject]
    public DownEventSignal m_DownSingal
    {
        get;
        set;
    }
    [Inject]
    public UpEventSignal m_UpEventSingal
    {
        get;
        set;
    }

    [Inject]
    public MakeupCategoryClickSignal m_CategoryBtnClickSignal
    {
        get;
        set;
    }

    [Inject]
    public MakeupItemDragStartSignal m_ItemDragStartSignal
    {
        get;
        set;
    }
    [Inject]
    public TallenorMakeupPaintEndSignal m_PaintEndSignal
    {
        get;
        set;
    }

    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    [Inject]
    public MakeupGlobalData makeupGlobalData { get; set; }

    #endregion

    [SerializeField] private GameObject m_EyeColor;
    [SerializeField] private GameObject m_EyeShadow;
    [SerializeField] private GameObject m_EyeLine;
    [SerializeField] private GameObject m_EyeBrow;
    [SerializeField] private GameObject m_EyeLash;
    [SerializeField] private GameObject m_Lip;
    [SerializeField] private GameObject m_Cheek;
    [SerializeField] private GameObject m_PattingDown;
    [SerializeField] private GameObject m_PattingUp;

    /// <summary>
    /// Highlight chosen by PlayPosGuide. It is null for painting with an index of 0 to 8, where
    /// only the down tip may blink.
    /// </summary>
    private GameObject m_GuideTarget;
    /// <summary>
    /// Set by PlayPosGuide and cleared both at the end of Play and by Stop, so m_PattingDown is
    /// always left inactive afterwards.
    /// </summary>
    private bool isPaintingDownTip = false;

    public CCGuideManager m_GuideManager;

    [SerializeField] private Transform m_EyeBrowPos;
    [SerializeField] private Transform m_EyePos;
    [SerializeField] private Transform m_LipPos;
    [SerializeField] private Transform m_CheekPos;
    [SerializeField] private Transform m_PaintPos;

    private TallenorMakeupCategory category;
    private List<MakeupItemButton> itemDataList;

    /// <summary>
    /// Shared by the drag hint and the finger hint; each InitTargetPosition call overwrites it.
    /// </summary>
    public Vector3 endPos;

    /// <summary>
    /// Handle of the repeating drag-hint loop. It is replaced on each click or finger-up.
    /// </summary>
    private Coroutine hand;

    /// <summary>
    /// Indices 0 to 3 are read: eyebrow, eyes, cheek (also used for painting) and lips. The array
    /// needs at least four entries.
    /// </summary>
    [SerializeField]
    private Transform[] m_FarPos;

    public Transform AbsPos;

    private Coroutine finger;

    /// <summary>
    /// True only until the first category click; it selects the shorter 1.5 s first delay.
    /// </summary>
    private bool One = true;
    /// <summary>
    /// Guards StopFinger so m_GuideManager.Stop runs only while a finger hint is active.
    /// </summary>
    private bool m_InFingerGuide = false;

    #region Inherit Method

    protected override void AddListeners()
    {
        base.AddListeners();
        m_CategoryBtnClickSignal.AddListener(getMakeupCategoryButton);
        m_ItemDragStartSignal.AddListener(OnMakeupItemStartDrag);
        m_PaintEndSignal.AddListener(OnItemEndDrag);
        m_DownSingal.AddListener(OnSceneDown);
        m_UpEventSingal.AddListener(OnSceneUP);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CategoryBtnClickSignal.RemoveListener(getMakeupCategoryButton);
        m_ItemDragStartSignal.RemoveListener(OnMakeupItemStartDrag);
        m_PaintEndSignal.RemoveListener(OnItemEndDrag);
        m_DownSingal.RemoveListener(OnSceneDown);
        m_UpEventSingal.RemoveListener(OnSceneUP);
    }

    #endregion

    #region Method

    /// <summary>
    /// Does nothing once the scene is finished. For Painting, index -1 or 9 and above blink
    /// m_PattingUp. Indexes 0 to 8 instead set the down tip, so for example index 4 blinks only
    /// m_PattingDown. Categories with no case keep the previous m_GuideTarget, which then blinks
    /// again.
    /// </summary>
    public void PlayPosGuide(TallenorMakeupCategory category, int index = -1)
    {
        if (makeupGlobalData.sceneFinished)
        {
            return;
        }

        switch (category)
        {
            case TallenorMakeupCategory.Painting:
                if (index == -1)
                {
                    m_GuideTarget = m_PattingUp;
                }
                else if (index < 9)
                {
                    isPaintingDownTip = true;
                    m_GuideTarget = null;
                }
                else
                    m_GuideTarget = m_PattingUp;

                break;
            case TallenorMakeupCategory.Cheek:
                m_GuideTarget = m_Cheek;
                break;
            case TallenorMakeupCategory.Eyelash:
                m_GuideTarget = m_EyeLash;
                break;
            case TallenorMakeupCategory.Eyeline:
                m_GuideTarget = m_EyeLine;
                break;
            case TallenorMakeupCategory.Eyebrow:
                m_GuideTarget = m_EyeBrow;
                break;
            case TallenorMakeupCategory.Eyeshadow:
                m_GuideTarget = m_EyeShadow;
                break;
            case TallenorMakeupCategory.Eyecolor:
                m_GuideTarget = m_EyeColor;
                break;
            case TallenorMakeupCategory.Lipgloss:
            case TallenorMakeupCategory.Lipstick:
                m_GuideTarget = m_Lip;
                break;
            default:
                break;
        }

        StartCoroutine(Play());
    }

    IEnumerator Play()
    {

        // Six toggles 0.35 s apart take 2.1 s. Starting from inactive, that is on, off, on, off,
        // on, off: three blinks. The SetActive(false) afterwards makes sure it ends hidden even if
        // it started active.
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.35f);
            if (isPaintingDownTip)
            {
                Debug.LogError(roleControl.CurRole.transform.localEulerAngles.y);
                // The down tip blinks only while the role's Y rotation is within 20 degrees of 0.
                // For example, 350 passes but 30 skips that toggle.
                if (roleControl.CurRole.transform.localEulerAngles.y < 20f ||
                    roleControl.CurRole.transform.localEulerAngles.y > 340f)
                {
                    m_PattingDown.SetActive(!m_PattingDown.activeSelf);
                }
            }

            if (m_GuideTarget != null)
            {
                m_GuideTarget.SetActive(!m_GuideTarget.activeSelf);
            }
        }

        if (isPaintingDownTip)
        {
            isPaintingDownTip = false;
            m_PattingDown.SetActive(false);
        }

        if (m_GuideTarget != null)
           m_GuideTarget.SetActive(false);
    }

    public void Stop()
    {
        // StopAllCoroutines ends every coroutine on this component, so the drag and finger hint
        // loops stop too, not only Play.
        StopAllCoroutines();
        if (m_GuideTarget != null)
        {
            m_GuideTarget.SetActive(false);
        }

        if (isPaintingDownTip)
        {
            isPaintingDownTip = false;
            m_PattingDown.SetActive(false);
        }
    }

    #endregion

    #region Event of User 

    #region Old

    /// <summary>
    /// Stops the drag-hint loop and the drag animation in progress; a finger hint is left running.
    /// </summary>
    private void OnSceneDown(FingerDownEvent downEvent)
    {
        if (hand != null)
        {
            StopCoroutine(hand);
        }

        m_GuideManager.Drag.Stop();
    }

    private void OnSceneUP(FingerUpEvent downEvent)
    {
        if (makeupGlobalData.sceneFinished)
        {
            return;
        }

        // Finger-up restarts the drag hint with the 5-second delay.
        hand = StartCoroutine(StartKeepTime());
    }

    #endregion

    #region New

    private void getMakeupCategoryButton(MakeupCategoryButton pButton)
    {
        category = pButton.CategoryData.Category;

        if (One)
        {
            One = false;
            hand = StartCoroutine(StartKeepTime(true));
        }
        else
            hand = StartCoroutine(StartKeepTime());
    }

    private IEnumerator StartKeepTime(bool isInit = false)
    {
        // StartCoroutine runs this body up to its first yield before returning. At this point hand
        // still refers to the previous loop, and that is how the old loop gets stopped.
        if (hand != null)
        {
            StopCoroutine(hand);
        }

        if (isInit)
        {
            yield return new WaitForSeconds(1.5f);
        }

        if (!isInit)
        {
            yield return new WaitForSeconds(5f);
        }


        // The target is picked after the delay, so the camera position at that moment decides
        // between the far and near anchors.
        InitTargetPosition(category);

        GetComponentInParent<GameMakeupFaceAndEyeSceneManage>().MakeCharacterFaceToCamera();

        while (true)
        {
            // The start button is searched again on every pass, while endPos is only set before
            // the loop. A later PlayFinger therefore changes the end point of the following
            // passes.
            m_GuideManager.Drag.Play(InitStartPosition().position, endPos);
            yield return new WaitForSeconds(14f);
        }
    }

    /// <summary>
    /// The far anchors are used when the camera's z is above 0.7, unless noFar is set. Example:
    /// with z=1.0 and Cheek, the target is m_FarPos[2]; with z=0.5, it is m_CheekPos. Categories
    /// with no case leave endPos unchanged.
    /// </summary>
    private void InitTargetPosition(TallenorMakeupCategory _category, bool noFar = false)
    {
        if (Camera.main.transform.position.z > 0.7f && !noFar)
        {
            switch (_category)
            {
                case TallenorMakeupCategory.Eyebrow:
                    endPos = m_FarPos[0].position;
                    break;
                case TallenorMakeupCategory.Eyecolor:
                case TallenorMakeupCategory.Eyelash:
                case TallenorMakeupCategory.Eyeline:
                case TallenorMakeupCategory.Eyeshadow:
                    endPos = m_FarPos[1].position;
                    break;
                case TallenorMakeupCategory.Cheek:
                    endPos = m_FarPos[2].position;
                    break;
                case TallenorMakeupCategory.Lipgloss:
                case TallenorMakeupCategory.Lipstick:
                    endPos = m_FarPos[3].position;
                    break;
                case TallenorMakeupCategory.Painting:
                    endPos = m_FarPos[2].position;
                    break;
            }
        }
        else
        {
            switch (_category)
            {
                case TallenorMakeupCategory.Eyebrow:
                    endPos = m_EyeBrowPos.position;
                    break;
                case TallenorMakeupCategory.Eyecolor:
                case TallenorMakeupCategory.Eyelash:
                case TallenorMakeupCategory.Eyeline:
                case TallenorMakeupCategory.Eyeshadow:
                    endPos = m_EyePos.position;
                    break;
                case TallenorMakeupCategory.Cheek:
                    endPos = m_CheekPos.position;
                    break;
                case TallenorMakeupCategory.Lipgloss:
                case TallenorMakeupCategory.Lipstick:
                    endPos = m_LipPos.position;
                    break;
                case TallenorMakeupCategory.Painting:
                    endPos = m_PaintPos.position;
                    break;
            }
        }
    }

    private Transform InitStartPosition()
    {
        itemDataList = GetComponentInParent<GameMakeupUIControl>().ButtonList;

        float minDistance = 1000000;
        Transform nearestPos = null;
        foreach (MakeupItemButton tempitemDataList in itemDataList)
        {
            // Measured from AbsPos rather than from this object. Example: with AbsPos at y=0 and
            // buttons at y=-0.4 and y=0.6, the first button is chosen.
            var tempDis = Mathf.Abs(AbsPos.position.y -
                                    tempitemDataList.transform.position.y);
            if (tempDis < minDistance)
            {
                minDistance = tempDis;
                nearestPos = tempitemDataList.transform;
            }
        }

        return nearestPos;
    }

    private void OnMakeupItemStartDrag(MakeupItemButton pButton)
    {
        if (makeupGlobalData.sceneFinished)
        {
            return;
        }

        PlayFinger(pButton.transform);
    }

    private void OnItemEndDrag(TallenorMakeupCategory _category)
    {
        // Any paint-end ends the finger hint, whatever the category.
        StopFinger();
    }

    #endregion

    #endregion

    public void PlayFinger(Transform start)
    {
        // noFar forces the near anchors regardless of the camera. This also overwrites the endPos
        // used by a running drag loop.
        InitTargetPosition(category,true);
        finger = StartCoroutine(PlayFignerEffect(start));
        m_InFingerGuide = true;
    }

    IEnumerator PlayFignerEffect(Transform start)
    {
        // Every pass shows the finger once, then waits 2 s plus 5 s. Because a goes 3, 2, 1, 0 and
        // is reset to 3 as soon as it hits 0, the a > 0 branch runs on every pass.
        int a = 3;
        while (true)
        {
            if (a > 0)
            {
                a--;
                m_GuideManager.ShowFinger(start.position, endPos);
                yield return new WaitForSeconds(2f);
            }

            if (a == 0)
            {
                a = 3;
            }

            yield return new WaitForSeconds(5f);
        }
    }

    public void StopFinger()
    {
        if (m_InFingerGuide)
        {
            if (finger != null)
            {
                StopCoroutine(finger);
            }
            m_GuideManager.Stop();
            m_InFingerGuide = false;
        }
    }
}
