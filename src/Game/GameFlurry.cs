using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The game's analytics: keeps the context of the current visit (how the scene was entered and
    /// left, which part of it the player is in, what opened a store) and writes the DeltaDNA-style
    /// events with that context to the log. No analytics service is contacted.
    /// </summary>
    public class GameFlurry
    {
        public static DeltaDNAEntryType m_CurDeltaDNAEntryType = DeltaDNAEntryType.map;
        public static DeltaDNAExitType m_CurDeltaDNAExitType = DeltaDNAExitType.map;
        public static SceneLocation m_CurSceneLocation = SceneLocation.None;
        public static SceneEntryFrom m_CurSceneEntryFrom = SceneEntryFrom.From_Map_Click;
        public static SceneEntryFrom m_SpecialSceneEntryFrom = SceneEntryFrom.From_Map_Click;
        public static StoreTrigger m_CurStoreTrigger = StoreTrigger.uncontrolled;
        public static string m_CurStoreItem = string.Empty;
        public static DanceType miniStoreDanceType = DanceType.None;
        public static string miniStorePrefix = string.Empty;

        private static readonly Dictionary<string, float> m_EventStartTimes = new Dictionary<string, float>();

        public static string GetSceneFlurryName(TallenorSceneID pSceneID)
        {
            return pSceneID.ToString();
        }

        /// <summary>
        /// A click on an invitation or on the school schedule is reported instead of the plain
        /// entry type; it is used once and then cleared back to a map click.
        /// </summary>
        public static string GetDeltaDNASceneEntryType(DeltaDNAEntryType pEntryType)
        {
            string tEntry = pEntryType.ToString();
            if (m_SpecialSceneEntryFrom == SceneEntryFrom.From_Invite_Click)
            {
                tEntry = DeltaDNAEntryType.invitationGoButton.ToString();
            }
            else if (m_SpecialSceneEntryFrom == SceneEntryFrom.From_Schedule_Click)
            {
                tEntry = DeltaDNAEntryType.schoolSchedule.ToString();
            }
            m_SpecialSceneEntryFrom = SceneEntryFrom.From_Map_Click;
            return tEntry;
        }

        /// <summary>
        /// The part of the scene when one is set, otherwise the current scene's name.
        /// </summary>
        public static string GetDNALocationName()
        {
            if (m_CurSceneLocation != SceneLocation.None)
            {
                return m_CurSceneLocation.ToString();
            }
            return GetSceneFlurryName(TallenorRoot.GetInstance<GameGlobalData>().CurSceneID);
        }

        public static int GetShowDanceType(DanceType pDanceType)
        {
            return (int)pDanceType;
        }

        public static void DeltaDNA_TutorialStepCompleted(string pStepName, int pStepNumber)
        {
            Dictionary<string, object> tParams = new Dictionary<string, object>();
            tParams["tutorialStepName"] = pStepName;
            tParams["tutorialStepNumber"] = pStepNumber;
            LogEventDeltaDNA("tutorialStepCompleted", tParams);
        }

        public static void DeltaDNA_endGamePopUp(string pText, string pAction)
        {
            Dictionary<string, object> tParams = new Dictionary<string, object>();
            tParams["userText"] = pText;
            tParams["popupAction"] = pAction;
            LogEventDeltaDNA("endGamePopUp", tParams);
        }

        public static void TaskStartedDeltaDNA(TaskRecordData pTask, bool pFromSceneEnter)
        {
            LogEventDeltaDNA("missionStarted", TaskParams(pTask, pFromSceneEnter));
        }

        public static void TaskCompletedDeltaDNA(TaskRecordData pTask, bool pFromSceneEnter)
        {
            LogEventDeltaDNA("missionCompleted", TaskParams(pTask, pFromSceneEnter));
        }

        public static void MissionCompletedDeltaDNA(TaskRecordData pTask)
        {
            LogEventDeltaDNA("missionRewarded", TaskParams(pTask, false));
        }

        private static Dictionary<string, object> TaskParams(TaskRecordData pTask, bool pFromSceneEnter)
        {
            Dictionary<string, object> tParams = new Dictionary<string, object>();
            tParams["missionID"] = pTask.taskId;
            tParams["missionName"] = pTask.flurryName;
            tParams["missionType"] = pTask.curMissionType.ToString();
            tParams["danceType"] = pTask.curDanceType.ToString();
            tParams["rewardXP"] = pTask.rewardExp;
            tParams["fromSceneEnter"] = pFromSceneEnter;
            return tParams;
        }

        public static void StartEventDuration(string pEventName, bool pLog = true)
        {
            m_EventStartTimes[pEventName] = Time.realtimeSinceStartup;
            if (pLog)
            {
                Debug.Log("[GameFlurry] start " + pEventName);
            }
        }

        /// <summary>
        /// Logs how long the event ran since its StartEventDuration; an event never started is ignored.
        /// </summary>
        public static void EndEventDuration(string pEventName, bool pLog = true)
        {
            float tStart;
            if (!m_EventStartTimes.TryGetValue(pEventName, out tStart))
            {
                return;
            }
            m_EventStartTimes.Remove(pEventName);
            if (pLog)
            {
                Debug.Log(string.Format("[GameFlurry] end {0} after {1:0.0}s", pEventName, Time.realtimeSinceStartup - tStart));
            }
        }

        public static void LogEventDeltaDNA(string pEventName, Dictionary<string, object> pParams)
        {
            StringBuilder tText = new StringBuilder("[DeltaDNA] ").Append(pEventName);
            if (pParams != null)
            {
                foreach (KeyValuePair<string, object> tPair in pParams)
                {
                    tText.Append(' ').Append(tPair.Key).Append('=').Append(tPair.Value);
                }
            }
            Debug.Log(tText.ToString());
        }
    }
}
