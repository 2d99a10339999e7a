/*
 * Holds the state for one dance imitation session: the animator controller names, the starting
 * placement of the camera, player and teacher, and the animation clip data for each dance style.
 * Every style-dependent choice is made by switching on GameGlobalData.CurSceneID, and unknown
 * scenes fall back to the ballet data. Construction fetches the global singletons, loads the
 * skill-level settings for the style's saved level, and builds a pool of four moves. It then seeds
 * the current sequence with random moves from that pool. Callers append moves with
 * GetDifficultAnimationData, report each finished step to SetFinishStepData, which updates the
 * star score, and call Reset to clear and reseed the sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	public class GameDanceStudioData
	{
        /// <summary>
        /// Player-side controller names, one per style; GetAnimatorControl picks one by scene ID.
        /// </summary>
        public const string DanceStudioBallerAnimatorControl = "dancestudio_ballet_animator";
        public const string DanceStudioHiphopAnimatorControl = "dancestudio_hiphop_animator";
        public const string DanceStudioJazzAnimatorControl = "dancestudio_jazz_animator";
        public const string DanceStudioLatinAnimatorControl = "dancestudio_latin_animator";

        /// <summary>
        /// Teacher-side controller names, the counterparts returned by GetTeacherAnimatorControl.
        /// </summary>
        public const string DanceStudioBallerTeacherAnimatorControl = "dancestudio_ballet_animator_teacher";
        public const string DanceStudioHiphopTeacherAnimatorControl = "dancestudio_hiphop_animator_teacher";
        public const string DanceStudioJazzTeacherAnimatorControl = "dancestudio_jazz_animator_teacher";
        public const string DanceStudioLatinTeacherAnimatorControl = "dancestudio_latin_animator_teacher";

        /// <summary>
        /// These placement vectors are static and not readonly, so an assignment anywhere changes
        /// them for every instance.
        /// </summary>
        public static Vector3 MainCameraInitPos = new Vector3(0, 1.055f, 3.286f);
        public static Vector3 MainCameraInitEulerAngles = new Vector3(5.0f, -180.0f, 0);

        /// <summary>
        /// Player and teacher mirror each other across x = 0 (-0.86 vs 0.86), with opposite yaw (15
        /// vs -15 degrees).
        /// </summary>
        public static Vector3 PlayerInitPos = new Vector3(-0.86f, 0, 0);
        public static Vector3 PlayerInitEulerAngles = new Vector3(0, 15.0f, 0);

        public static Vector3 TeacheInitPos = new Vector3(0.86f, 0, 0);
        public static Vector3 TeacheInitEulerAngles = new Vector3(0, -15.0f, 0);

        #region 舞蹈模仿动画片段数据
        //动画状态数据 请与UnityEditor里的DanceStudioBaller保持一致
        public static CCAnimationData DanceStudio_Baller_Standy = new CCAnimationData("standby", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioBaller保持一致
        public static CCAnimationData DanceStudio_Baller_Body = new CCAnimationData("ballet_rotate", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioBaller保持一致
        public static CCAnimationData DanceStudio_Baller_Hand = new CCAnimationData("ballet_hand", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioBaller保持一致
        public static CCAnimationData DanceStudio_Baller_Jump = new CCAnimationData("ballet_jump", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioBaller保持一致
        public static CCAnimationData DanceStudio_Baller_Leg = new CCAnimationData("ballet_leg", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioBaller保持一致
        public static CCAnimationData DanceStudio_Baller_Fault = new CCAnimationData("ballet_failure", TallenorAudioID.DanceStudio_Miss, WrapMode.Loop);

        //动画状态数据 请与UnityEditor里的DanceStudioHiphop保持一致
        public static CCAnimationData DanceStudio_Hiphop_Standy = new CCAnimationData("standby", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioHiphop保持一致
        public static CCAnimationData DanceStudio_Hiphop_Body = new CCAnimationData("hiphop_rotate", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioHiphop保持一致
        public static CCAnimationData DanceStudio_Hiphop_Hand = new CCAnimationData("hiphop_hand", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioHiphop保持一致
        public static CCAnimationData DanceStudio_Hiphop_Jump = new CCAnimationData("hiphop_jump", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioHiphop保持一致
        public static CCAnimationData DanceStudio_Hiphop_Leg = new CCAnimationData("hiphop_leg", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioHiphop保持一致
        public static CCAnimationData DanceStudio_Hiphop_Fault = new CCAnimationData("hiphop_failure", TallenorAudioID.DanceStudio_Miss, WrapMode.Loop);

        //动画状态数据 请与UnityEditor里的DanceStudioJazz保持一致
        public static CCAnimationData DanceStudio_Jazz_Standy = new CCAnimationData("standby", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioJazz保持一致
        public static CCAnimationData DanceStudio_Jazz_Body = new CCAnimationData("jazz_rotate", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioJazz保持一致
        public static CCAnimationData DanceStudio_Jazz_Hand = new CCAnimationData("jazz_hand", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioJazz保持一致
        public static CCAnimationData DanceStudio_Jazz_Jump = new CCAnimationData("jazz_jump", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioJazz保持一致
        public static CCAnimationData DanceStudio_Jazz_Leg = new CCAnimationData("jazz_leg", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioJazz保持一致
        public static CCAnimationData DanceStudio_Jazz_Fault = new CCAnimationData("jazz_failure", TallenorAudioID.DanceStudio_Miss, WrapMode.Loop);

        //动画状态数据 请与UnityEditor里的DanceStudioLatin保持一致
        public static CCAnimationData DanceStudio_Latin_Standy = new CCAnimationData("standby", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioLatin保持一致
        public static CCAnimationData DanceStudio_Latin_Body = new CCAnimationData("latin_rotate", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioLatin保持一致
        public static CCAnimationData DanceStudio_Latin_Hand = new CCAnimationData("latin_hand", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioLatin保持一致
        public static CCAnimationData DanceStudio_Latin_Jump = new CCAnimationData("latin_jump", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioLatin保持一致
        public static CCAnimationData DanceStudio_Latin_Leg = new CCAnimationData("latin_leg", string.Empty, WrapMode.Loop);
        //动画状态数据 请与UnityEditor里的DanceStudioLatin保持一致
        public static CCAnimationData DanceStudio_Latin_Fault = new CCAnimationData("latin_failure", TallenorAudioID.DanceStudio_Miss, WrapMode.Loop);

        #endregion //舞蹈模仿动画片段数据

        /// <summary>
        /// Input gate for the skill icons; InitData sets it back to false on every start and Reset.
        /// </summary>
        private bool m_SkillIconCanTouch = false;

        private GameGLDData gameGLDData;
        private GameGlobalData gameGlobalData;
        private GameRecordStateModel recordStateModel;
        /// <summary>
        /// Pool of four moves for the current style, filled once in InitDanceStudioData; indices 0
        /// to 3 are what GetDifficultAnimationData draws from.
        /// </summary>
        private List<GameStudioAnimationData> m_GameStudioAnimationDatas;
        /// <summary>
        /// The sequence being played; it holds references to pool entries, so a repeated move
        /// appears as the same object more than once.
        /// </summary>
        private List<GameStudioAnimationData> m_CurStudioAnimationDatas;

        private GameSkillLevelData skillLevelData;

        /// <summary>
        /// Starting sequence length minus one; it is also how many random moves InitData seeds
        /// before play.
        /// </summary>
        public int m_InitRounds;
        /// <summary>
        /// The three star thresholds, compared against m_CurRounds in SetFinishStepData, highest
        /// first.
        /// </summary>
        public int m_FirstStarRounds;
        public int m_SecondStarRounds;
        public int m_ThirdStarRounds;
        /// <summary>
        /// Starts at m_InitRounds and grows by one for each finished step.
        /// </summary>
        public int m_CurRounds;
        public int m_CurStarCount;
        /// <summary>
        /// Taken from the level's speed setting; this class only stores it.
        /// </summary>
        public float m_AnimatorSpeed = 1.0f;
        /// <summary>
        /// Counts from 1 and is incremented alongside m_CurRounds.
        /// </summary>
        public int m_CurStep = 1;
        public bool m_TryAgain = false;
        /// <summary>
        /// Index of the last move drawn from the pool; -1 before the first draw, so no index is
        /// excluded then. InitData does not reset it.
        /// </summary>
        private int m_FontSkillIndex = -1;

        private SkillIcon m_CurGuidSkillIcon = SkillIcon.SkillIcon_None;

        /// <summary>
        /// The singletons from TallenorRoot and CurSceneID must be ready before construction,
        /// because InitDanceStudioData reads them immediately.
        /// </summary>
        public GameDanceStudioData()
        {
            InitDanceStudioData();
        }


        /// <summary>
        /// Reads CurSceneID on each call, so the result follows the current scene rather than the
        /// scene at construction; unknown scenes return the ballet name.
        /// </summary>
        public string GetTeacherAnimatorControl()
        {
            var control = DanceStudioBallerTeacherAnimatorControl;

            switch (gameGlobalData.CurSceneID)
            {
                case TallenorSceneID.DanceStudioBallet:
                    control = DanceStudioBallerTeacherAnimatorControl;
                    break;
                case TallenorSceneID.DanceStudioHiphop:
                    control = DanceStudioHiphopTeacherAnimatorControl;
                    break;
                case TallenorSceneID.DanceStudioJazz:
                    control = DanceStudioJazzTeacherAnimatorControl;
                    break;
                case TallenorSceneID.DanceStudioLatin:
                    control = DanceStudioLatinTeacherAnimatorControl;
                    break;
            }


            return control;
        }

        /// <summary>
        /// Same scene-to-name mapping as the teacher version, for the player's controller.
        /// </summary>
        public string GetAnimatorControl()
        {
            var control = DanceStudioBallerAnimatorControl;

            switch (gameGlobalData.CurSceneID)
            {
                case TallenorSceneID.DanceStudioBallet:
                    control = DanceStudioBallerAnimatorControl;
                    break;
                case TallenorSceneID.DanceStudioHiphop:
                    control = DanceStudioHiphopAnimatorControl;
                    break;
                case TallenorSceneID.DanceStudioJazz:
                    control = DanceStudioJazzAnimatorControl;
                    break;
                case TallenorSceneID.DanceStudioLatin:
                    control = DanceStudioLatinAnimatorControl;
                    break;
            }


            return control;
        }

        /// <summary>
        /// All four standby entries use the state name "standby" but are separate objects; ballet
        /// is the fallback.
        /// </summary>
        public CCAnimationData GetStandyAniData()
        {
            var currentTrainRecordIndex = DanceStudio_Baller_Standy;

            switch (gameGlobalData.CurSceneID)
            {
                case TallenorSceneID.DanceStudioBallet:
                    currentTrainRecordIndex = DanceStudio_Baller_Standy;
                    break;
                case TallenorSceneID.DanceStudioHiphop:
                    currentTrainRecordIndex = DanceStudio_Hiphop_Standy;
                    break;
                case TallenorSceneID.DanceStudioJazz:
                    currentTrainRecordIndex = DanceStudio_Jazz_Standy;
                    break;
                case TallenorSceneID.DanceStudioLatin:
                    currentTrainRecordIndex = DanceStudio_Latin_Standy;
                    break;
            }


            return currentTrainRecordIndex;
        }

        /// <summary>
        /// Each style's fault clip carries the miss sound ID; the other move clips have none.
        /// </summary>
        public CCAnimationData GetFaultAniData()
        {
            var currentTrainRecordIndex = DanceStudio_Baller_Fault;

            switch (gameGlobalData.CurSceneID)
            {
                case TallenorSceneID.DanceStudioBallet:
                    currentTrainRecordIndex = DanceStudio_Baller_Fault;
                    break;
                case TallenorSceneID.DanceStudioHiphop:
                    currentTrainRecordIndex = DanceStudio_Hiphop_Fault;
                    break;
                case TallenorSceneID.DanceStudioJazz:
                    currentTrainRecordIndex = DanceStudio_Jazz_Fault;
                    break;
                case TallenorSceneID.DanceStudioLatin:
                    currentTrainRecordIndex = DanceStudio_Latin_Fault;
                    break;
            }


            return currentTrainRecordIndex;
        }

        public bool SkillIconCanTouch
        {
            get
            {
                return m_SkillIconCanTouch;
            }
            set
            {
                m_SkillIconCanTouch = value;
            }
        }


        /// <summary>
        /// Order matters here: the singletons must be set before GetCurSkillLevel reads them, and
        /// m_CurStudioAnimationDatas must exist before InitData, which appends to it.
        /// </summary>
        private void InitDanceStudioData()
        {
            gameGLDData = TallenorRoot.GetInstance<GameGLDData>();
            gameGlobalData = TallenorRoot.GetInstance<GameGlobalData>();
            recordStateModel = TallenorRoot.GetInstance<GameRecordStateModel>();
            GameLevelGLDData gameLevelGLDData = gameGLDData.m_LevelGLDData;
            // The saved level of the current style selects the row of difficulty settings used
            // below.
            skillLevelData = gameLevelGLDData.GetSkillLevelData(GetCurSkillLevel());

            // Pool order is Body, Hand, Jump (Head icon), Leg (Foot icon), the same for every
            // style.
            m_GameStudioAnimationDatas = new List<GameStudioAnimationData>();
            switch (gameGlobalData.CurSceneID)
            {
                case TallenorSceneID.DanceStudioBallet:
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Body, SkillIcon.SkillIcon_Body));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Hand, SkillIcon.SkillIcon_Hand));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Jump, SkillIcon.SkillIcon_Head));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Leg, SkillIcon.SkillIcon_Foot));
                    break;
                case TallenorSceneID.DanceStudioHiphop:
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Hiphop_Body, SkillIcon.SkillIcon_Body));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Hiphop_Hand, SkillIcon.SkillIcon_Hand));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Hiphop_Jump, SkillIcon.SkillIcon_Head));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Hiphop_Leg, SkillIcon.SkillIcon_Foot));
                    break;
                case TallenorSceneID.DanceStudioJazz:
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Jazz_Body, SkillIcon.SkillIcon_Body));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Jazz_Hand, SkillIcon.SkillIcon_Hand));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Jazz_Jump, SkillIcon.SkillIcon_Head));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Jazz_Leg, SkillIcon.SkillIcon_Foot));
                    break;
                case TallenorSceneID.DanceStudioLatin:
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Latin_Body, SkillIcon.SkillIcon_Body));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Latin_Hand, SkillIcon.SkillIcon_Hand));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Latin_Jump, SkillIcon.SkillIcon_Head));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Latin_Leg, SkillIcon.SkillIcon_Foot));
                    break;
                // The default branch repeats the ballet moves, matching the fallback in the
                // getters.
                default:
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Body, SkillIcon.SkillIcon_Body));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Hand, SkillIcon.SkillIcon_Hand));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Jump, SkillIcon.SkillIcon_Head));
                    m_GameStudioAnimationDatas.Add(new GameStudioAnimationData(DanceStudio_Baller_Leg, SkillIcon.SkillIcon_Foot));
                    break;
            }


            // Example: with startingSequenceLength 3, m_InitRounds is 2, so InitData seeds 2
            // moves, and the first SetFinishStepData raises m_CurRounds to 3.
            m_InitRounds = skillLevelData.startingSequenceLength - 1;
            m_FirstStarRounds = skillLevelData.star1;
            m_SecondStarRounds = skillLevelData.star2;
            m_ThirdStarRounds = skillLevelData.star3;

            m_AnimatorSpeed = skillLevelData.speed;

            // Created empty here; InitData fills it, so it must not be moved below that call.
            m_CurStudioAnimationDatas = new List<GameStudioAnimationData>();

            InitData();
        }

        /// <summary>
        /// The starting value of 1 is overwritten in every branch, including default, so the result
        /// is always a saved level, with ballet as the fallback.
        /// </summary>
        private int GetCurSkillLevel()
        {
            var skillLevel = 1;
            switch (gameGlobalData.CurSceneID)
            {
                case TallenorSceneID.DanceStudioBallet:
                    skillLevel = recordStateModel.danceBalletLevel;
                    break;
                case TallenorSceneID.DanceStudioHiphop:
                    skillLevel = recordStateModel.danceHiphopLevel;
                    break;
                case TallenorSceneID.DanceStudioJazz:
                    skillLevel = recordStateModel.danceJazzLevel;
                    break;
                case TallenorSceneID.DanceStudioLatin:
                    skillLevel = recordStateModel.danceLatinLevel;
                    break;
                default:
                    skillLevel = recordStateModel.danceBalletLevel;
                    break;
            }

            return skillLevel;
        }

        /// <summary>
        /// Resets the counters and appends m_InitRounds random moves. It does not clear the
        /// sequence, which is why Reset clears it first. If m_InitRounds is zero or less, nothing
        /// is seeded.
        /// </summary>
        void InitData()
        {
            m_CurStep = 1;
            m_CurStarCount = 0;
            m_CurRounds = m_InitRounds;
            m_TryAgain = false;

            SkillIconCanTouch = false;

            for (int i = 0; i < m_InitRounds; i++)
            {
                GetDifficultAnimationData();
            }
        }

        /// <summary>
        /// Clears the sequence before reseeding so the new run starts at the seeded length;
        /// m_FontSkillIndex carries over, so the first new move differs from the last move of the
        /// previous run.
        /// </summary>
        public void Reset()
        {
            m_CurStudioAnimationDatas.Clear();

            InitData();
        }

        /// <summary>
        /// Thresholds are checked from three stars down, so the highest one reached wins. Example:
        /// with star1=3, star2=5 and star3=7, m_CurRounds going from 4 to 5 gives 2 stars. Below
        /// star1 nothing changes. InitData zeroes m_CurStarCount but does not touch m_SceneScore.
        /// </summary>
        public void SetFinishStepData()
        {
            m_CurStep += 1;
            m_CurRounds += 1;

            if (m_CurRounds >= m_ThirdStarRounds)
            {
                m_CurStarCount = 3;
                gameGlobalData.m_SceneScore = 3;
            }
            else if (m_CurRounds >= m_SecondStarRounds)
            {
                m_CurStarCount = 2;
                gameGlobalData.m_SceneScore = 2;
            }
            else if (m_CurRounds >= m_FirstStarRounds)
            {
                m_CurStarCount = 1;
                gameGlobalData.m_SceneScore = 1;
            }
        }

        public List<GameStudioAnimationData> GetDifficultAnimationData()
        {
            // The int overload of Random.Range excludes the maximum, giving 0 to Count-1, which is
            // 0 to 3 here.
            var skillID = Random.Range(0, m_GameStudioAnimationDatas.Count);
            // A repeat of the previous move is shifted to the next index, wrapping around.
            // Example: previous 3, roll 3 gives (3+1)%4 = 0. Two neighbours in the sequence never
            // match, and the index after the previous one is twice as likely, for example 2/4
            // after index 1.
            if (skillID == m_FontSkillIndex)
            {
                skillID = (skillID + 1) % m_GameStudioAnimationDatas.Count;
            }

            m_FontSkillIndex = skillID;

            m_CurStudioAnimationDatas.Add(m_GameStudioAnimationDatas[skillID]);

            // Returns the live list, not a copy, so callers holding it see later additions and
            // Reset's Clear.
            return m_CurStudioAnimationDatas;
        }

        /// <summary>
        /// Only stored and returned here; nothing in this class reads or changes it.
        /// </summary>
        public SkillIcon CurGuidSkillIcon
        {
            get
            {
                return m_CurGuidSkillIcon;
            }
            set
            {
                m_CurGuidSkillIcon = value;
            }
        }


    }

    /// <summary>
    /// Pairs one move clip with the SkillIcon it is matched against in the sequence.
    /// </summary>
    public class GameStudioAnimationData
    {
        public CCAnimationData m_AnimationData;
        public SkillIcon m_Skill;

        public GameStudioAnimationData(CCAnimationData animationData, SkillIcon skill)
        {
            this.m_AnimationData = animationData;
            this.m_Skill = skill;
        }
    }
}
