using System;
using System.Collections.Generic;
using LitJson;
using TabTale;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Saved missions: the ones on the player's list, the story missions completed, and the side
    /// mission state. Missions are built from the design data (GameGLDData.m_MissionDatas); each
    /// semester's story missions are listed in its course.
    /// </summary>
    public class GameTaskStateModel : StateModel<GameTaskStateData>
    {
        private const int FreeTemplateFirstId = 1001;
        private const int StoreTemplateFirstId = 2001;

        /// <summary>
        /// Set while the map shows the new semester's missions; not saved.
        /// </summary>
        public bool HaveNewSemester { get; set; }

        public List<TaskRecordData> taskRecordList
        {
            get { return _data.taskRecordList; }
        }

        public DanceType recordDanceType
        {
            get { return _data.recordDanceType; }
            set { _data.recordDanceType = value; Save(); }
        }

        public DanceType GetRandomDanceType
        {
            get { return _data.curRandomDance; }
        }

        public bool genericMissionEnable
        {
            get { return _data.genericMissionEnable; }
            set { _data.genericMissionEnable = value; Save(); }
        }

        public int genericMissionStep
        {
            get { return _data.genericMissionStep; }
            set { _data.genericMissionStep = value; Save(); }
        }

        public int totalCompleteMissionCount
        {
            get { return _data.totalCompleteMissionCount; }
            set { _data.totalCompleteMissionCount = value; Save(); }
        }

        public int storyTaskCount
        {
            get { return CountByType(MissionType.StoryMission); }
        }

        public int freeGenericTaskCount
        {
            get { return CountByType(MissionType.BallonFollow); }
        }

        public int iapGenericTaskCount
        {
            get { return CountByType(MissionType.StoreFollow); }
        }

        public void SaveData()
        {
            Save();
        }

        #region Mission list

        /// <summary>
        /// Puts a mission on the list unless one with its id is there already. A story mission also
        /// raises the highest story id handed out.
        /// </summary>
        public void AddNewTaskData(TaskRecordData pTask)
        {
            if (pTask == null || _data.taskRecordList.Exists(t => t.taskId == pTask.taskId))
            {
                return;
            }
            _data.taskRecordList.Add(pTask);
            if (pTask.curMissionType == MissionType.StoryMission && pTask.taskId > _data.curAddMissionId)
            {
                _data.curAddMissionId = pTask.taskId;
            }
            Save();
        }

        public void AddCompleteTaskById(int pTaskId)
        {
            if (!_data.completedMissionIds.Contains(pTaskId))
            {
                _data.completedMissionIds.Add(pTaskId);
                Save();
            }
        }

        public void AddCompleteTaskRecord(TaskRecordData pTask)
        {
            _data.completeRecordList.Add(pTask);
            Save();
        }

        public bool IsTaskCompleted(int pTaskId)
        {
            return _data.completedMissionIds.Contains(pTaskId);
        }

        public void CleanAllCompletedMission()
        {
            _data.completedMissionIds.Clear();
            _data.completeRecordList.Clear();
            _data.curAddMissionId = 1;
            Save();
        }

        /// <summary>
        /// Marks every story mission of semesters 1 to pSemester as completed.
        /// </summary>
        public void SetAllStoryMissionComplete(int pSemester)
        {
            GameEpisodePlanData plan = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData;
            for (int semester = 1; semester <= pSemester && semester <= plan.m_Courses.Count; semester++)
            {
                foreach (int id in plan.GetCourse(semester).m_ContainMission)
                {
                    if (!_data.completedMissionIds.Contains(id))
                    {
                        _data.completedMissionIds.Add(id);
                    }
                    if (id > _data.curAddMissionId)
                    {
                        _data.curAddMissionId = id;
                    }
                }
            }
            Save();
        }

        /// <summary>
        /// Makes sure the current semester's story goes on: when none of its story missions is on
        /// the list, the first one not yet completed is put there (missions are taken in order).
        /// </summary>
        public void ResumeBuggedMission()
        {
            int semester = TallenorRoot.GetInstance<GameRecordStateModel>().CurSemester;
            GameCourse course = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.GetCourse(semester);
            if (_data.taskRecordList.Exists(t => course.m_ContainMission.Contains(t.taskId)))
            {
                return;
            }
            int next = course.m_ContainMission.Find(id => !IsTaskCompleted(id));
            if (next != 0)
            {
                AddNewTaskData(GetMissonById(next));
            }
        }

        public int GetSemesterHaveStoryMissionCount(int pSemester)
        {
            return TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.GetCourse(pSemester).m_ContainMission.Count;
        }

        public bool isAllStoryMissionComplete(int pSemester)
        {
            return TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData.GetCourse(pSemester).m_ContainMission.TrueForAll(IsTaskCompleted);
        }

        /// <summary>
        /// For each semester, the ids of its story missions that have a Show step.
        /// </summary>
        public Dictionary<int, int[]> getHasShowTaskSemesterDic
        {
            get
            {
                GameEpisodePlanData plan = TallenorRoot.GetInstance<GameGLDData>().m_EpisodePlanData;
                Dictionary<int, int[]> result = new Dictionary<int, int[]>();
                for (int semester = 1; semester <= plan.m_Courses.Count; semester++)
                {
                    List<int> showIds = plan.GetCourse(semester).m_ContainMission.FindAll(id =>
                        GetMissonById(id).checkList.Exists(line => line.sceneId == TallenorSceneID.Show));
                    if (showIds.Count > 0)
                    {
                        result[semester] = showIds.ToArray();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// The first listed mission whose next unfinished step is in pSceneId, or null.
        /// </summary>
        public TaskRecordData GetAvailableTaskBySceneId(TallenorSceneID pSceneId)
        {
            return _data.taskRecordList.Find(t => IsNextStepIn(t, pSceneId));
        }

        public List<TaskRecordData> GetAvailableTasksBySceneId(TallenorSceneID pSceneId)
        {
            return _data.taskRecordList.FindAll(t => IsNextStepIn(t, pSceneId));
        }

        #endregion

        #region Mission data

        /// <summary>
        /// A fresh copy of a mission from the design data, or null for an unknown id.
        /// </summary>
        public TaskRecordData GetMissonById(int pId)
        {
            JsonData row;
            if (!TallenorRoot.GetInstance<GameGLDData>().m_MissionDatas.TryGetValue(pId, out row))
            {
                return null;
            }
            TaskRecordData task = new TaskRecordData();
            task.taskId = pId;
            task.missionId = pId;
            task.curMissionType = (MissionType)Enum.Parse(typeof(MissionType), (string)row["type"]);
            task.targetSemester = (int)row["semester"];
            task.taskTittle = (string)row["title"];
            task.describeContent = (string)row["describe"];
            task.rewardExp = (int)row["rewardExp"];
            task.flurryName = (string)row["flurryName"];
            task.isLocked = task.curMissionType == MissionType.StoreFollow;
            task.curDanceType = _data.recordDanceType;
            JsonData steps = row["steps"];
            for (int i = 0; i < steps.Count; i++)
            {
                JsonData step = steps[i];
                TaskCheckLine line = new TaskCheckLine();
                line.sceneId = (TallenorSceneID)Enum.Parse(typeof(TallenorSceneID), (string)step["scene"]);
                line.curTaskType = (TaskType)Enum.Parse(typeof(TaskType), (string)step["task"]);
                line.checkCount = (int)step["count"];
                line.textContent = (string)step["text"];
                line.characterID = (CharacterID)Enum.Parse(typeof(CharacterID), (string)step["character"]);
                task.checkList.Add(line);
            }
            return task;
        }

        /// <summary>
        /// A random free side mission.
        /// </summary>
        public TaskRecordData GetGenericFreeTask
        {
            get { return RandomTemplate(FreeTemplateFirstId); }
        }

        /// <summary>
        /// A random side mission that leads to a store item.
        /// </summary>
        public TaskRecordData GetGenericIapTask
        {
            get { return RandomTemplate(StoreTemplateFirstId); }
        }

        /// <summary>
        /// The text shown for a scene in a mission: the dance class for studio, dress-up and show
        /// steps, otherwise the scene's own name.
        /// </summary>
        public string GetClassName(TallenorSceneID pSceneId)
        {
            switch (pSceneId)
            {
                case TallenorSceneID.DanceStudioBallet:
                case TallenorSceneID.DressupBallet:
                    return GameLocalization.Get("txt_class_ballet");
                case TallenorSceneID.DanceStudioHiphop:
                case TallenorSceneID.DressupHiphop:
                    return GameLocalization.Get("txt_class_hiphop");
                case TallenorSceneID.DanceStudioJazz:
                case TallenorSceneID.DressupJazz:
                    return GameLocalization.Get("txt_class_jazz");
                case TallenorSceneID.DanceStudioLatin:
                case TallenorSceneID.DressupLatin:
                    return GameLocalization.Get("txt_class_latin");
                case TallenorSceneID.Show:
                    return GameLocalization.Get("txt_class_" + _data.recordDanceType.ToString().ToLower());
                default:
                    return pSceneId.ToString();
            }
        }

        public string ReplaceText(string pText, char pMark, string pValue)
        {
            return pText.Replace(pMark.ToString(), pValue);
        }

        #endregion

        private int CountByType(MissionType pType)
        {
            return _data.taskRecordList.FindAll(t => t.curMissionType == pType).Count;
        }

        private static bool IsNextStepIn(TaskRecordData pTask, TallenorSceneID pSceneId)
        {
            TaskCheckLine next = pTask.checkList.Find(line => !line.isCompleted);
            return next != null && next.sceneId == pSceneId;
        }

        /// <summary>
        /// Side-mission templates have consecutive ids from pFirstId.
        /// </summary>
        private TaskRecordData RandomTemplate(int pFirstId)
        {
            Dictionary<int, JsonData> missions = TallenorRoot.GetInstance<GameGLDData>().m_MissionDatas;
            int count = 0;
            while (missions.ContainsKey(pFirstId + count))
            {
                count++;
            }
            return GetMissonById(pFirstId + UnityEngine.Random.Range(0, count));
        }
    }
}
