/*
 * Drives the nail UI and the camera. Init builds the category bar in a coroutine with Shape
 * preselected, which loads that category's item buttons and starts a repeating drag hint. Picking
 * another category slides the item grid out and in with new buttons and moves the camera. m_State
 * (Hand, Guide, Finger) and m_HandState decide whether tapping a nail zooms to that finger and
 * opens the hand. While a camera tween runs, input is blocked by m_UICollider, m_CameraInMove and
 * TouchEnable. Each item key earns stars only on its first finish.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.UI;

public class NailUIControl : GameView
{
    [SerializeField]
    private GameObject m_UICollider;

    [SerializeField]
    private TallenorScrollControl m_CategoryScroll;
    [SerializeField]
    private TallenorScrollControl m_ItemScroll;

    [SerializeField]
    private Transform m_CameraFar;
    [SerializeField]
    private Transform m_CameraNear;
    [SerializeField]
    private Transform m_CameraWork;
    /// <summary>
    /// Indexed by a nail's index minus one in OnTapGesture, so entry 0 belongs to nail index 1.
    /// </summary>
    [SerializeField]
    private Transform[] m_FingerNearTrans;

    private NailCategoryButton m_SelectedCategoryButton;

    private NailGuideControl m_GuideControl;

    //标记已经使用过的内容，用于判断是否给星
    private List<string> m_UsedHistory;

    private TallenorRoleEntity m_Role;
    private CCNailControl m_NailControl;

    [SerializeField]
    private NailStateButton m_StateButton;

    /// <summary>
    /// Hand frames the whole hand and ignores taps, Guide accepts a tap on a nail, and Finger has
    /// the camera zoomed on one finger.
    /// </summary>
    private NailButtonState m_State;
    /// <summary>
    /// Set to true only when OnStateClick enters Guide. Every exit from Guide sets it back to
    /// false.
    /// </summary>
    private bool m_TapEnable;
    /// <summary>
    /// True while a camera tween started here is running. OnStateClick ignores clicks during that
    /// time.
    /// </summary>
    private bool m_CameraInMove;
    /// <summary>
    /// The anchor last targeted, compared by reference so a move to the same anchor can be skipped.
    /// Start sets it to m_CameraNear.
    /// </summary>
    private Transform m_CameraState;
    private NailHandState m_HandState;
    private int m_MoveInCount;

    [Inject]
    public ZenmeNia.DownEventSignal m_DownSingal { get; set; }

    [Inject]
    public ZenmeNia.UpEventSignal m_UpEventSingal { get; set; }

    [Inject]
    public TapGestureSignal tapGestureSignal { get; set; }

    protected override void AddListeners()
    {
        base.AddListeners();

        tapGestureSignal.AddListener(OnTapGesture);
        m_DownSingal.AddListener(HideGuide);
        m_UpEventSingal.AddListener(ShowGuide);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();

        tapGestureSignal.RemoveListener(OnTapGesture);
        if (m_Role != null) {
            m_Role.Animation.m_OnFinishAnimation -= OnAnimPlayOver;
        }

        m_DownSingal.RemoveListener(HideGuide);
        m_UpEventSingal.RemoveListener(ShowGuide);

    }

    protected override void Start()
    {
        base.Start();

        m_StateButton.onStateClick = this.OnStateClick;
        m_CameraState = m_CameraNear;
    }

    [Inject]
    public Game.GameRecordStateModel recordStateModel { get; set; }

    public void Init(TallenorRoleEntity role, CCNailControl nailControl)
    {
        m_GuideControl = GetComponentInChildren<NailGuideControl>();
        m_UsedHistory = new List<string>();

        m_Role = role;
        m_NailControl = nailControl;

        InitUICategory();

        m_State = NailButtonState.Hand;
        m_HandState = NailHandState.Close;
        m_NailControl.SetHandState(NailHandState.Close);
        // The button always gets the opposite of m_State, here and in OnTapGesture: Finger while
        // the state is Hand, and Hand while it is Finger.
        m_StateButton.SetState(NailButtonState.Finger);
        m_StateButton.gameObject.SetActive(true);
        m_StateButton.SetState(NailButtonState.Finger);
        // The blocker is raised only during camera tweens.
        m_UICollider.SetActive(false);

        m_CategoryScroll.UpdateGridNoAnction();

        //播放一个动画，防止预加载问题
        m_Role.Animation.Play("nailsalon");
        // Unsubscribed in RemoveListeners. After every role animation, OnAnimPlayOver refreshes
        // the nail colliders.
        m_Role.Animation.m_OnFinishAnimation += OnAnimPlayOver;
    }

    private void InitUICategory()
    {
        // Stops every coroutine on this component, including a running guide loop or item-list
        // transition, before the bar is rebuilt.
        StopAllCoroutines();
        StartCoroutine(LoadCategory());
    }

    private IEnumerator LoadCategory()
    {
        m_CategoryScroll.Clear();
        // Clearing, creating buttons and sizing the scroll happen in separate frames, so InitSize
        // only runs once the new buttons have existed for a frame.
        yield return new WaitForEndOfFrame();

        List<NailCategory> categoryList = new List<NailCategory>() {
            NailCategory.Shape,
            NailCategory.Polish,
            NailCategory.Sticker,
            NailCategory.Pattern,
            NailCategory.Rhinestone,
            NailCategory.Ring,
            NailCategory.Bracelets
        };
        foreach (var category in categoryList) {
            NailCategoryButton button = NailCategoryButton.Create(category, m_CategoryScroll.GridGroup.transform);
            button.onCategoryClick = this.OnCategoryClick;
            // Shape is selected through the default handler, which has no earlier category guide
            // to hide.
            if (button.category == NailCategory.Shape) {
                OnDefaultCategoyClick(button);
            }

            //刷新下按钮状态
            button.ClearButtonState();
        }

        yield return new WaitForEndOfFrame();

        m_CategoryScroll.InitSize();
        m_CategoryScroll.SetGridEnable(true);
    }

    private IEnumerator UpdateItemList(NailCategory category)
    {
        // Scrolling stays off for the whole transition. If a category is already selected, the
        // grid moves to local Y -768 over 0.3 s and is cleared. New buttons start at a local Y
        // equal to the grid height and move to 0 over 0.3 s.
        m_ItemScroll.ScrollRect.enabled = false;
        if (m_SelectedCategoryButton != null) {
            //先收起来
            CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768, 0.3f);
            yield return new WaitForSeconds(0.3f);

            //清理掉
            m_ItemScroll.Clear();
            yield return new WaitForEndOfFrame();
        }

        LoadItems(category);

        //再弹上来
        CCPosition.SetLocal_Y(m_ItemScroll.GridGroup.transform, m_ItemScroll.GridGroup.GetComponent<RectTransform>().GetHeight());
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, 0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForEndOfFrame();
        m_ItemScroll.ScrollRect.enabled = true;
    }

    private void LoadItems(NailCategory category)
    {
        m_ItemScroll.GridGroup.SetInfo(category.GetGridInfo());

        int[] sortArray = category.GetSortArray();
        // A sort array fixes the order of the buttons. Otherwise texture indices run from
        // GetStartIndex to GetCount inclusive: start 1 and count 5 give textures 1 to 5 at sort
        // positions 1 to 5. The first button becomes the guide's start button.
        if (sortArray != null) {
            for (int i = 0, max = sortArray.Length; i < max; i++) {
                NailItemButton t = AddItemButton(category, sortArray[i], i + 1);
                if (i == 0) {
                    m_GuideStartButton = t;
                }
            }
        } else {
            int max = category.GetCount();
            int startIndex = category.GetStartIndex();
            int sortIndex = 0;

            for (int j = startIndex; j <= max; j++) {
                NailItemButton t = AddItemButton(category, j, sortIndex + 1);
                if (sortIndex == 0) {
                    m_GuideStartButton = t;
                }
                sortIndex++;
            }
        }

        // The clear button is added last, with texture 1 for Shape or 0 for other categories, and
        // sort index 1. It is not wired to OnItemFinished, so finishing it adds no score here.
        NailItemButton button = NailItemButton.CreateClearButton(new NailItemData(category, category == NailCategory.Shape ? 1 : 0, 1), m_ItemScroll.GridGroup.transform);
        button.onItemWork = this.OnItemWork;
        button.SetControl(m_GuideControl, m_Role, m_NailControl);
        m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
    }

    private NailItemButton AddItemButton(NailCategory category, int textureIndex, int sortIndex)
    {
        NailItemData itemData = new NailItemData(category, textureIndex, sortIndex);
        NailItemButton button = NailItemButton.Create(itemData, m_ItemScroll.GridGroup.transform);
        button.onItemFinished = OnItemFinished;
        button.onItemWork = OnItemWork;
        button.SetControl(m_GuideControl, m_Role, m_NailControl);

        // Named by the same key that OnItemFinished records.
        button.name = itemData.key;

        return button;
    }

    private void OnDefaultCategoyClick(NailCategoryButton button)
    {
        if (button == m_SelectedCategoryButton) {
            return;
        }
        if (m_SelectedCategoryButton != null) {
            m_SelectedCategoryButton.Selected = false;
        }
        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;

        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));

        MoveCamera(button.category, null);

        ShowGuide(true);
    }
    
    private void OnCategoryClick(NailCategoryButton button)
    {
        if (button == m_SelectedCategoryButton) {
            return;
        }
        if (m_SelectedCategoryButton != null) {
            // Unlike the default handler, this hides the guide of the previous category before
            // switching.
            m_GuideControl.HideGuide(m_SelectedCategoryButton.category);
            m_SelectedCategoryButton.Selected = false;
        }
        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;

        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));

        MoveCamera(button.category, null);

        // Restarts the drag hint with the shorter 1.5 s delay used for an initial show.
        ShowGuide(true);
    }

    //---------------------------------

    private void OnItemFinished(NailItemButton button)
    {
        // Stars are given once per item key. Init resets the history, so the same item can earn
        // stars again after a re-init.
        if (!m_UsedHistory.Contains(button.Data.key)) {
            m_UsedHistory.Add(button.Data.key);
            AddScore(button);
        }
    }

    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    private void AddScore(NailItemButton button)
    {
        // Every first-time finish dispatches the same signal: type 3, value 35.
        int scoreType = 3;
        int scoreValue = 35;

        generateStarSingal.Dispatch(scoreType, scoreValue);
    }

    private void OnItemWork(NailCategory category, bool inWork)
    {
        // Ignored while zoomed on a finger, which keeps the camera on that finger. Earlier tweens
        // on the camera are cancelled so the moves do not overlap. Starting work moves the camera
        // to the work anchor in 0.3 s and shows the category guide once the rotation ends.
        // Stopping returns to the near anchor and then runs HideHandGuide.
        if (m_State == NailButtonState.Finger) {
            return;
        }

        GameObject camera = Camera.main.gameObject;
        LeanTween.cancel(camera);
        if (inWork) {
            LeanTween.moveLocal(camera, m_CameraWork.position, 0.3f);
            LeanTween.rotate(camera, m_CameraWork.eulerAngles, 0.3f).setOnComplete(() =>
            {
                m_GuideControl.ShowGuide(category);
            });

            m_CameraState = m_CameraWork;
        } else {
            LeanTween.moveLocal(camera, m_CameraNear.position, 0.3f);
            LeanTween.rotate(camera, m_CameraNear.eulerAngles, 0.3f).setOnComplete(() =>
            {
                HideHandGuide();
            });

            m_CameraState = m_CameraNear;
        }
    }

    //---------------------------------

    //移动到适合拍照的位置
    public void MoveToTakePhotoPos(System.Action onFinish)
    {
        // Closes an open hand, hides the state button, forces Hand and frames the far anchor. If
        // the camera already targets the far anchor and the hand was not just closed, onFinish
        // runs immediately.
        bool closeHand = false;
        if (m_HandState == NailHandState.Open) {
            m_Role.Animation.Play("hand_close");
            m_HandState = NailHandState.Close;
            m_NailControl.SetHandState(NailHandState.Close);
            closeHand = true;
        }
        m_StateButton.gameObject.SetActive(false);
        m_State = NailButtonState.Hand;
        m_GuideControl.HideGuide(NailCategory.Shape);

        Transform cameraTrans = m_CameraFar;
        if (cameraTrans == m_CameraState && !closeHand) {
            if (onFinish != null) {
                onFinish();
            }
            return;
        }
        
        m_CameraState = cameraTrans;
        GameObject camera = Camera.main.gameObject;

        LeanTween.cancel(camera);
        m_CameraInMove = true;
        m_UICollider.SetActive(true);
        TallenorMainController.Instance.TouchEnable = false;
        // The move takes 1.2 s and the rotation 1 s, so this callback fires after both are done.
        // Unlike MoveCamera, it does not turn TouchEnable back on.
        LeanTween.moveLocal(camera, cameraTrans.position, 1.2f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            m_CameraInMove = false;
            m_UICollider.SetActive(false);
            if (onFinish != null) {
                onFinish();
            }
        });
        LeanTween.rotate(camera, cameraTrans.eulerAngles, 1).setEase(LeanTweenType.easeOutSine);
    }

    //切换镜头
    public void MoveCamera(NailCategory category, System.Action onFinish)
    {
        // The five nail categories keep the state button visible and drop Guide back to Hand. In
        // Finger the method returns here, leaving the camera in place without calling onFinish.
        // Ring and Bracelets force Hand and hide the button.
        if (category == NailCategory.Shape || category == NailCategory.Polish || category == NailCategory.Sticker || category == NailCategory.Rhinestone || category == NailCategory.Pattern) {
            m_StateButton.gameObject.SetActive(true);
            if (m_State == NailButtonState.Guide) {
                m_State = NailButtonState.Hand;
                m_TapEnable = false;
            }

            if (m_State == NailButtonState.Finger) {
                return;
            }
        } else {
            m_State = NailButtonState.Hand;
            m_TapEnable = false;
            m_StateButton.SetState(NailButtonState.Finger);
            m_StateButton.gameObject.SetActive(false);
        }

        bool closeHand = false;
        if (m_HandState == NailHandState.Open) {
            m_Role.Animation.Play("hand_close");
            m_HandState = NailHandState.Close;
            m_NailControl.SetHandState(NailHandState.Close);
            closeHand = true;
        }
        m_GuideControl.HideGuide(NailCategory.Shape);

        Transform cameraTrans;
        // Bracelets use the far anchor; every other category, including Ring, uses the near one.
        if (category == NailCategory.Bracelets) {
            cameraTrans = m_CameraFar;
        } else {
            cameraTrans = m_CameraNear;
        }

        // The tween is skipped when the anchor has not changed, unless the hand was just closed.
        if (cameraTrans == m_CameraState && !closeHand) {
            if (onFinish != null) {
                onFinish();
            }
            return;
        }

        m_CameraState = cameraTrans;
        GameObject camera = Camera.main.gameObject;

        LeanTween.cancel(camera);
        m_CameraInMove = true;
        m_UICollider.SetActive(true);
        TallenorMainController.Instance.TouchEnable = false;
        LeanTween.moveLocal(camera, cameraTrans.position, 1.2f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            // Accessory guide positions are set only after the camera has reached the far view.
            if (category == NailCategory.Bracelets) {
                m_GuideControl.InitAccessoryPosition();
            }

            m_CameraInMove = false;
            m_UICollider.SetActive(false);
            TallenorMainController.Instance.TouchEnable = true;
            if (onFinish != null) {
                onFinish();
            }
        });

        LeanTween.rotate(camera, cameraTrans.eulerAngles, 1).setEase(LeanTweenType.easeOutSine); 
    }

    private void OnStateClick()
    {
        // Cycles Hand to Guide (taps on nails on, state guide shown), Guide to Hand (taps off),
        // and Finger to Hand (camera back to near, hand closed).
        if (m_CameraInMove) {
            return;
        }

        if (m_State == NailButtonState.Hand) {
            m_State = NailButtonState.Guide;
            m_TapEnable = true;
            m_GuideControl.ShowStateGuide();

        } else if (m_State == NailButtonState.Guide) {
            m_GuideControl.HideGuide(NailCategory.Shape);
            m_State = NailButtonState.Hand;
            m_TapEnable = false;

        } else if (m_State == NailButtonState.Finger) {
            m_GuideControl.HideGuide(NailCategory.Shape);
            CameraMoveBack();
            m_State = NailButtonState.Hand;
            m_StateButton.SetState(NailButtonState.Finger);
            m_Role.Animation.Play("hand_close");
            m_NailControl.SetHandState(NailHandState.Close);
            m_HandState = NailHandState.Close;
        }
    }

    private void HideHandGuide()
    {
        // Runs when item work ends. It leaves Guide for Hand and shows the state button for every
        // category except Ring and Bracelets.
        if (m_State == NailButtonState.Guide) {
            m_State = NailButtonState.Hand;
            m_TapEnable = false;
        }

        if (m_SelectedCategoryButton.category == NailCategory.Ring || m_SelectedCategoryButton.category == NailCategory.Bracelets) {
            m_StateButton.gameObject.SetActive(false);
        } else {
            m_StateButton.gameObject.SetActive(true);
        }
    }

    private void OnTapGesture(TapGesture tap)
    {
        // A tap counts only in Guide mode. A tap that hits no Shape nail collider is ignored, and
        // Guide mode stays on.
        if (!m_TapEnable) {
            return;
        }
        //初始位不能放大
        NailItemTag nailItem = m_NailControl.ColliderControl.GetTouchCollider(NailCategory.Shape, tap.Position);
        if (nailItem == null) {
            return;
        }

        // Input stays blocked until the 1 s move ends. The rotation also lasts 1 s.
        TallenorMainController.Instance.TouchEnable = false;
        m_CameraInMove = true;
        m_UICollider.SetActive(true);

        GameObject camera = Camera.main.gameObject;

        Debug.LogError(nailItem.index);
        // Nail indices start at 1, so index 1 becomes finger 0 for the drag hint and selects
        // m_FingerNearTrans[0].
        curSelectFinger = nailItem.index - 1;

        Transform fingerTrans = m_FingerNearTrans[nailItem.index - 1];
        LeanTween.moveLocal(camera, fingerTrans.position, 1).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            m_CameraInMove = false;
            m_UICollider.SetActive(false);
            TallenorMainController.Instance.TouchEnable = true;
        });
        LeanTween.rotate(camera, fingerTrans.eulerAngles, 1).setEase(LeanTweenType.easeOutSine); 

        m_TapEnable = false;
        m_State = NailButtonState.Finger;

        m_StateButton.SetState(NailButtonState.Hand);
        m_GuideControl.HideGuide(NailCategory.Shape);
        m_Role.Animation.Play("hand_open");
        m_NailControl.SetHandState(NailHandState.Open);
        m_HandState = NailHandState.Open;

        m_MoveInCount++;
    }

    private void CameraMoveBack()
    {
        // Here the rotation, not the move, carries the completion callback; both last 1 s.
        TallenorMainController.Instance.TouchEnable = false;
        m_CameraInMove = true;
        m_UICollider.SetActive(true);

        GameObject camera = Camera.main.gameObject;

        Transform cameraTrans = m_CameraNear;
        LeanTween.moveLocal(camera, cameraTrans.position, 1).setEase(LeanTweenType.easeOutSine);
        LeanTween.rotate(camera, cameraTrans.eulerAngles, 1).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            m_CameraInMove = false;
            m_UICollider.SetActive(false);
            TallenorMainController.Instance.TouchEnable = true;
        }); 
    }

    //手动画结束
    private void OnAnimPlayOver(CCAnimationData animdata)
    {
        // Keeps the nail hit tests in OnTapGesture matching the pose left by hand_open or
        // hand_close.
        m_NailControl.UpdateCollider();
    }

    //---------------------------------

    private NailItemButton m_GuideStartButton;

    [SerializeField]
    private CCGuideManager m_GuideManager;

    [SerializeField]
    Transform AbsPos;

    /// <summary>
    /// Handle of the running hint loop. Null means no loop is running, which lets
    /// ShowGuide(FingerUpEvent) avoid starting a second one.
    /// </summary>
    Coroutine hand;

    /// <summary>
    /// Zero-based finger from the last accepted tap, or -1 before any tap. It is read only while
    /// the hand is open.
    /// </summary>
    int curSelectFinger = -1;

    IEnumerator StartKeepTime(bool isInit = false)
    {
        if (hand != null) {
            StopCoroutine(hand);
        }

        // The first hint appears 1.5 s after an initial show, or 5 s after a finger release.
        if (isInit) {
            yield return new WaitForSeconds(1.5f);
        }

        if (!isInit) {
            yield return new WaitForSeconds(5f);
        }
      
        // Every 14 s, drags from the item button nearest AbsPos in height to the category's guide
        // point. That point uses finger -1 when the hand is closed, otherwise curSelectFinger.
        while (true) {
            if(m_HandState == NailHandState.Close) 
            {
                endPos = m_GuideControl.GetGuidePos(m_SelectedCategoryButton.category, -1);
            }else {
                endPos = m_GuideControl.GetGuidePos(m_SelectedCategoryButton.category, curSelectFinger);
            }       
            m_GuideManager.Drag.Play(InitStartPosition().position, endPos);
            yield return new WaitForSeconds(14.0f);
        }
    }

    public void ShowGuide(bool isInit)
    {
        // This overload always restarts the loop. The event overloads are registered on the up and
        // down signals.
        if (hand != null) {
            StopCoroutine(hand);
        }
        hand = StartCoroutine(StartKeepTime(isInit));
    }

    Vector3 endPos = Vector3.zero;

    public void ShowGuide(FingerUpEvent eventPoint)
    {
        if (hand != null) {
            return;
        }
        // Starts a loop only if none is running, so repeated finger releases do not stack loops.
        hand = StartCoroutine(StartKeepTime(false));
    }

    public void HideGuide(FingerDownEvent eventPoint)
    {
        if (hand != null) {
            StopCoroutine(hand);
            // Clearing the handle lets the next finger release start the loop again.
            hand = null;
        }
        
        m_GuideManager.Drag.Stop();
    }

    private Transform InitStartPosition()
    {
        NailItemButton[] temps = m_ItemScroll.GridGroup.GetComponentsInChildren<NailItemButton>();
        // Large starting distance so the first button always wins. Buttons at y 2 and 5 with
        // AbsPos at 4 select the one at 5 (distance 1 against 2). Returns null when the grid has
        // no buttons.
        float tempDis = 1000000;
        Transform startPostion = null;

        foreach (var item in temps)
        {
            float pos = Mathf.Abs(AbsPos.position.y - item.transform.position.y);
            if (pos < tempDis)
            {
                tempDis = pos;
                startPostion = item.transform;
            }
        }

        return startPostion;
    }

}
