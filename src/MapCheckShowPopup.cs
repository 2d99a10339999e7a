/*
 * Tells the player when the next show opens. At or past the last course, or while any task listed
 * for the current semester is incomplete, it shows the "soon" text. Otherwise it puts the
 * year/semester string of the first semester key greater than the current one into the "XXX"
 * placeholder. Closing dispatches "Close" on the store click signal before the base close.
 */
using UnityEngine;
using ZenmeNia;
using Game;
using UnityEngine.UI;

public class MapCheckShowPopup : TallenorGenericPopupBase
{
	public Text contentText;
	[Inject]
	public GameRecordStateModel recordStateModel{get;set;}

    [Inject]
    public GameTaskStateModel taskStateModel { get; set; }

	[Inject]
	public GameGlobalData globalData{get;set;}

    [Inject]
    public StoreClickSignal storeClickSignal { get; set; }

    protected override void Start()
    {
        base.Start();

        if (recordStateModel.CurSemester >= GameGlobalData.m_MaxCourse)
        {
            contentText.text = GameLocalization.Get("txt_map_show_soon");
        }
        else
        {
            // A semester with no entry in the dictionary skips the task check.
            if (taskStateModel.getHasShowTaskSemesterDic.ContainsKey(recordStateModel.CurSemester))
            {
                int[] taskIds = taskStateModel.getHasShowTaskSemesterDic[recordStateModel.CurSemester];
                bool isCompleted = true;
                for (int i = 0; i < taskIds.Length; i++)
                {
                    if (!taskStateModel.IsTaskCompleted(taskIds[i]))
                    {
                        isCompleted = false;
                        break;
                    }
                }

                if (!isCompleted)
                {
                    contentText.text = GameLocalization.Get("txt_map_show_soon");
                    return;
                }
            }

            // Falls back to semester 1 when no key exceeds the current semester. The loop takes
            // the first greater key in the dictionary's enumeration order.
            int finalSemester = 1;
            foreach (var semester in taskStateModel.getHasShowTaskSemesterDic.Keys)
            {
                if (recordStateModel.CurSemester < semester)
                {
                    finalSemester = semester;
                    break;
                }
            }

            string showInfo = GameLocalization.Get("txt_show_select_dance_semester");
            // Replaces the "XXX" placeholder in the localized text with the target semester's
            // label.
            contentText.text = showInfo.Replace("XXX", globalData.GetYearSemesterString(finalSemester));
        }
    }

    protected override void CloseBtnClick()
    {
		storeClickSignal.Dispatch("Close");
        base.CloseBtnClick();
    }


}
