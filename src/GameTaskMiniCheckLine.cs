/*
 * Displays one line of a compact task checklist. InitUis stores the index and TaskCheckLine, sets
 * the completion visuals and fills the localized text. It then sizes the row, its parent and the
 * grey overlay from the text's preferred height, which GetBgHeight exposes. A click invokes
 * clickEvent with checkLineIndex and clears the first-time tip. SetFinished animates the tick and
 * shrinks the GO button. DisableClick and EnableClick toggle raycasts and greying through overlays
 * that InitUis looks up, so InitUis must run before them.
 */
using System;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameTaskMiniCheckLine : TallenorUINormalButton
{
    /// <summary>
    /// Filled through the Inject attribute rather than fetched in code, so it must be set before
    /// InitUis calls ReplaceText.
    /// </summary>
    [Inject]
    public GameTaskStateModel taskStateModel { get; set; }
    
    public GameObject completeUi; /*完成任务UI*/
    public Text contentText; //任务提示文本
    public GameObject handTip; //滴答提示
    public int checkLineIndex; //任务条目数据下标
    public Action<int> clickEvent; //点击按钮回调
    public TaskCheckLine selfCheckLine; //任务条目数据
    public Transform goBtn; //GO按钮
    private CanvasGroup greyBg; //可点击的遮罩
    private CanvasGroup goBtnGreyBg; //GO按钮禁止点击的遮罩
    /// <summary>
    /// Holds 80 until InitUis computes the real height.
    /// </summary>
    private float bgHeight = 80; // 背景高度

    private Color disableColor = new Color(130/255f, 130/255f, 130/255f, 1); /*灰色Text文本色值*/
    private Color textColor = Color.white; /*Text文本色值*/

    protected override void OnClick() {
        base.OnClick();
        OnOkBtnClicked();
    }

    //任务条目按钮为按下绑定回调（有GO按钮的情况）
    public void OnOkBtnClicked()
    {
        if (clickEvent!=null)
        {
            clickEvent(checkLineIndex); //调用回调
        }
        selfCheckLine.needTip = false; //第一次是否有手指提示
    }
    
    //初始化显示
    public void InitUis(int pIndex, TaskCheckLine pLine)
    {
        checkLineIndex = pIndex; 
        selfCheckLine = pLine;
        // The tip shows only while the line is flagged and not yet completed.
        handTip.SetActive(selfCheckLine.needTip && !selfCheckLine.isCompleted); //第一次提示
        GetComponent<Image>().raycastTarget = !selfCheckLine.isCompleted;
        completeUi.SetActive(selfCheckLine.isCompleted); //已完成任务条目
        goBtn.gameObject.SetActive(!selfCheckLine.isCompleted);
        if (GameLocalization.Get(selfCheckLine.textContent).Contains("#character#")) //判断是否有人物名字参数
        {
            contentText.text = taskStateModel.ReplaceText(GameLocalization.Get(selfCheckLine.textContent), '#', TallenorRoot.GetInstance<GameGlobalData>().GetPlayerName(selfCheckLine.characterID)); //将#符号替换成要完成的人物名字
        }
        else
        {
            contentText.text = taskStateModel.ReplaceText(GameLocalization.Get(selfCheckLine.textContent), '#', taskStateModel.GetClassName(selfCheckLine.sceneId)); //将#符号替换成要完成的关卡ID
        }
        
        
        // For example, a preferredHeight of 60 with lineSpacing 1 gives 75. The parent then gets
        // 85.
        bgHeight = contentText.preferredHeight * contentText.lineSpacing + 15; //获取背景框的高度
        
        GetComponent<RectTransform>().SetHeight(bgHeight); //设置本体背景框的长度
        transform.parent.GetComponent<RectTransform>().SetHeight(bgHeight+10); //设置父类背景框的长度
        // GetComponentInChildren also searches this object itself, so the first CanvasGroup found
        // from here down becomes greyBg.
        greyBg = GetComponentInChildren<CanvasGroup>();
        goBtnGreyBg = goBtn.GetComponentInChildren<CanvasGroup>();
        greyBg.GetComponent<RectTransform>().SetHeight(bgHeight); //设置遮罩的长度
        // Kept so the fade in EnableClick can blend back to the designed colour.
        textColor = contentText.color;
    }

    //获取背景高度
    public float GetBgHeight
    {
        get { return bgHeight; }
    }

    //任务条目点击完成，刷新显示
    public void SetFinished()
    {
        selfCheckLine.needTip = false;
        completeUi.SetActive(true); //完成抹勾显示
        completeUi.transform.localScale = Vector3.zero;
        LeanTween.scale(completeUi, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack); //弹出对勾
        
        handTip.SetActive(false); //消除第一次滴答提示
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_02);
        // Raycasts are cut on both the row and the GO button, so a finished line cannot be clicked
        // again while the button shrinks away.
        GetComponent<Image>().raycastTarget = false;
        goBtn.GetComponent<Image>().raycastTarget = false;
        LeanTween.scale(goBtn.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
    }

    //禁止点击
    public void DisableClick()
    {
        // Input is cut on both images at once, and the overlays jump straight to opaque, with no
        // fade.
        GetComponent<Image>().raycastTarget = false;
        goBtn.GetComponent<Image>().raycastTarget = false;
        greyBg.alpha = 1f;
        goBtnGreyBg.alpha = 1f;
        contentText.color = disableColor;
    }

    //可以点击
    public void EnableClick()
    {
        GetComponent<Image>().raycastTarget = true;
        goBtn.GetComponent<Image>().raycastTarget = true;
        // Fades f from 1 to 0 over 0.5 s. At f=1 the text is disableColor and at f=0 it is back to
        // textColor.
        LeanTween.value(gameObject, 1f, 0, 0.5f).setOnUpdate((float f) =>
        {
            greyBg.alpha = f;
            goBtnGreyBg.alpha = f;
            contentText.color = Color.Lerp(textColor, disableColor, f);
        });
    }
    
}
