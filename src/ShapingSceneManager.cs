/*
 * Runs the avatar shaping scene: it prepares the current character for face editing, lets a
 * one-finger drag spin it, and turns it back to the camera when a shaping category, shaping item
 * or makeup item is clicked. Injected signals feed its handlers between AddListeners and
 * RemoveListeners. initCharacter hides accessories and swaps a hat for hair, and PlayEnd restores
 * them. It also moves the first-time flow step forward on Complete or Back, and rebuilds the
 * character after the role selection popup closes.
 */
using UnityEngine;
using System.Collections;
using Game;
using ZenmeNia;
using TabTale;
using UnityEngine.UI;

/// <summary>
/// Signals that carry a clicked category button, a clicked item button and a new role name;
/// ShapingSceneModule binds the two click signals.
/// </summary>
public class ShapingCategoryClickSignal : strange.extensions.signal.impl.Signal<ShapingCategoryButton>{ }
public class ShapingItemClickSignal : strange.extensions.signal.impl.Signal<ShapingItemButton>{}
public class ShapingNameChangeSignal : strange.extensions.signal.impl.Signal<string> { }

public class ShapingSceneManager : GameGenericSceneBase
{
    private MakeupNewControl m_MakeupControl;
    private ShapingAnimationData CurAniData;
    public GameObject editNameBtn;

    //引导时间
    [SerializeField]
    private GameObject m_HandTip;

    //遮罩
    [SerializeField]
    private GameObject m_Mask;

    [SerializeField]
    private Transform m_Title;

    private GameObject m_RoleHat;

    [SerializeField]
    private Collider m_UICollider;
    /// <summary>
    /// Set on every finger down from whether the UI collider was hit, and cleared when a drag ends;
    /// while true, drags do not rotate the character.
    /// </summary>
    private bool isUGUITouched = false;

    [SerializeField]
    private UnityEngine.UI.Text m_NameText;


    [Inject]
    public ZenmeNia.DownEventSignal m_DownSingal { get; set; }

    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }
  
    [Inject]
    public ShapingCategoryClickSignal shapingCategoryBtnClick { get; set; }

    [Inject]
    public ShapingItemClickSignal shapingItemClickSignal { get; set; }

    [Inject]
    public MakeupItemClickSignal makeupItemClickSignal { get; set; }

    [Inject]
    public ShapingNameChangeSignal shapingNameChangeSignal { get; set; }

    protected override void AddListeners()
    {
        base.AddListeners();
        // Multi-touch stays off only while this scene's listeners are registered; RemoveListeners
        // turns it back on.
        Input.multiTouchEnabled = false;
        m_DownSingal.AddListener(OnSceneDown);
        dragGestureSignal.AddListener(OnSceneDrag);
        shapingNameChangeSignal.AddListener(ChangeName);
        shapingCategoryBtnClick.AddListener(OnShapingCategoryBtnClick);
        shapingItemClickSignal.AddListener(OnShapingItemBtnClick);
        makeupItemClickSignal.AddListener(OnMakeupItemClick);
    }

    protected override void RemoveListeners()
    {
        Input.multiTouchEnabled = true;
        shapingCategoryBtnClick.RemoveListener(OnShapingCategoryBtnClick);
        m_DownSingal.RemoveListener(OnSceneDown);
        dragGestureSignal.RemoveListener(OnSceneDrag);
        shapingNameChangeSignal.RemoveListener(ChangeName);
        shapingItemClickSignal.RemoveListener(OnShapingItemBtnClick);
        makeupItemClickSignal.RemoveListener(OnMakeupItemClick);
        base.RemoveListeners();
    }

    protected override void OnLoadingFinished()
    {
        // Below flow step 2 the first-time flow has not completed this scene, so entry is logged
        // and the hand hint appears after five seconds.
        if (recordStateModel.FlowStep < 2)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_13_create_avatar_entered");
            Game.GameFlurry.DeltaDNA_TutorialStepCompleted("Avatar_custom_entered",11);
			StartCoroutine(ShowHandTip());
        }
        base.OnLoadingFinished();

        // The title intro plays only on the first entry to the current scene.
        if (gameGlobalData.GetEnterSceneCounts(gameGlobalData.CurSceneID) == 1)
        {
            StartCoroutine(TitleAnimation());
        }
    }

	IEnumerator ShowHandTip ()
	{
		yield return new WaitForSeconds(5.0f);
		m_HandTip.SetActive(true);
	}

    /// <summary>
    /// The mask stays on for the whole intro. The title grows from zero over 0.5 s, holds until 0.8
    /// s, then slides to its resting spot over 0.6 s, so the mask lifts about 1.4 s after the
    /// start.
    /// </summary>
    IEnumerator TitleAnimation()
    {
        m_Mask.SetActive(true);
        m_Title.localScale = Vector3.zero;

 
        m_Title.localPosition = new Vector3(-120.0f, -404.0f, 0.0f);


        LeanTween.scale(m_Title.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBack);
        yield return new WaitForSeconds(0.8f);

        LeanTween.moveLocal(m_Title.gameObject, new Vector3(-198.0f, -66.0f, 0.0f), 0.6f);
        yield return new WaitForSeconds(0.6f);
        m_Mask.SetActive(false);
    }

    protected override void initCharacter()
    {
        base.initCharacter();
        m_CurRole.gameObject.SetActive(true);
        // The rename button appears only once the flow is completed.
        editNameBtn.SetActive(recordStateModel.FlowCompleted);
        CurAniData = new ShapingAnimationData();
        m_CurRole.Animation.SetAnimatorController("Makeup_animator");
        m_CurRole.Animation.SetAnimationData(CurAniData);
        m_CurRole.Animation.SetCrossEnable(false);
        m_CurRole.Animation.Play("face_standby");
        m_CurRole.Animation.SetAutoSwithEnable(true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, false);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, false);
        // With a hat on, headdress items are hidden and the hat is swapped for hair while editing;
        // PlayEnd reverses both steps under the same check.
        if (shapingRoleData.IsHasHat(m_CurRole))
        {
            m_CurRole.Dress.SetDressItemsActiveByCategory("headdress", false);
            shapingRoleData.SetHairRemoveHat(m_CurRole);
        }
        m_MakeupControl = GetComponent<MakeupNewControl>();
        // Clear comes before Init because initCharacter runs again through Refresh after a new
        // role is picked.
        m_MakeupControl.Clear();
        m_MakeupControl.Init(m_CurRole.Body);
        GetComponent<ShapingUIControl>().Init();

        m_NameText.text = gameGlobalData.curRoleInfos.name;
        FaceToCamera();
    }

    /// <summary>
    /// Undoes initCharacter's edits: closes modals, clears the makeup control, shows the three
    /// hidden cover layers again and puts the hat back.
    /// </summary>
    protected override void PlayEnd()
    {
        base.PlayEnd();
        m_MainController.popManager.CloseAllModals();
        m_MakeupControl.Clear();
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, true);
        m_CurRole.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Elbow, true);
        if (shapingRoleData.IsHasHat(m_CurRole))
        {
            m_CurRole.Dress.SetDressItemsActiveByCategory("headdress", true);
            shapingRoleData.SetHatRemoveHair(m_CurRole);
        }
    }

    private void OnSceneDown(FingerDownEvent downEvent)
    {
        // Tests the touch against m_UICollider through the UI camera, so a drag that starts on the
        // panel does not spin the character.
        isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_UICollider);
    }

    private void OnSceneDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                break;
            case ContinuousGesturePhase.Updated:
                if (isUGUITouched == false && LeanTween.isTweening(m_CurRole.gameObject) == false)
                {
                    // Half a degree per pixel of horizontal drag, in the opposite direction: a
                    // DeltaMove.x of 20 turns the role by -10 degrees around Y. Skipped while any
                    // LeanTween runs on the role.
                    m_CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
                }
                break;
            case ContinuousGesturePhase.Ended:
                isUGUITouched = false;
                break;
        }
    }

    private void OnShapingCategoryBtnClick(ShapingCategoryButton pBtn)
    {
        FaceToCamera();
    }

    private void OnShapingItemBtnClick(ShapingItemButton button)
    {
        FaceToCamera();
    }

    public void OnMakeupItemClick(MakeupItemButton button)
    {
        FaceToCamera();
    }

    public void FaceToCamera()
    {
        if (m_CurRole != null)
        {
            // Turns the role to a Y angle of -6 over 0.3 s at linear speed.
            CCAction.RotateTo(m_CurRole.gameObject, new Vector3(0, -6, 0), 0.3f, LeanTweenType.linear);
        }
    }

    protected override void OnButtonClickWithButtonId(TallenorUINormalButton button, TallenorUIButtonID buttonID)
    {
        if (buttonID == TallenorUIButtonID.Common_Complete)
        {
            // The first Complete logs the step and sets FlowStep to 2, so later completions skip
            // the logging.
            if (recordStateModel.FlowStep < 2)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_14_create_avatar_completed");
                Game.GameFlurry.DeltaDNA_TutorialStepCompleted("Avatar_custom_complete",12);
                recordStateModel.FlowStep = 2;
            }
        }
        base.OnButtonClickWithButtonId(button, buttonID);
    }

    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        switch (pButtonName)
        {
            case "rename":
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_16);
                // The new name comes back through shapingNameChangeSignal, whose listener
                // ChangeName updates the label.
                TallenorMainController.ShowPopup("popups/ShapingNamePopup", IModalMaskType.Masked);
                break;
            case "selectRole":
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_16);
                TallenorMainController.ShowPopup("RoleSelectedPopup", IModalMaskType.Masked);
                break;
        }
        base.OnButtonClickWithButtonName(button, pButtonName);
    }

    private void ChangeName(string pName)
    {
        m_NameText.text = pName;
    }

    protected override void OnBackButtonClick()
    {
        // Leaving with Back also ends this flow step, but without the completion events.
        if (recordStateModel.FlowStep < 2)
        {
            recordStateModel.FlowStep = 2;
        }
        base.OnBackButtonClick();
    }

    /// <summary>
    /// Closing the girl choice ("RoleSelectedPopup", opened by the select button) reloads the
    /// character.
    /// </summary>
    protected override void OnPopupClose(string key)
    {
        base.OnPopupClose(key);
        if (key == "RoleSelectedPopup")
        {
            // The role is hidden and the old category buttons destroyed so InitCategories, run
            // again by initCharacter, does not add a second set.
            m_CurRole.gameObject.SetActive(false); 
            GetComponent<ShapingUIControl>().CleanCategory();
            StartCoroutine(Refresh());
		}
    }

    IEnumerator Refresh()
    {
        // Waiting for the frame end lets the deferred Destroy calls from CleanCategory take effect
        // before initCharacter rebuilds the categories.
        yield return new WaitForEndOfFrame();
        initCharacter();
    }

  }
