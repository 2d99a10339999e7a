/*
 * Builds one task row of the mini popup. CreateItem instantiates the row prefab, and InitInfo
 * pairs its child check line views with the task's lines, removes the extra views, stacks the rest
 * vertically and sums the row height. It also fills in the title and reward. Line clicks go to
 * GameTaskManager.ClickCheckLine, and drag events go to whichever callbacks are subscribed.
 */
using ZenmeNia;
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTaskMiniItemBtn : MonoBehaviour, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler {
    private GameTaskStateModel taskStateModel;

    public TaskRecordData selfData;
    GameTaskManager taskManager;
    GameRecordStateModel recordStateModel;

    public List<GameTaskMiniCheckLine> checkLineList;
    GameTaskMiniCheckLine curCheckLine;

    private float itemUiHeight = 0f;

    public Text taskTitleText;
    public Text rewardText;
    public GameObject rewardStar;
    public GameObject checkLineParent;
    public System.Action<Vector2> dragStartEvent, dragUpdateEvent, dragEndEvent;

    public static GameTaskMiniItemBtn CreateItem(TaskRecordData pData, Transform pParent) {
        GameTaskMiniItemBtn itemBtn = TallenorLoad.Instantiate<GameTaskMiniItemBtn>("TaskMiniItemButton", pParent);
        itemBtn.InitInfo(pData);
        return itemBtn;
    }

    public float GetItemUiHeight {
        get {
            return itemUiHeight;
        }
    }

    public void InitInfo(TaskRecordData pData) {
        recordStateModel = TallenorRoot.GetInstance<GameRecordStateModel>();
        taskStateModel = TallenorRoot.GetInstance<GameTaskStateModel>();

        selfData = pData;

        // Views are taken in hierarchy order: view i shows task line i, and views past the line
        // count have their parent destroyed.
        GameTaskMiniCheckLine[] tempCheckLines = this.GetComponentsInChildren<GameTaskMiniCheckLine>();

        checkLineList = new List<GameTaskMiniCheckLine>();

        var newTaskHeight = 0f;

        // Ends as the last line's scene, which gives the class name in the title; it stays Show
        // when the task has no lines.
        var tempSceneId = TallenorSceneID.Show;
        for (int i = 0; i < tempCheckLines.Length; i++) {
            if (selfData.checkList.Count > i) {
                this.checkLineList.Add(tempCheckLines[i]);

                tempCheckLines[i].InitUis(i, selfData.checkList[i]);
                tempCheckLines[i].clickEvent += CheckLineClicked;

                tempSceneId = selfData.checkList[i].sceneId;
                // Same rule as CheckTaskStatus: a line after an uncompleted line cannot be
                // clicked.
                if (i > 0 && !selfData.checkList[i-1].isCompleted) {
                    tempCheckLines[i].DisableClick();
                }

                // Each view is centred half its height below the cursor, then the cursor drops the
                // other half plus a 15 gap. Example: heights 80 and 60 give centres -40 and -165,
                // and itemUiHeight 170.
                newTaskHeight -= tempCheckLines[i].GetBgHeight*0.5f;
                tempCheckLines[i].transform.parent.localPosition = Vector3.up * newTaskHeight;
                newTaskHeight -= tempCheckLines[i].GetBgHeight*0.5f + 15;

                itemUiHeight += tempCheckLines[i].GetBgHeight + 15;
            }
            else {
                GameObject.Destroy(tempCheckLines[i].transform.parent.gameObject);
            }
        }

        // The localized title has '#' replaced by the class name of tempSceneId.
        taskTitleText.text = taskStateModel.ReplaceText(GameLocalization.Get(selfData.taskTittle), '#', taskStateModel.GetClassName(tempSceneId));
        var textHeight = taskTitleText.preferredHeight;
        // The title is centred half its preferred height below the top, and the check lines start
        // right under it.
        taskTitleText.transform.SetLocal_Y(-textHeight * 0.5f);
        itemUiHeight += textHeight;

        checkLineParent.transform.SetLocal_Y(-textHeight);

        rewardText.text = string.Format("+{0}", selfData.rewardExp);
        // The reward sits 10 below the summed height, and 50 more is then added for the reward
        // row.
        rewardText.transform.parent.localPosition = Vector3.down * (itemUiHeight + 10);

        itemUiHeight += 50;

        taskManager = GameTaskManager.Instance;
    }

    void Start () {
        
	}

    void CheckLineClicked(int pIndex)
    {
        // The tip flag is cleared even when the click is blocked below.
        if (selfData.checkList[pIndex].needTip)
        {
            selfData.checkList[pIndex].needTip = false;
        }
        // Before flow step 7, only the first line reaches the manager.
        if (recordStateModel.FlowStep < 7 && pIndex > 0)
            return;
        taskManager.ClickCheckLine(selfData, selfData.checkList[pIndex]);
    }

    public TaskCheckLine checkLine {
        get {
            return null;
        }
    }

    public void SetItemFinished()
    {
        curCheckLine.SetFinished();
    }

    #region IBeginDragHandler, IDragHandler, IEndDragHandler
    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        if (dragStartEvent != null) {
            dragStartEvent(eventData.position);
        }
    }

    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        if (dragUpdateEvent != null) {
            dragUpdateEvent(eventData.position);
        }
    }

    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        if (dragEndEvent != null) {
            // The end event passes the last movement delta rather than a position.
            dragEndEvent(eventData.delta);
        }
    }
    #endregion
}
