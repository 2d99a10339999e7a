using System.Collections.Generic;
using LitJson;

namespace Game
{
    /// <summary>
    /// XP won per star count, skill progress won per star count at each skill level, and the
    /// dance-studio settings of each skill level. Levels past the tables use the last row.
    /// </summary>
    public class GameLevelGLDData
    {
        private readonly List<int> m_XPGained = new List<int>();
        private readonly List<List<float>> m_ProgressGained = new List<List<float>>();
        private readonly List<GameSkillLevelData> m_SkillLevels = new List<GameSkillLevelData>();

        /// <param name="pLevelProgression">"starXP": XP for 0 to 3 stars</param>
        /// <param name="pSkillProgression">"levels": per skill level, the progress for 0 to 3 stars</param>
        /// <param name="pDanceSkill">"levels": per skill level, the studio settings</param>
        public GameLevelGLDData(JsonData pLevelProgression, JsonData pSkillProgression, JsonData pDanceSkill)
        {
            JsonData starXP = pLevelProgression["starXP"];
            for (int i = 0; i < starXP.Count; i++)
            {
                m_XPGained.Add((int)starXP[i]);
            }

            JsonData progressLevels = pSkillProgression["levels"];
            for (int i = 0; i < progressLevels.Count; i++)
            {
                JsonData stars = progressLevels[i]["progress"];
                List<float> row = new List<float>();
                for (int j = 0; j < stars.Count; j++)
                {
                    row.Add(GameGLDData.ToFloat(stars[j]));
                }
                m_ProgressGained.Add(row);
            }

            JsonData skillLevels = pDanceSkill["levels"];
            for (int i = 0; i < skillLevels.Count; i++)
            {
                JsonData row = skillLevels[i];
                GameSkillLevelData data = new GameSkillLevelData();
                data.startingSequenceLength = (int)row["startingSequenceLength"];
                data.star1 = (int)row["star1"];
                data.star2 = (int)row["star2"];
                data.star3 = (int)row["star3"];
                data.speed = GameGLDData.ToFloat(row["speed"]);
                m_SkillLevels.Add(data);
            }
        }

        public int GetXPGained(int pStars)
        {
            return GameGLDData.Row(m_XPGained, pStars);
        }

        /// <summary>
        /// Fraction of a skill level won with pStars at skill level pLevel (1-based).
        /// </summary>
        public float GetProgressGained(int pStars, int pLevel)
        {
            return GameGLDData.Row(GameGLDData.Row(m_ProgressGained, pLevel - 1), pStars);
        }

        public GameSkillLevelData GetSkillLevelData(int pLevel)
        {
            return GameGLDData.Row(m_SkillLevels, pLevel - 1);
        }
    }
}
