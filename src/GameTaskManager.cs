/*
 * Keeps one registered task view, opens the full and mini task popups, and checks task progress
 * against scene state held in the injected global data. Start schedules CheckTaskCount every 3
 * seconds, and focus regain runs it too; on the map it shakes the task button and may show the
 * first-time hand tip. CheckTaskStatus walks each task's check lines in order, marks a reachable
 * line whose scene condition is met as full, saves, and opens the mini popup for that task. After
 * StartAddGenericTask, Update adds generic missions whenever the deadline set by
 * AddCreateNewMissionTime passes, and AddNewGenericMission advances a step counter stored in the
 * task model. Clicking a check line enters its scene only when every earlier line is completed,
 * then dispatches checkLineClickSignal.
 */
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using Game;
using System;
using System.Linq;
using strange.extensions.signal.impl;

public class GameTaskManager : GameView {
    /// <summary>
    /// Dispatched for every clicked line of type SceneEnter, SceneComplete or GetStar, whether or
    /// not ClickCheckLine entered a scene.
    /// </summary>
    public Signal<TaskCheckLine> checkLineClickSignal = new Signal<TaskCheckLine>();

    /// <summary>
    /// Holds the registered view, or null from OnUnRegister until the next OnRegister.
    /// </summary>
    public static GameTaskManager Instance
	{
		get { return taskManager; }
	}

    [Inject]
	public GameTaskStateModel taskStateModel { get; set; }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

    [Inject]
    public GameDialogueControl dialogControl { get; set; }

    [Inject]
    public GameGLDData gldData { get; set; }

    protected override void OnRegister()
    {
        base.OnRegister();

        // A second view registering while one is live destroys only this component and leaves the
        // static slot pointing at the first view.
        if (GameTaskManager.taskManager != null)
        {
            Destroy(this);
            return;
        }

        GameTaskManager.taskManager = this;
    }
	
	protected override void OnUnRegister()
	{
        GameTaskManager.taskManager = null;

        base.OnUnRegister();
	}
	
	// Use this for initialization
	protected override void Start ()
    {
        base.Start();

        // The first Animation in this object or its children becomes the shake animation used by
        // PlayShakeAnim, StopShakeAnim and IsShakeAnimPlaying.
        this.uiAnim = this.GetComponentInChildren<Animation>();

        this.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        // First call after 3 seconds, then every 3 seconds; OnApplicationFocus adds calls on focus
        // regain.
        InvokeRepeating("CheckTaskCount", 3.0f, 3.0f);
    }

    void Update() {
        // Editor-only keys: Y adds mission 9 and shows it, E hides the mini popup, T opens an
        // empty mini popup, R adds the next task, raises the Ballet level by one and refreshes the
        // full popup.
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            if (Input.GetKeyDown(KeyCode.Y)) {
                var pTaskData1 = taskStateModel.GetMissonById(9);
                taskStateModel.AddNewTaskData(pTaskData1);
                ShowMiniTaskPopup(pTaskData1);
            }
            if (Input.GetKeyDown(KeyCode.E)) {
                HideMiniTaskPopup();
            }
            if (Input.GetKeyDown(KeyCode.T)) {
                ShowMiniTaskPopup(null);
            }
            if (Input.GetKeyDown(KeyCode.R)) {
                AddNewTask();
                int curLevel = recordStateModel.GetDanceTypeLevel(DanceType.Ballet);
                recordStateModel.SetDanceTypeLevel(DanceType.Ballet, curLevel + 1);
                UpdatePopupUis();
            }
        }
        // genericTimeCount is an absolute Time.time deadline; pushing it 5 seconds ahead allows
        // one attempt per 5 seconds until AddCreateNewMissionTime sets a new one. Example:
        // deadline 100, time 102, so a mission is tried and the deadline becomes 105.
        if (shouldAddGenericTask && genericTimeCount < Time.time && !TallenorMainController.isPopupShowing)
        {
            genericTimeCount += 5f;
            AddNewGenericMission();
        }
    }

    public bool isShowPopup
    {
        get
        {
            // Unity objects compare equal to null once destroyed, so a popup counts as showing
            // until its object is destroyed.
            return normalPopupUi != null || miniPopupUi != null;
        }
    }

    public bool isShowMiniPopup {
        get {
            return miniPopupUi != null;
        }
    }

    public void UpdatePopupUis()
    {
        if (normalPopupUi == null)
            return;

        normalPopupUi.RefreshUis();
    }

    public void ShowTaskPopup()
    {
        // Nothing opens while either popup exists or before flow step 6.
        if (isShowPopup || recordStateModel.FlowStep < 6)
            return;

        // Hides the first-time hand tip that CheckTaskCount turns on.
        if (m_TaksHandTip != null)
        {
            m_TaksHandTip.SetActive(false);
        }

        normalPopupUi = TallenorLoad.Instantiate<GameTaskNormalPopup>(GameTaskManager.normalTaskPopup, this.transform, TallenorLoad.TransStayOption.Non);

        RectTransform rectTrans = normalPopupUi.GetComponent<RectTransform>();
        // Zero offsets on both corners make the popup rect match its anchor area.
        rectTrans.offsetMax = Vector2.zero;
        rectTrans.offsetMin = Vector2.zero;
    }

    public void HideTaskPopup()
    {
        if (normalPopupUi == null)
            return;

        normalPopupUi.ClosePopup();
    }

    public void ClickTaskItem(TaskRecordData pData)
    {
        TaskType curType = pData.curTaskType;
        switch (curType)
        {
            case TaskType.SceneEnter:
                break;
            case TaskType.SceneComplete:
                break;
        }
    }

    public void ClickCheckLine(TaskRecordData pData, TaskCheckLine pCheckLine)
    {
        switch (pCheckLine.curTaskType)
        {
            case TaskType.SceneEnter:
            case TaskType.SceneComplete:
            case TaskType.GetStar:
                // A scene is entered only for a clickable, uncompleted line whose scene differs
                // from the current one.
                if (pCheckLine.handleClick && globalData.CurSceneID != pCheckLine.sceneId && !pCheckLine.isCompleted)
                {
                    bool dependenceCheck = true;
                    // Every line before the clicked one, matched by reference, must be completed.
                    // Example: lines A done, B not done, C clicked, so B clears the flag and no
                    // scene is entered.
                    for (int i = 0; i < pData.checkList.Count; i++)
                    {
                        if (pData.checkList[i] == pCheckLine)
                            break;

                        if (!pData.checkList[i].isCompleted)
                        {
                            dependenceCheck = false;
                        }
                    }
                    if (dependenceCheck)
                    {
                        // Analytics entry and exit context is set before EnterScene.
                        GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Schedule_Click;
                        GameFlurry.m_CurDeltaDNAEntryType = (isShowMiniPopup ? DeltaDNAEntryType.schoolSchedule : DeltaDNAEntryType.map);
                        GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.schoolSchedule;


                        // Static, so the task that started the scene entry stays readable after
                        // the scene change.
                        enterSceneTask = pData;
                        // The Show scene takes the task's dance type, and the Club scene takes the
                        // line's character id.
                        if (pCheckLine.sceneId == TallenorSceneID.Show) {
                            globalData.curEnterDanceType = pData.curDanceType;
                        }
                        else if (pCheckLine.sceneId == TallenorSceneID.Club) {
                            globalData.m_CurClubCharacterID = pCheckLine.characterID;
                        }
                        TallenorMainController.EnterScene(pCheckLine.sceneId);
                    }
                }
                // The mini popup stays open only when the line is both full and completed.
                if (!pCheckLine.isFull || !pCheckLine.isCompleted)
                    this.HideMiniTaskPopup();
                this.checkLineClickSignal.Dispatch(pCheckLine);
            break;
        }
    }

    public void AddNewTask()
    {
        // The next mission id is the task count plus one, clamped to 1..25. With 0 tasks it
        // requests 1, and with 30 tasks it requests 25.
        int curId = Mathf.Clamp(taskStateModel.taskRecordList.Count + 1, 1, 25);
        taskStateModel.AddNewTaskData(taskStateModel.GetMissonById(curId));
    }

    public bool IsShakeAnimPlaying
    {
        get
        {
            return uiAnim != null && uiAnim.isPlaying;
        }
    }

    private Animation uiAnim;
    public void PlayShakeAnim()
    {
		// No shake and no sound while either popup is open.
		if (isShowPopup) {
			return;
		}

        TallenorAudio.PlayOnTarget(this.gameObject, "sound_effect/pop", false);
        uiAnim.Play();
    }

    public void StopShakeAnim()
    {
        TallenorAudio.StopOnTarget(this.gameObject);
        uiAnim.Stop();
    }

    public GameObject popupUiParent;
    public GameObject flyStarPos;

    private const string normalTaskPopup = "TaskNormalPopup";
    private const string miniTaskPopup = "TaskMiniPopup";

    private GameTaskNormalPopup normalPopupUi;
    private GameTaskMiniPopup miniPopupUi;
    public static TaskRecordData enterSceneTask;

    public void ShowMiniTaskPopup(TaskRecordData pData)
    {
        // Only one mini popup at a time, and the full popup is asked to close first.
        if (miniPopupUi != null)
            return;

        HideTaskPopup();

        miniPopupUi = TallenorLoad.Instantiate<GameTaskMiniPopup>(GameTaskManager.miniTaskPopup, popupUiParent.transform, TallenorLoad.TransStayOption.Non);
        // The task is set after instantiation, and null is accepted, as the T editor key shows.
        miniPopupUi.curTaskData = pData;
    }

    public void HideMiniTaskPopup()
    {
        if (miniPopupUi == null)
            return;

        miniPopupUi.ClosePopup();
    }

    public void SetMiniTaskFinished()
    {
        if (miniPopupUi == null)
            return;

        miniPopupUi.SetTaskFinished();
    }

    public TaskRecordData CheckTaskStatus(bool pShowPopup = true)
    {
        TaskRecordData finishedTask = null;
        // Within each task, lines are checked in order.
        for (int i = 0; i<taskStateModel.taskRecordList.Count; i++)
        {
            TaskRecordData curTask = taskStateModel.taskRecordList[i];
            for (int j = 0; j < curTask.checkList.Count; j++)
            {
                TaskCheckLine curCheckLine = curTask.checkList[j];

                // A line is reachable only when its predecessor is completed, so the scan stops at
                // the first incomplete line.
                if (j > 0 && !curTask.checkList[j-1].isCompleted)
                    break;

                // SceneEnter matches the current scene and SceneComplete matches the last
                // completed scene. GetStar also needs curGetStarCount >= checkCount, so with
                // checkCount 3, three stars match and two do not.
                if (!curCheckLine.isCompleted)
                {
                    switch (curCheckLine.curTaskType)
                    {
                        case TaskType.SceneEnter:
                            if (globalData.CurSceneID == curCheckLine.sceneId)
                            {
                                finishedTask = curTask;
                                curCheckLine.isFull = true;
                            }
                            break;
                        case TaskType.SceneComplete:
                            if (globalData.curCompleteScene == curCheckLine.sceneId)
                            {
                                finishedTask = curTask;
                                curCheckLine.isFull = true;
                            }
                            break;
                        case TaskType.GetStar:
                            if (globalData.curCompleteScene == curCheckLine.sceneId && globalData.curGetStarCount >= curCheckLine.checkCount)
                            {
                                finishedTask = curTask;
                                curCheckLine.isFull = true;
                            }
                            break;
                    }
                }

                // Only the inner loop breaks. Once a match exists, each later task still tests its
                // first line, and a match there is marked full and replaces finishedTask, so the
                // last matching task is returned.
                if (finishedTask != null)
                    break;
            }
        }

        // Saves on every call, even with no match, so the isFull flags set above are stored.
        taskStateModel.SaveData();

        // With pShowPopup false, callers get the matched task without the shake or popup.
        if (pShowPopup && finishedTask != null)
        {
            PlayShakeAnim();
            ShowMiniTaskPopup(finishedTask);
        }

        return finishedTask;
    }

    public List<TaskRecordData> GetShowTask
    {
        get
        {
            // Collects each task with at least one line in the Show scene, listing each task once,
            // newest taskId first.
            List<TaskRecordData> showTaskList = new List<TaskRecordData>();
            for (int i = 0; i < taskStateModel.taskRecordList.Count; i++)
            {
                TaskRecordData curTask = taskStateModel.taskRecordList[i];

                foreach (TaskCheckLine curLine in curTask.checkList)
                {
                    if (curLine.sceneId == TallenorSceneID.Show)
                    {
                        showTaskList.Add(curTask);
                        break;
                    }
                }
            }
            if (showTaskList.Count > 0)
            {
                showTaskList = showTaskList.OrderByDescending(f => f.taskId).ToList();
            }
            return showTaskList;
        }
    }

    public bool IsShowTaskAvailable
    {
        get
        {
            List<TaskRecordData> showTaskList = GetShowTask;
            // With no Show task the answer is false.
            if (showTaskList.Count < 1)
                return false;

            bool result = true;

            foreach (TaskRecordData curShowTask in showTaskList)
            {
                var curResult = true;

                // Only lines before the first Show line count, and each must be completed.
                // Example: [Club done, Show] passes, but [Club not done, Show] fails.
                foreach (TaskCheckLine curLine in curShowTask.checkList)
                {
                    if (curLine.sceneId != TallenorSceneID.Show && !curLine.isCompleted)
                    {
                        // 失败
                        curResult = false;
                        break;
                    }
                    else if (curLine.sceneId == TallenorSceneID.Show)
                    {
                        break;
                    }
                }

                result = curResult;

                // The loop stops at the first passing task, so the result is true if any Show task
                // passes.
                if (curResult) // 只要有一个通过 就ok
                    break;
            }
            
            return result;
        }
    }

    //random task
    
    public void AddGenericMission() {
        int curCount = taskStateModel.taskRecordList.Count;
        // The task count's parity picks the kind: 4 tasks adds a free generic task, 5 adds an IAP
        // one.
        bool p = curCount % 2 == 0;
        if (p) {
            taskStateModel.AddNewTaskData(taskStateModel.GetGenericFreeTask);
        }
        else {
            taskStateModel.AddNewTaskData(taskStateModel.GetGenericIapTask);
        }
    }

    /// <summary>
    /// Static and starting at 0, so the first Update after StartAddGenericTask tries a mission at
    /// once.
    /// </summary>
    private static float genericTimeCount = 0f;

    private bool shouldAddGenericTask = false;

    public void StartAddGenericTask() {
        shouldAddGenericTask = true;
    }

    public void AddNewGenericMission() {
        Debug.LogError("!!!!!!!!!!!!!!!! AddNewGenericMission");
        var cuXp = gldData.m_EpisodePlanData.GetCourse(recordStateModel.CurSemester).m_NextCourseNeedXP;
        // No generic mission once the semester points reach the XP needed for the next course.
        if (recordStateModel.CurSemesterPoint >= cuXp)
            return;
        // Step 0 adds a free task if enabled and moves to step 1. Step 1 moves to step 2 with an
        // IAP task after semester 2, otherwise it adds a free task when none is pending. Step 2
        // adds a free task if none is pending, else an IAP one if none is pending.
        switch(taskStateModel.genericMissionStep) {
            case 0:
                if (taskStateModel.genericMissionEnable) {
                    taskStateModel.genericMissionStep = 1;
                    TaskRecordData genericTask = taskStateModel.GetGenericFreeTask;
                    // Draws again until the task's first line points to a scene other than the
                    // current one.
                    while (genericTask.checkList[0].sceneId == globalData.CurSceneID) {
                        genericTask = taskStateModel.GetGenericFreeTask;
                    }
                    AddGenericByData(genericTask);
                }
             break;
            case 1:
                if (recordStateModel.CurSemester > 2) {
                    taskStateModel.genericMissionStep = 2;
                    // The IAP task must start in the Clinic, or in the Spa when the player is
                    // already in the Clinic.
                    TallenorSceneID pSceneId = TallenorSceneID.Clinic;
                    if (globalData.CurSceneID == TallenorSceneID.Clinic) {
                        pSceneId = TallenorSceneID.Spa;
                    }
                    TaskRecordData taskData = taskStateModel.GetGenericIapTask;
                    while (taskData.checkList[0].sceneId != pSceneId) {
                        taskData = taskStateModel.GetGenericIapTask;
                    }
                    AddGenericByData(taskData);
                }
                else {
                    if (taskStateModel.freeGenericTaskCount < 1) {
                        TaskRecordData genericTask = taskStateModel.GetGenericFreeTask;
                        while (genericTask.checkList[0].sceneId == globalData.CurSceneID) {
                            genericTask = taskStateModel.GetGenericFreeTask;
                        }
                        AddGenericByData(genericTask);
                    }
                }
                break;
            case 2:
                if (taskStateModel.freeGenericTaskCount < 1) {
                    TaskRecordData genericTask = taskStateModel.GetGenericFreeTask;
                    while (genericTask.checkList[0].sceneId == globalData.CurSceneID) {
                        genericTask = taskStateModel.GetGenericFreeTask;
                    }
                    AddGenericByData(genericTask);
                }
                else if (taskStateModel.iapGenericTaskCount < 1) {
                    TaskRecordData taskData = taskStateModel.GetGenericIapTask;
                    while (taskData.checkList[0].sceneId == globalData.CurSceneID) {
                        taskData = taskStateModel.GetGenericIapTask;
                    }
                    AddGenericByData(taskData);
                }
                break;
        }
    }

    private void AddGenericByData(TaskRecordData pTaskData) {
        taskStateModel.AddNewTaskData(pTaskData);
        // The task is always added, but the popup does not open if a mini popup is already
        // showing.
        ShowMiniTaskPopup(pTaskData);
    }

    public void AddCreateNewMissionTime() {
        // With no free task, at least one IAP task and no story task, the delay comes from
        // Min1..Max1, otherwise from Min..Max. Example: time 50 with Min 30 and Max 60 sets a
        // deadline between 80 and 110.
        if (taskStateModel.freeGenericTaskCount < 1 && taskStateModel.iapGenericTaskCount > 0 && taskStateModel.storyTaskCount < 1) {
            // 打游戏模式 有iap没有free时
            genericTimeCount = Time.time + UnityEngine.Random.Range(gldData.missionGLD.Min1, gldData.missionGLD.Max1);
        }
        else {
            genericTimeCount = Time.time + UnityEngine.Random.Range(gldData.missionGLD.Min, gldData.missionGLD.Max);
        }
    }

    void OnApplicationFocus(bool pFocus) {
        if (pFocus) {
            // Regaining focus runs the check at once instead of waiting for the 3-second repeat.
            CheckTaskCount();
        }
    }

    public void CheckTaskCount()
    {
        // Returns quietly until injection has filled the models.
        if (taskStateModel == null || dialogControl == null)
            return;

        // Reminders run only on the map with no popup showing.
        if (globalData.CurSceneID != TallenorSceneID.Map || TallenorMainController.isPopupShowing) {
            return;
        }

        if (taskStateModel.taskRecordList.Count > 0 && !dialogControl.m_IsTalking)
        {
            PlayShakeAnim();
            //Show tip at the first time
            if (recordStateModel.CurDialogueID == DialogueID.DialogueID_9 && !recordStateModel.HasKey("ShowTaskTip"))
            {
                recordStateModel.SetData("ShowTaskTip", 0);
                m_TaksHandTip.SetActive(true);
            }
        }
    }

    [SerializeField]
    private GameObject m_TaksHandTip;

    private static GameTaskManager taskManager = null;

}
