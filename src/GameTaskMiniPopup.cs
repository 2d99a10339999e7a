/*
 * Shows a popup listing the recorded tasks, with story tasks above generic ones, and scales it in
 * with a tween. Once it is open, it checks each task's check lines against the scene just entered
 * or completed in globalData. Matching lines are marked done and saved, fully finished tasks are
 * rewarded, and rows are scrolled into view as they change. Scrolling runs both ways: row drags
 * set the Scrollbar value, and the Scrollbar listener moves itemParent. Touch input is off during
 * the reveal, back presses are ignored until it ends, and closing scales the popup to zero and
 * destroys it.
 */
using Game;
using ZenmeNia;
using UnityEngine;
using TabTale;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// 左各处Task迷你弹出框
/// </summary>
public class GameTaskMiniPopup : GameView, IBackButtonListener
{
    [Inject] public IBackButtonService backButtonService { get; set; }
    [Inject] public GameTaskStateModel taskStateModel { get; set; }
    [Inject] public GameGlobalData globalData { get; set; }
    [Inject] public GameRecordStateModel recordStateModel { get; set; }
    public GameObject scaleParent;
    [Header("任务列表")]
    public GameObject itemParent;
    /// <summary>
    /// Task to focus on: the fallback entry when no records are saved, and the row scrolled into
    /// view when FlowStep is at least 6.
    /// </summary>
    public TaskRecordData curTaskData = null;
    List<GameTaskMiniItemBtn> curTaskItemList;
    GameTaskMiniItemBtn curTaskItem;
    /// <summary>
    /// Total list height, reset to 0 by ShowPopup and grown by CreateUiItemBtn by each row's height
    /// plus 10 of spacing.
    /// </summary>
    private float grideHeight = 500.0f;//Task界面整体高度 任务列表整体高度
    /// <summary>
    /// Visible viewport height, read from itemParent's parent RectTransform; the list can scroll
    /// only when grideHeight exceeds it.
    /// </summary>
    private float contentHeight = 245.0f;
    private Vector2 startDragPos = Vector2.zero;
    public Scrollbar taskScrollBar;
    private Camera uiCamera;
    /// <summary>
    /// Set by ShowTaskCompleteEffect on the first check line it completes; it decides whether the
    /// second category is checked and whether the popup closes at once.
    /// </summary>
    private bool haveFinishedTask = false;//表示是否完成了任务
    private bool m_IsGeneric;   //是否是通用任务（红心调用界面） 
    /// <summary>
    /// Scrollbar value captured at drag start, so each drag update is applied relative to it
    /// instead of accumulating.
    /// </summary>
    private float startDragValue;
    override protected void OnRegister()
    {
        base.OnRegister();
        SubscribeToBackButtonEvent();
    }
    override protected void OnUnRegister()
    {
        UnSubscribeFromBackButtonEvent();
        base.OnUnRegister();
        // Frees assets nothing references any more once the popup is gone, then forces a garbage
        // collection.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    /// <summary>
    /// Stays false until the reveal sequence ends and turns false again once ClosePopup starts;
    /// HandleBackButtonPress swallows presses while it is false.
    /// </summary>
    private bool handleBackeEvent = false;
    override protected void Start()
    {
        base.Start();
        // Camera that OnItemDragUpdate uses to turn drag screen positions into world points.
        uiCamera = GetComponentInParent<Camera>();
        taskScrollBar.onValueChanged.AddListener(OnScrollBarDraged);
        contentHeight = itemParent.transform.parent.GetComponent<RectTransform>().GetHeight();
        if (scaleParent == null) { scaleParent = gameObject; }
        // Scale zero hides the popup until ShowPopup tweens it to one.
        scaleParent.transform.localScale = Vector3.zero;//初始化时，隐藏界面
        StartCoroutine(ShowPopup());
    }

    //读取显示列表
    public IEnumerator ShowPopup()
    {
        grideHeight = 0.0f;//初始化任务列表整体高度 任务列表整体高度
        curTaskItemList = new List<GameTaskMiniItemBtn>();
        List<GameTaskMiniItemBtn> storyItemList = new List<GameTaskMiniItemBtn>();
        List<GameTaskMiniItemBtn> genericItemList = new List<GameTaskMiniItemBtn>();
        List<TaskRecordData> sortStoryTaskList = new List<TaskRecordData>();
        List<TaskRecordData> sortGenericTaskList = new List<TaskRecordData>();
        List<TaskRecordData> taskDatas = new List<TaskRecordData>();
        // With no saved records the list falls back to curTaskData alone; if that is null too, no
        // rows are built and grideHeight stays 0.
        if (taskStateModel.taskRecordList.Count < 1)
        {
            if (curTaskData != null) { taskDatas.Add(curTaskData); }//1、可能未存下任务数据
        }
        else
        {
            // This is the model's own list instance, and ShowTaskCompleteEffect removes finished
            // tasks from it, but the sort lists below are filled first, so later loops are not
            // affected.
            taskDatas = taskStateModel.taskRecordList;//容错 不让deleteTask清空taskDatas.重新赋值list避免出错
        }
        //分类提取任务
        for (int i = taskDatas.Count - 1; i >= 0; i--)
        {
            TaskRecordData pdata = taskDatas[i];
            if (pdata.curMissionType == MissionType.StoryMission)
            {
                sortStoryTaskList.Add(pdata);
            }
            else
            {
                sortGenericTaskList.Add(pdata);
            }
        }
        //先创建StoryMission
        for (int i = 0; i < sortStoryTaskList.Count; i++)
        {
            GameTaskMiniItemBtn pItem = CreateUiItemBtn(sortStoryTaskList[i]);
            storyItemList.Add(pItem);
            curTaskItemList.Add(pItem);
        }
        for (int i = 0; i < sortGenericTaskList.Count; i++)
        {
            GameTaskMiniItemBtn pItem = CreateUiItemBtn(sortGenericTaskList[i]);
            genericItemList.Add(pItem);
            curTaskItemList.Add(pItem);
        }
        //设置子级位置list
        float haftHeight = grideHeight * 0.5f;
        curTaskItemList.ForEach((f) =>
        {
            f.transform.localPosition = Vector3.up * haftHeight;
            haftHeight -= f.GetItemUiHeight;
        });
        itemParent.GetComponent<RectTransform>().SetHeight(grideHeight);
        itemParent.transform.localPosition = Vector3.down * grideHeight;
        contentHeight = itemParent.transform.parent.GetComponent<RectTransform>().GetHeight();
        taskScrollBar.value = 0.0f;
        // Offset at which the last rows fill the viewport; for 620 and 245 it is 187.5, and the
        // tween to -187.5 brings the first row to the top, matching Scrollbar value 0 in
        // OnScrollBarDraged.
        float endY = (grideHeight - contentHeight) * 0.5f;
        itemParent.transform.SetLocal_Y(endY);
        // When every row fits, the scrollbar is made invisible and stops taking raycasts.
        if (grideHeight <= contentHeight) { taskScrollBar.GetComponent<CanvasGroup>().alpha = 0.0f; taskScrollBar.GetComponent<CanvasGroup>().blocksRaycasts = false; }
        //禁止其他点击
        TallenorMainController.Instance.TouchEnable = false;
        // The popup opens only after the task manager's shake animation has ended.
        while (GameTaskManager.Instance.IsShakeAnimPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        //播放界面淡入audio
        TallenorAudio.PlaySound(GameAudioData.popupOpen);
        //弹出界面
        LeanTween.scale(scaleParent, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveLocalY(itemParent, -endY, 0.6f);
        yield return new WaitForSeconds(0.6f);
        globalData.m_IsGenericComplete = false;
        //显示完成特效，并写Task完成进度
        if (GameTaskManager.enterSceneTask == null || GameTaskManager.enterSceneTask.curMissionType == MissionType.StoryMission)
        {
            yield return StartCoroutine(ShowTaskCompleteEffect(storyItemList, true));
            if (!haveFinishedTask)
            {
                yield return StartCoroutine(ShowTaskCompleteEffect(genericItemList, false));
                globalData.m_IsGenericComplete = haveFinishedTask;
            }
            else
            {
                globalData.m_IsGenericComplete = false;
            }
        }
        else
        {
            yield return StartCoroutine(ShowTaskCompleteEffect(genericItemList, false));
            if (!haveFinishedTask)
            {
                yield return StartCoroutine(ShowTaskCompleteEffect(storyItemList, true));
                globalData.m_IsGenericComplete = false;
            }
            else
            {
                globalData.m_IsGenericComplete = true;
            }
        }
        // Clearing the completed scene keeps the same result from being counted again the next
        // time the popup opens.
        globalData.curCompleteScene = TallenorSceneID.None;

        TallenorMainController.Instance.TouchEnable = true;
        handleBackeEvent = true;
        // After a completion the popup closes at once. Otherwise, from FlowStep 6 on, it scrolls
        // to curTaskData's row and closes after 2 seconds. Below 6 it stays open until ClosePopup
        // is called, for example through the back button.
        if (haveFinishedTask) { GameTaskManager.enterSceneTask = null; ClosePopup(); }
        else if (recordStateModel.FlowStep >= 6)
        {
            //提取当前任务指导数据
            if (curTaskData != null)
            {
                GameTaskMiniItemBtn pItemBtn = null;
                for (int i = 0; i < curTaskItemList.Count; i++)
                {
                    // The row is found by reference equality with curTaskData.
                    if (curTaskItemList[i].selfData == curTaskData)
                    {
                        pItemBtn = curTaskItemList[i];
                        break;
                    }
                }
                if (pItemBtn != null)
                {
                    Vector3 localPos = itemParent.transform.parent.InverseTransformPoint(pItemBtn.taskTitleText.transform.position);
                    // The threshold sits 25 inside the viewport's top edge; with contentHeight 245
                    // it is 97.5, so a title at y -150 moves the list up by 247.5 to put the title
                    // at 97.5.
                    if (Mathf.Abs(localPos.y) > contentHeight * 0.5f - 25.0f)
                    {
                        Vector3 tempLocalPos = Vector3.up * (contentHeight * 0.5f - 25.0f);
                        float endPosY = (tempLocalPos - localPos + itemParent.transform.localPosition).y;
                        LeanTween.moveLocalY(itemParent, endPosY, 0.3f);
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
            yield return new WaitForSeconds(2.0f);
            ClosePopup();
        }
    }
    /// <summary>
    /// 创建显示TaskItem
    /// </summary>
    /// <param name="pTaskData"></param>
    /// <returns></returns>
    private GameTaskMiniItemBtn CreateUiItemBtn(TaskRecordData pTaskData)
    {
        // Every row gets the same drag callbacks, so dragging any row scrolls the list. The height
        // update below means this must run after grideHeight is reset and before rows are laid
        // out.
        GameTaskMiniItemBtn pItem = GameTaskMiniItemBtn.CreateItem(pTaskData, itemParent.transform);
        pItem.dragStartEvent = OnItemDragStart;
        pItem.dragUpdateEvent = OnItemDragUpdate;
        pItem.dragEndEvent = OnItemDragEnd;
        grideHeight += pItem.GetItemUiHeight + 10;//refresh main ui height
        return pItem;
    }
    /// <summary>
    /// 逐个显示完成的TaskItem
    /// </summary>
    /// <param name="pTargetTaskList"></param>
    /// <returns></returns>
    private IEnumerator ShowTaskCompleteEffect(List<GameTaskMiniItemBtn> pTargetTaskList, bool isStory)
    {
        // World-space centre of the viewport, used to centre a check line that lies outside it.
        Vector3 centerPos = itemParent.transform.parent.position;
        for (int i = 0; i < pTargetTaskList.Count; i++)
        {
            Debug.LogError("~~~~~~~~~~~~ : " + pTargetTaskList[i].taskTitleText.text);
            // Stays true only if every line ends up completed; a line skipped at the order check
            // does not clear it, because its incomplete predecessor already did.
            bool allFinished = true;
            // A line is evaluated only once the line before it is complete, so lines finish in
            // order. Because a completed line is marked before the next one is checked, several
            // consecutive lines can finish in one pass.
            for (int j = 0; j < pTargetTaskList[i].checkLineList.Count; j++)
            {
                GameTaskMiniCheckLine pMiniLine = pTargetTaskList[i].checkLineList[j];
                if (pMiniLine.selfCheckLine.isCompleted) { continue; }//已经完成该任务指示
                if (j > 0 && !pTargetTaskList[i].checkLineList[j - 1].selfCheckLine.isCompleted)
                {
                    continue; //判断该指示前面项是否已经完成
                }
                bool curComplete = false;
                // Only these three task types can complete here; any other type leaves curComplete
                // false.
                switch (pMiniLine.selfCheckLine.curTaskType)
                {
                    case TaskType.SceneEnter:
                        if (globalData.CurSceneID == pMiniLine.selfCheckLine.sceneId)
                        {
                            curComplete = true;
                            globalData.m_IsNewTaskOnSceneEnter = true;
                        }
                        break;
                    case TaskType.SceneComplete:
                        // Show scenes also need the task's dance type to match the dance entered,
                        // and Club scenes need the line's character to match the current club
                        // character.
                        if (globalData.curCompleteScene == pMiniLine.selfCheckLine.sceneId)
                        {
                            if (pMiniLine.selfCheckLine.sceneId == TallenorSceneID.Show)
                            {
                                if (pTargetTaskList[i].selfData.curDanceType == globalData.curEnterDanceType)
                                {
                                    curComplete = true;
                                }
                            }
                            else if (pMiniLine.selfCheckLine.sceneId == TallenorSceneID.Club)
                            {
                                if (pMiniLine.selfCheckLine.characterID == globalData.m_CurClubCharacterID)
                                {
                                    curComplete = true;
                                }
                            }
                            else
                            {
                                curComplete = true;
                            }
                        }
                        break;
                    case TaskType.GetStar:
                        // Needs the line's scene to be the one just completed and a star count of
                        // at least checkCount.
                        if (globalData.curCompleteScene == pMiniLine.selfCheckLine.sceneId && globalData.curGetStarCount >= pMiniLine.selfCheckLine.checkCount)
                        {
                            curComplete = true;
                        }
                        break;
                }
                if (curComplete)
                {
                    haveFinishedTask = true;
                    Vector3 localPos = itemParent.transform.parent.InverseTransformPoint(pMiniLine.transform.position);
                    // A line outside the viewport's vertical bounds is centred by shifting the
                    // list by their world-space difference, then the scrollbar is resynced.
                    if (Mathf.Abs(localPos.y) > contentHeight * 0.5f)
                    {
                        Vector3 endPos = (centerPos - pMiniLine.transform.position).y * Vector3.up + itemParent.transform.position;
                        LeanTween.move(itemParent, endPos, 0.3f);
                        yield return new WaitForSeconds(0.3f);
                        SetScrollBarValueByPos();
                    }
                    //判断Story任务是否已经全部完成
                    if (pTargetTaskList[i].selfData.taskId >= 3)
                    {
                        taskStateModel.genericMissionEnable = true;
                    }
                    if (isStory)
                    {
                        // Story progress is stored as the task id plus the index of the line just
                        // completed.
                        recordStateModel.StoryMissionRecord = pTargetTaskList[i].selfData.taskId;
                        recordStateModel.StoryTaskRecord = j;
                    }
                    // The line is marked before SaveData, so the saved state includes it.
                    pMiniLine.selfCheckLine.isCompleted = true;
                    GameFlurry.TaskCompletedDeltaDNA(pTargetTaskList[i].selfData, GameTaskManager.enterSceneTask != null);
                    pMiniLine.SetFinished();
                    taskStateModel.SaveData();
                    yield return new WaitForSeconds(0.3f);
                    // Unlocks the next line and pauses so its appearance can be seen before the
                    // next check.
                    if (j < pTargetTaskList[i].checkLineList.Count - 1)
                    {
                        pTargetTaskList[i].checkLineList[j + 1].EnableClick();
                        yield return new WaitForSeconds(1.0f);
                    }
                }
                else
                {
                    allFinished = false;
                }
            }
            if (allFinished)
            {
                // Reward amount comes from the episode plan data and is passed to the semester
                // reward animation.
                int rewardValue = TallenorRoot.GetInstance<GameGLDData>(null).m_EpisodePlanData.m_LevelProgressionXP_Mission;
                if (pTargetTaskList[i].selfData.curMissionType == MissionType.StoryMission)
                {
                    taskStateModel.AddCompleteTaskById(pTargetTaskList[i].selfData.taskId);
                    taskStateModel.AddCompleteTaskRecord(pTargetTaskList[i].selfData);
                }
                if (taskStateModel.taskRecordList.Contains(pTargetTaskList[i].selfData))
                {
                    taskStateModel.taskRecordList.Remove(pTargetTaskList[i].selfData);
                }
                GameFlurry.MissionCompletedDeltaDNA(pTargetTaskList[i].selfData);
                taskStateModel.totalCompleteMissionCount++;
                GameTaskManager.Instance.AddCreateNewMissionTime();
                //颠倒前后语句会导致得星星一直显示，界面一直重播
                Vector3 localPos = itemParent.transform.parent.InverseTransformPoint(pTargetTaskList[i].rewardStar.transform.position);
                // When the reward star is outside the viewport, the list scrolls so the star sits
                // 30 above the bottom edge.
                if (Mathf.Abs(localPos.y) > contentHeight * 0.5f)
                {
                    Vector3 tempPos = itemParent.transform.parent.TransformPoint(Vector3.down * (contentHeight * 0.5f - 30.0f));
                    Vector3 endPos = (tempPos - pTargetTaskList[i].rewardStar.transform.position).y * Vector3.up + itemParent.transform.position;
                    LeanTween.move(itemParent, endPos, 0.3f);
                    yield return new WaitForSeconds(0.3f);
                    SetScrollBarValueByPos();
                }
                // A GameGenericSceneBase must exist in the loaded scene for the reward animation
                // call below.
                GameGenericSceneBase sceneBase = FindObjectOfType<GameGenericSceneBase>();
                yield return StartCoroutine(sceneBase.ShowAddSemester(rewardValue, pTargetTaskList[i].rewardStar.transform.position));
            }
        }
    }

    //关闭窗体
    public void ClosePopup()
    {
        // The scrollbar listener is removed and back presses are ignored while the popup shrinks;
        // the GameObject is destroyed when the 0.4 second tween ends.
        taskScrollBar.onValueChanged.RemoveListener(OnScrollBarDraged);
        handleBackeEvent = false;
        LeanTween.scale(scaleParent, Vector3.zero, 0.4f).
            setEase(LeanTweenType.easeInBack).
            setOnComplete(() =>
            {
                Destroy(gameObject);//关闭窗体
            });
    }
    /// <summary>
    /// 所有任务完成
    /// </summary>
    public void SetTaskFinished()
    {
        // Marks every shown row finished and clears all saved task records.
        curTaskItemList.ForEach((f) =>
        {
            f.SetItemFinished();
        });
        taskStateModel.taskRecordList.Clear();
        taskStateModel.SaveData();
    }
    #region 滚动条控制
    private void OnScrollBarDraged(float pValue)
    {
        // Maps value 0..1 to an offset from -half to +half of the overflow; with 620 and 245, 0
        // gives -187.5 and 1 gives 187.5.
        itemParent.transform.SetLocal_Y((taskScrollBar.value - 0.5f) * Mathf.Abs(grideHeight - contentHeight));
    }
    private void OnItemDragStart(Vector2 pScreenPos)
    {
        startDragPos = pScreenPos;
        startDragValue = taskScrollBar.value;
        // Cancels a running bounce tween on the scrollbar so it does not fight the drag.
        LeanTween.cancel(taskScrollBar.gameObject);
    }
    /// <summary>
    /// 滑动Item 直接更改滑动条
    /// </summary>
    /// <param name="pScreenPos"></param>
    private void OnItemDragUpdate(Vector2 pScreenPos)
    {
        // Both points are converted into the popup's local space, so the drag distance is in the
        // same units as the row heights.
        Vector3 tempPos = uiCamera.ScreenToWorldPoint(startDragPos);
        Vector3 tempPos2 = uiCamera.ScreenToWorldPoint(pScreenPos);
        tempPos = transform.InverseTransformPoint(tempPos);
        tempPos2 = transform.InverseTransformPoint(tempPos2);
        // The vertical drag is divided by grideHeight minus 130 to get a scrollbar change: with
        // grideHeight 620, a 49-unit drag upwards adds 0.1. Magnitudes below 0.0001 are raised to
        // 0.0001 with their sign kept, and dirScale keeps the direction the same when the divisor
        // is negative.
        float tempHeight = grideHeight - 130;
        float dirScale = tempHeight > 0 ? 1 : -1;
        if (tempHeight < 0.0001f && tempHeight > 0)
        {
            tempHeight = 0.0001f;
        }
        else if (tempHeight > -0.0001f && tempHeight < 0)
        {
            tempHeight = -0.0001f;
        }
        float changeScale = (tempPos2 - tempPos).y / tempHeight;
        taskScrollBar.value = startDragValue + dirScale * changeScale;//防止点击位置问题
    }
    private void OnItemDragEnd(Vector2 pScreenPos)
    {
        //加速度反弹
        float startValue = taskScrollBar.value;
        // Adds up to 0.1 in the vertical direction of the value passed in, clamped to 0..1, and
        // eases there over 0.3 seconds. The tween is tied to the scrollbar's GameObject so
        // OnItemDragStart can cancel it.
        float endValue = Mathf.Clamp(taskScrollBar.value + pScreenPos.normalized.y * 0.1f, 0.0f, 1.0f); ;
        LeanTween.value(taskScrollBar.gameObject, startValue, endValue, 0.3f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float f) =>
        {
            taskScrollBar.value = f;
        });
    }
    private void SetScrollBarValueByPos()
    {
        // Inverse of OnScrollBarDraged when the list overflows; a local Y of 0 gives 0.5.
        taskScrollBar.value = itemParent.transform.localPosition.y / (grideHeight - contentHeight) + 0.5f;
    }
    #endregion
    #region Back Button Event
    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }
    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }
    public bool HandleBackButtonPress()
    {
        //当有滑动效果展示时，无法点击返回上个场景
        if (handleBackeEvent == false)
        {
            return true;
        }
        // Before FlowStep 4, outside the ballet studio, back enters the ballet studio scene
        // instead of closing. Every path returns true.
        if (recordStateModel.FlowStep < 4 && globalData.CurSceneID != TallenorSceneID.DanceStudioBallet)
        {
            GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Schedule_Click;
            TallenorMainController.EnterScene(TallenorSceneID.DanceStudioBallet);
            return true;
        }
        else
        {
            ClosePopup();
        }
        return true;
    }
    #endregion
}
