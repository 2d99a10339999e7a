/*
 * Builds one row of a task checklist and keeps its look in step with completion. CreateButton
 * instantiates the prefab and calls InitInfo. InitInfo takes the row's index from its parent's
 * sibling position, picks the matching TaskCheckLine, and fills the localized text. It then greys
 * the row out when the previous line is unfinished. Clicks are passed on to
 * GameTaskManager.ClickCheckLine, and SetItemFinished, DisableClick and EnableClick are public
 * hooks that change the row's state.
 */
using System;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

// 任务条目按钮
public class GameTaskCheckLineBtn : TallenorUINormalButton
{
    private GameTaskStateModel taskStateModel; /*关卡任务状态字段*/
    private TaskRecordData selfData; /*任意关卡的任务数据*/
    private TaskCheckLine curCheckLine; /*此任务需要做的任务条目*/
    private GameTaskManager taskManager;
    /// <summary>
    /// Set from the parent's sibling index and reused as the index into selfData.checkList, so the
    /// row order under the parent must match the checklist order.
    /// </summary>
    private int curIndex;

    public GameObject completeUi;/*完成UI*/
    public Text contentText; /*此任务需要完成的任务的文字显示*/
    public GameObject handTip; /*手指提示*/
    private CanvasGroup selfCanvasGroup;

    public CanvasGroup greyBg; /*灰化遮罩*/
    public CanvasGroup goBtnGreyBg; /*GO按钮灰化遮罩*/
    private Color disableColor = new Color(130/255f, 130/255f, 130/255f, 1); /*灰色Text文本色值*/
    /// <summary>
    /// Replaced in InitInfo by the text's designed colour, so EnableClick can restore it after
    /// DisableClick.
    /// </summary>
    private Color textColor = Color.white; /*Text文本色值*/

    ///<summary>创建任务条目</summary>
    public static GameTaskCheckLineBtn CreateButton(TaskRecordData pData,Transform pParent)
    {
        GameObject tempObj =  TallenorLoad.Instantiate("TaskChecklinePrefab", pParent);
        var temBtn = tempObj.GetComponentInChildren<GameTaskCheckLineBtn>();
        temBtn.InitInfo(pData);//初始化
        return temBtn;
    }

    ///<summary>初始化任务条目的数据</summary>
    public void InitInfo(TaskRecordData pData)
    {
        // The row needs a parent that carries a CanvasGroup and whose position among its siblings
        // gives the line index.
        selfCanvasGroup = transform.parent.GetComponent<CanvasGroup>();
        taskStateModel = TallenorRoot.GetInstance<GameTaskStateModel>(); //获取数据模型
        curIndex = transform.parent.GetSiblingIndex();
        selfData = pData;
        // For example, a parent at sibling index 2 takes checkList[2]. An index past the end of
        // the list throws.
        curCheckLine = pData.checkList[curIndex];
        taskManager = GameTaskManager.Instance;
        completeUi.SetActive(curCheckLine.isCompleted); //是否完成
        // Text containing #character# gets a player name looked up by characterID. Other text gets
        // the class name for sceneId. Both use ReplaceText with '#' as the marker.
        if (GameLocalization.Get(curCheckLine.textContent).Contains("#character#")) //查看是否有人物名字参数
        {
            contentText.text = taskStateModel.ReplaceText(GameLocalization.Get(curCheckLine.textContent), '#',TallenorRoot.GetInstance<Game.GameGlobalData>().GetPlayerName(curCheckLine.characterID));//将#替换成要完成的人物名字
        }
        else
        {
            contentText.text = taskStateModel.ReplaceText(GameLocalization.Get(curCheckLine.textContent), '#',taskStateModel.GetClassName(curCheckLine.sceneId));//将#替换成要完成的关卡的ID
        }

        Debug.LogError("~~~~~~~~~~~~~~~ : "+ contentText.text);
        
        handTip.SetActive(curCheckLine.needTip); //第一次是否有手势提示
        // Captured before DisableClick below can turn the text grey.
        textColor = contentText.color;

        // A completed line hides its GO button container and stops raycasts on the row image.
        goBtnGreyBg.transform.parent.gameObject.SetActive(!curCheckLine.isCompleted);
        GetComponent<Image>().raycastTarget = !curCheckLine.isCompleted;
        // Only index 0, or a line whose predecessor is done, stays clickable, which keeps the
        // lines in order.
        if (curIndex > 0 && !pData.checkList[curIndex-1].isCompleted) //若前一个任务未完成
        {
            DisableClick(); //禁止点击
        }
        // greyBg.alpha is already 1 for rows locked just above. So the tip is forced on only for
        // an unlocked, unfinished row in the first item, and only when the global flag allows it.
        if (greyBg.alpha == 0 && 
            goBtnGreyBg.transform.parent.gameObject.activeSelf && 
            TallenorRoot.GetInstance<GameGlobalData>().m_IsTaskCanShowTip && 
            GetComponentInParent<GameTaskNormalItemBtn>().transform.GetSiblingIndex() == 0)
        {
            handTip.SetActive(true);
        }
        // The flag is set to true after every InitInfo, whatever it held before.
        TallenorRoot.GetInstance<GameGlobalData>().m_IsTaskCanShowTip = true;
    }

    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnClick()
    {
        base.OnClick();
        ClicCheckLine();
    }

    //点击任务条目
    public void ClicCheckLine()
    {
        if (curCheckLine.needTip)
        {
            // The first-time tip flag is cleared before the click is passed to the manager.
            curCheckLine.needTip = false; 
        }   
        taskManager.ClickCheckLine(selfData,curCheckLine);//任务条目点击处理
    }

    //设置任务完成
    public void SetItemFinished()
    {
        completeUi.SetActive(true); //打钩
        // The scale is reset to zero so the tween pops the tick up to full size over 0.3 s with an
        // overshoot ease.
        completeUi.transform.localScale = Vector3.zero;
        LeanTween.scale(completeUi, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
    }

    //禁止点击
    public void DisableClick()
    {
        // Turning off blocksRaycasts on the parent CanvasGroup makes the whole row ignore input,
        // and both grey overlays become fully opaque.
        selfCanvasGroup.blocksRaycasts = false;
        greyBg.alpha = 1f;
        goBtnGreyBg.alpha = 1f;
        contentText.color = disableColor;
    }

    //可以点击
    public void EnableClick()
    {
        greyBg.alpha = 0;
        goBtnGreyBg.alpha = 0;
        selfCanvasGroup.blocksRaycasts = true;
        contentText.color = textColor;
    }
}
