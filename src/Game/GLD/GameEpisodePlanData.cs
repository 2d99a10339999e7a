using System.Collections.Generic;
using LitJson;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The school plan: one course per semester, the dance classes that can be chosen, the year
    /// each dance opens, and the XP each kind of scene awards.
    /// </summary>
    public class GameEpisodePlanData
    {
        public List<GameCourse> m_Courses = new List<GameCourse>();
        public List<GameClassData> m_ClassDatas = new List<GameClassData>();
        private readonly Dictionary<DanceType, int> m_DanceTypeUnlockYears = new Dictionary<DanceType, int>();

        public int m_LevelProgressionXP_MU_DU_Hair;
        public int m_LevelProgressionXP_Doctor_SPA;
        public int m_LevelProgressionXP_Club;
        public int m_LevelProgressionXP_Show;
        public int m_LevelProgressionXP_Contest_Won;
        public int m_LevelProgressionXP_Contest_Lost;
        public int m_LevelProgressionXP_Mission;

        /// <param name="pEpisodePlan">courses, classes and dance unlock years</param>
        /// <param name="pLevelProgression">XP awarded per kind of scene</param>
        public GameEpisodePlanData(JsonData pEpisodePlan, JsonData pLevelProgression)
        {
            JsonData courses = pEpisodePlan["courses"];
            for (int i = 0; i < courses.Count; i++)
            {
                JsonData row = courses[i];
                GameCourse course = new GameCourse();
                course.m_NextCourseNeedXP = (int)row["needXP"];
                course.m_IsFinalExam = (bool)row["finalExam"];
                course.m_ContainMission = new List<int>();
                JsonData missions = row["missions"];
                for (int j = 0; j < missions.Count; j++)
                {
                    course.m_ContainMission.Add((int)missions[j]);
                }
                m_Courses.Add(course);
            }

            JsonData classes = pEpisodePlan["classes"];
            for (int i = 0; i < classes.Count; i++)
            {
                JsonData row = classes[i];
                GameClassData classData = new GameClassData();
                classData.m_DanceType = GameGLDData.ParseDance((string)row["dance"]);
                classData.m_DanceLevel = (int)row["level"];
                m_ClassDatas.Add(classData);
            }

            JsonData years = pEpisodePlan["danceUnlockYears"];
            foreach (string dance in years.Keys)
            {
                m_DanceTypeUnlockYears[GameGLDData.ParseDance(dance)] = (int)years[dance];
            }

            JsonData xp = pLevelProgression["sceneXP"];
            m_LevelProgressionXP_MU_DU_Hair = (int)xp["MU_DU_Hair"];
            m_LevelProgressionXP_Doctor_SPA = (int)xp["Doctor_SPA"];
            m_LevelProgressionXP_Club = (int)xp["Club"];
            m_LevelProgressionXP_Show = (int)xp["Show"];
            m_LevelProgressionXP_Contest_Won = (int)xp["Contest_Won"];
            m_LevelProgressionXP_Contest_Lost = (int)xp["Contest_Lost"];
            m_LevelProgressionXP_Mission = (int)xp["Mission"];
        }

        /// <summary>
        /// The course of a semester (1-based); semesters past the plan get the last course.
        /// </summary>
        public GameCourse GetCourse(int pSemester)
        {
            return GameGLDData.Row(m_Courses, pSemester - 1);
        }

        public GameClassData GetClassData(DanceType pType, int pLevel)
        {
            return m_ClassDatas.Find(c => c.m_DanceType == pType && c.m_DanceLevel == pLevel);
        }

        public int GetDanceTypeUnlockYear(DanceType pType)
        {
            int year;
            return m_DanceTypeUnlockYears.TryGetValue(pType, out year) ? year : 1;
        }

        /// <summary>
        /// The classes the player may pick for the coming semester: in every dance open in the
        /// current year, the class after the one being taken (or, for a dance not being taken, the
        /// next one not yet passed). Dances with no class left offer nothing.
        /// </summary>
        public List<GameClassData> GetNextClassDatas()
        {
            GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
            List<GameClassData> result = new List<GameClassData>();
            foreach (KeyValuePair<DanceType, int> unlock in m_DanceTypeUnlockYears)
            {
                if (unlock.Value > record.CurYear)
                {
                    continue;
                }
                int level = record.GetDanceTypeLevel(unlock.Key);
                int nextLevel = unlock.Key == record.curSelectDanceType ? level + 1 : System.Math.Max(level, 0);
                GameClassData next = GetClassData(unlock.Key, nextLevel);
                if (next != null)
                {
                    result.Add(next);
                }
            }
            return result;
        }
    }
}
