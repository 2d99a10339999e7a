/*
 * One row of the skill-score table that GameScoresGLD reads, by skill level.
 */
namespace Game
{
    public class GameSkillLevelScore
    {
        public int skillScore;
    }
}
