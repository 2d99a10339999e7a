/*
 * Lazily created singleton for guide progress backed by GameRecordStateModel. CurGuide and
 * CurGuideTimes cache their stored values: -1 means not yet loaded, and a missing key is first
 * written as 0. Setting either property updates the cache and the store at once. A CurGuide above
 * 3 counts as finished, and setting such a value also marks the first-time flow over and registers
 * notifications.
 */
using UnityEngine;
using Game;
using ZenmeNia;

public class GuideData
{
    private static GuideData _instance;
    private GameRecordStateModel stateModel;
    public bool CurGameHaveGuide = false;
    private string RecordCurGuideKey = "CurrentGuideIndex";
    private int curGuide = -1;
    private string RecordPhotoSutdioTime = "GuidePhotoStudio";
    private int curGuideTimes = -1;

    GuideData()
    {
        // The model is looked up once here, and every later read and write uses this reference.
        stateModel = TallenorRoot.GetInstance<GameRecordStateModel>(null);
    }

    public static GuideData Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new GuideData();
            }
            return _instance;
        }
    }

    public int CurGuide
    {
        get
        {
            if(curGuide < 0)
            {
                if (!stateModel.HasKey(RecordCurGuideKey))
                {
                    stateModel.SetData(RecordCurGuideKey, 0);
                }
                curGuide = stateModel.GetInt(RecordCurGuideKey);
            }

            return curGuide;
        }
        set
        {
            curGuide = value;
            stateModel.SetData(RecordCurGuideKey, value);
            // This runs on every assignment above 3, so setting 4 and later 100 repeats both
            // steps.
            if(GuideOver)
            {
                TallenorRoot.GetInstance<TallenorGlobalRecordModel>(null).FirstTimeFlowOver = true;
                TallenorMainController.PluginManager.RegisterNotifications();
            }
        }
    }

    public bool GuideOver
    {
        get { return CurGuide > 3; }
    }

    public int CurGuideTimes
    {
        get
        {
            if(curGuideTimes < 0)
            {
                if(!stateModel.HasKey(RecordPhotoSutdioTime))
                {
                    stateModel.SetData(RecordPhotoSutdioTime, 0);
                }
                curGuideTimes = stateModel.GetInt(RecordPhotoSutdioTime);
            }
            return curGuideTimes;
        }
        set
        {
            curGuideTimes = value;
            stateModel.SetData(RecordPhotoSutdioTime, value);
        }
    }

    public bool CanGuidePhoto
    {
        get
        {
            // With CurGuide 4, CurGuideTimes 2 and no guide in the current game this is true; at
            // CurGuideTimes 3 it is false.
            return GuideOver && CurGuideTimes < 3 && !CurGameHaveGuide;
        }
    }
}
