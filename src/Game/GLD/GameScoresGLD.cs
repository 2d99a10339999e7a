using System.Collections.Generic;
using LitJson;

namespace Game
{
    /// <summary>
    /// Show and battle scoring: the style bonuses, the skill score of each skill level and the
    /// opponents' total score range for each completed-show count.
    /// </summary>
    public class GameScoresGLD
    {
        public int styleRandomMax;
        public int styleDUChangeScore;
        public int styleMUChangeScore;
        public int styleHairChangeScore;
        public int styleUseOneRvScore;
        public int styleUseMoreRvScore;
        public int styleUseIAPScore;
        public int styleUseNewItem;

        private readonly List<GameSkillLevelScore> m_SkillLevelScores = new List<GameSkillLevelScore>();
        private readonly List<GameBattleScore> m_BattleScores = new List<GameBattleScore>();

        public GameScoresGLD(JsonData pShowScore)
        {
            JsonData style = pShowScore["style"];
            styleRandomMax = (int)style["randomMax"];
            styleDUChangeScore = (int)style["dressChange"];
            styleMUChangeScore = (int)style["makeupChange"];
            styleHairChangeScore = (int)style["hairChange"];
            styleUseOneRvScore = (int)style["oneRv"];
            styleUseMoreRvScore = (int)style["moreRv"];
            styleUseIAPScore = (int)style["iap"];
            styleUseNewItem = (int)style["newItem"];

            JsonData skill = pShowScore["skillScore"];
            for (int i = 0; i < skill.Count; i++)
            {
                GameSkillLevelScore score = new GameSkillLevelScore();
                score.skillScore = (int)skill[i];
                m_SkillLevelScores.Add(score);
            }

            JsonData battle = pShowScore["battle"];
            for (int i = 0; i < battle.Count; i++)
            {
                GameBattleScore score = new GameBattleScore();
                score.minOpponentTotalScore = (int)battle[i]["min"];
                score.maxOpponentTotalScore = (int)battle[i]["max"];
                m_BattleScores.Add(score);
            }
        }

        /// <summary>
        /// Skill levels start at 1; levels past the table score as the last row.
        /// </summary>
        public GameSkillLevelScore GetSkillLevelScore(int pLevel)
        {
            return GameGLDData.Row(m_SkillLevelScores, pLevel - 1);
        }

        /// <summary>
        /// Opponents' total score range for a battle, by semesters finished (0 in the first semester);
        /// counts past the table use the last row.
        /// </summary>
        public GameBattleScore GetBattleScore(int pCompleteTimes)
        {
            return GameGLDData.Row(m_BattleScores, pCompleteTimes);
        }
    }
}
