/*
 * A task row: CreateItem instantiates the prefab under a parent, and InitInfo fills its texts and
 * builds one check-line button per check entry. It stacks those buttons 55 apart and places the
 * description and reward below them. The resulting height is exposed to the owning list for
 * layout. Drag events are forwarded to optional callbacks that the owner assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Game;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// TaskMini界面内循环列表的元素
/// </summary>
public class GameTaskNormalItemBtn : GameView, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    GameTaskStateModel taskStateModel;
    TaskRecordData selfData;
    [Header("任务子项")]
    public Transform checkLineParent;
    public Text titleText;
    public Text discrText;
    public Text rewardText;
    private float curUiHeight = 300;
    Scrollbar targetScrollBar;
    public Action<Vector2> dragStartEvent;
    public Action<Vector2> dragUpdateEvent;
    public Action<Vector2> dragEndEvent;
    /// <summary>
    /// 创建一个该物体
    /// </summary>
    /// <param name="pData">创建数据</param>
    /// <param name="pParent">父亲物体</param>
    /// <returns></returns>
    public static GameTaskNormalItemBtn CreateItem(TaskRecordData pData,Transform pParent)
    {
        // The instance is initialised right away, so its height is ready when CreateItem returns.
        GameTaskNormalItemBtn pItem = TallenorLoad.Instantiate<GameTaskNormalItemBtn>("NormalTaskItem", pParent);
        pItem.InitInfo(pData);
        return pItem;
    }
    /// <summary>
    /// 初始化该预制体基本信息
    /// </summary>
    /// <param name="pData"></param>
    public void InitInfo(TaskRecordData pData)
    {
        selfData = pData;
        taskStateModel = TallenorRoot.GetInstance<GameTaskStateModel>(null);
        //加载引导内容
        TallenorSceneID pSceneId = TallenorSceneID.None;
        discrText.text = GameLocalization.Get(selfData.describeContent);
        rewardText.text = "+" + selfData.rewardExp.ToString();
        targetScrollBar = GetComponentInParent<CanvasGroup>().GetComponentInChildren<Scrollbar>();
        float linesTotalHeight = 0.0f;
        selfData.checkList.ForEach(
            (f) =>
            {
                GameTaskCheckLineBtn pLine = GameTaskCheckLineBtn.CreateButton(selfData,checkLineParent);
                // The scene of the last check entry is kept and later replaces the title keyword;
                // with no entries it stays None.
                pSceneId = f.sceneId;//引导文本替换关键字
                RectTransform pLineTransform = pLine.transform.parent.GetComponent<RectTransform>();
                pLineTransform.transform.localPosition = Vector3.down * linesTotalHeight;
                // Each line takes 55 units, so three lines sit at 0, -55 and -110 and total 165.
                linesTotalHeight += (55);
            }
        );
        //文本描述
        discrText.transform.parent.localPosition = Vector3.down * (linesTotalHeight+80);
        float haftDiscrHeight = discrText.preferredHeight;
        linesTotalHeight += haftDiscrHeight;
        // The reward sits 90 below the text block when the description is blank, otherwise 140.
        float addScale = string.IsNullOrEmpty(discrText.text.Trim()) ? 90 : 140;
        rewardText.transform.parent.localPosition = Vector3.down * (linesTotalHeight + addScale);
        //重构任务UI的基本高度
        curUiHeight = linesTotalHeight + 180;
        GetComponent<RectTransform>().SetHeight(curUiHeight);
        //task文本信息解析
        titleText.text = taskStateModel.ReplaceText(GameLocalization.Get(selfData.taskTittle), '#', taskStateModel.GetClassName(pSceneId));
    }
    /// <summary>
    /// 当前item的UI总长度
    /// </summary>
    public float GetItemUiHeight
    {
        get
        {
            return curUiHeight;
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (dragStartEvent != null)
        {
            dragStartEvent(eventData.position);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (dragUpdateEvent != null)
        {
            dragUpdateEvent(eventData.position);
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.LogError(eventData.delta.y+ " hhhh " + eventData.scrollDelta.y);
        if (dragEndEvent != null)
        {
            // Unlike the other two callbacks, this one gets the last frame's pointer delta, not a
            // screen position.
            dragEndEvent(eventData.delta);
        }
    }
}
