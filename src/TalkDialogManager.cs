/*
 * Shows a talk bubble with an optional avatar, text, confirm button and hand tip, made from a left
 * or right prefab in Resources. ShowAutioCloseDialog pops the bubble in and waits for a deadline,
 * a button tap or any tap. It then shrinks the bubble and dispatches whether the button was used.
 * The timer, the tap handler and the back handler share timeCount, and setting it to 0 ends the
 * wait. Registering hides every part and subscribes to the back button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;
using strange.extensions.signal.impl;
using UnityEngine.Events;
public class TalkDialogManager :GameView, IBackButtonListener {

    /// <summary>
    /// Deadline in Time.time seconds; the dialog stays open while it lies in the future.
    /// </summary>
    float timeCount;

    [Header("角色")]
    public GameObject avatarUiParent;
    public Image avatarImage;
    public RawImage avatarRawImage;

    [Header("对话框背板")]
    public RectTransform bgRectTrans;
    [Header("对话文本")]
    public GameObject textUiParent;
    public Text contentText;
    [Header("确定按钮")]
    public GameObject btnUi;

    [Header("手提示")]
    public bool showTip=false;
    public GameObject handTip;

    [Header("UI层遮挡版")]
    public GameObject maskUi;

    /// <summary>
    /// Value returned from the back handler; false lets the press pass on.
    /// </summary>
    public bool handleBackEvnet = false;
    /// <summary>
    /// When false, taps outside the button don't end the dialog.
    /// </summary>
    public bool enableTouch = true;

    /// <summary>
    /// 对话框保留时间
    /// </summary>
    public float closeTime = 5;
    public float tipTime = 3;
   

    //静态工厂方法
    public static TalkDialogManager CreateDialogManager( GameObject pUiParent,bool pIsLeft=true)
    {
        // Loads the prefab for the chosen side, instantiates it under pUiParent and resets local
        // scale, position and rotation so it sits at the parent's origin.
        string pPrePath = pIsLeft ? "TalkDialogManagerLeft" : "TalkDialogManagerRight";
        GameObject pRes = Resources.Load<GameObject>(pPrePath);
        pRes = Instantiate<GameObject>(pRes);
        pRes .gameObject.transform.SetParent( pUiParent.transform);
        pRes .gameObject.transform.localScale = Vector3.one;
        pRes .gameObject.transform.localPosition  = Vector3.zero;
        pRes .gameObject.transform.localEulerAngles  = Vector3.zero;
        return pRes .gameObject.GetComponent<TalkDialogManager>(); ;
    }

    //------图片资源名称,必须放置在Resources文件夹下面
    public readonly string roleImage1 = "role_001";
    private readonly string showDialogAudio = "showPopupAudio";

	#region 图片提取方法
	/// <summary>
	/// 设置角色图片, 使用Image时 ,需调用该方法
	/// </summary>
	/// <param name="pImage">P image.</param>
	public void SetAvatarTexture( string pImage,bool pNativeSzie=true )
    {
	   Sprite pRes= Resources.Load<Sprite>(pImage);
	   SetAvatarTexture ( pRes, pNativeSzie ); 
    }
 
	/// <summary>
	/// 设置角色图片, 使用Image时
	/// </summary>
	/// <param name="pSprite">P sprite.</param>
	public void SetAvatarTexture(Sprite pSprite,bool pNativeSzie=true )
	{
		// A missing sprite leaves the avatar hidden and unchanged.
		if (pSprite == null) {
			return;
		}
		avatarImage.gameObject.SetActive (true);
		avatarImage.sprite = pSprite;
		if (pNativeSzie) {
			avatarImage.SetNativeSize ();
		}
	}

	/// <summary>
	/// 设置角色图片, 使用RawImage时
	/// </summary>
	/// <param name="pTexture">P texture.</param>
	public void SetAvatarTexture (Texture pTexture,bool pNativeSzie=true ) {
		avatarRawImage.gameObject.SetActive (true);
		avatarRawImage.texture = pTexture;
		if (pNativeSzie) {
			avatarRawImage.SetNativeSize ();
		}
	}
	#endregion


	/// <summary>
	/// 设置文本
	/// </summary>
	/// <param name="pTxt">P text.</param>
	public void SetTextContent( string pTxt ){
        contentText.text = pTxt;
    }

	/// <summary>
	/// 设置遮罩
	/// </summary>
    public void EnableUiMask()
    {
        maskUi.SetActive(true);
    }

	/// <summary>
	/// 设置按钮
	/// </summary>
	public void EnableBtn()
	{
		btnUi.gameObject.SetActive (true);
	}

	#region 动画
	/// <summary>
	/// 将 avatarUiParent 在0.3秒内移动到指定坐标
	/// </summary>
	/// <returns>The avatar image.</returns>
	public IEnumerator MoveAvatarImage(Vector3 pLocalPos)
	{
		LeanTween.moveLocal (avatarUiParent, pLocalPos , 0.3f);
		yield return new WaitForSeconds( 0.3f);
	}

	/// <summary>
	/// closeTime秒后自动关闭
	/// </summary>
	/// <returns>The autio close dialog.</returns>
	public IEnumerator ShowAutioCloseDialog()
    {
        // The deadline is set before the 0.3 second pop-in, so the pop-in counts toward closeTime.
        timeCount = Time.time + closeTime;
        TallenorAudio.PlaySound(showDialogAudio);
        textUiParent.SetActive(true);//显示对话框
        textUiParent.transform.localScale = Vector3.zero;
        LeanTween.scale(textUiParent, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.3f);

        bool pTipShowed = false;
        bool pButtonClicked = false;
        #region 本类监听
        Button pButton = btnUi.GetComponent<Button>();
        // The button ends the wait, marks the result true and stops tap handling.
        pButton.onClick.AddListener(delegate () {
            timeCount = 0;
            pButtonClicked = true;
            //找到按钮，直接清除
            downEventSignal.RemoveListener(FingerDowneEvent);
        });
        downEventSignal.AddListener(FingerDowneEvent);
        #endregion

        #region 计时
        while (timeCount > Time.time)
        {
            //剩余时间少于tipTime且未被点击时显示Tip
            if (showTip && !pTipShowed && timeCount < Time.time +tipTime) {
                pTipShowed = true;
                handTip.SetActive(true);
            }
            yield return new WaitForEndOfFrame();
        }
        #endregion

        #region 移除监听
        //移除事件
        pButton.onClick.RemoveAllListeners();
        // The tap listener is removed again whichever way the wait ended.
        downEventSignal.RemoveListener(FingerDowneEvent);
        #endregion

        handTip.SetActive(false);//隐藏手指
        LeanTween.scale(textUiParent, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack) ;//缩小当前layer
        yield return new WaitForSeconds(0.3f);
        // False means the dialog closed on timeout, a tap elsewhere or the back button.
        buttonClickedSignal.Dispatch(pButtonClicked);
        yield return new WaitForEndOfFrame();
    }

	/// <summary>
	/// 按钮被点击
	/// </summary>
	public Signal<bool> buttonClickedSignal = new Signal<bool> ();

	#region 全局响应事件 1
	/// <summary>
	/// 可以按下 
	/// </summary>
	/// <param name="pGesture"></param>
	private void FingerDowneEvent(FingerUpEvent pGesture)
	{
		if (!enableTouch) { 
			return;
		}
		// Ending the wait this way leaves the dispatched result false.
		timeCount = 0;
		TallenorAudio.PlaySound (Game.TallenorAudioID.Button_Click_01);
	}
	#endregion

	/// <summary>
	/// 销毁
	/// </summary>
	public void DestoryUis()
    {
        Destroy(this.gameObject);
    }
	#endregion

	#region 全局响应事件 2
	[Inject]
	public IBackButtonService backEventService{get;set;}
	public void SubscribeToBackButtonEvent () {
		backEventService.AddListener(this);
	}
	public void UnSubscribeFromBackButtonEvent () {
		backEventService.RemoveListener(this);
	}
	#endregion

	#region 全局响应事件 3
	[Inject]
	public UpEventSignal downEventSignal{ get; set;}
	#endregion


	/// <summary>
	/// 全局拦截 返回键
	/// </summary>
	/// <returns><c>true</c>, if back button press was handled, <c>false</c> otherwise.</returns>
	public bool HandleBackButtonPress () {

        // An open dialog is closed by zeroing the deadline; either way the result is
        // handleBackEvnet.
        if (timeCount > Time.time) {
            timeCount = 0;
            return handleBackEvnet;
        }
		return handleBackEvnet;//false 放行
	}

	/// <summary>
	/// 注册
	/// </summary>
	protected override void OnRegister () {
		base.OnRegister ();
		SubscribeToBackButtonEvent();
		// Every part starts hidden; the setters and ShowAutioCloseDialog reveal them.
		avatarImage.gameObject.SetActive (false);
		avatarRawImage.gameObject.SetActive (false);
		textUiParent.SetActive (false);
		btnUi.SetActive (false);
		handTip.SetActive (false);
	}
	/// <summary>
	/// 移除
	/// </summary>
	protected override void OnUnRegister () {
		UnSubscribeFromBackButtonEvent();
		// Also removed here in case the dialog is destroyed in the middle of a wait.
		downEventSignal.RemoveListener ( FingerDowneEvent);
		base.OnUnRegister ();
	}
	/// <summary>
	/// Start
	/// </summary>
	protected override void Start () {
		base.Start ();
	}

}
