/*
 * Saved achievement progress for GameCenterData, stored under the state name "GameCenterRecord".
 * Every counter starts at zero and the item list starts empty.
 */
using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// Progress toward the game-centre achievements.
    /// </summary>
    public class GameCenterRecordData : IStateData
    {
        public int completedCourses = 0;
        public int wonBattles = 0;
        public int bestShowScore = 0;
        public int bestSkillLevel = 0;
        /// <summary>
        /// 0 here means no league rank reached yet; real ranks start at 1.
        /// </summary>
        public int bestLeagueRank = 0;
        public List<string> designedItems = new List<string>();

        public string GetStateName()
        {
            return "GameCenterRecord";
        }

        public string ToLogString()
        {
            return string.Format("[GameCenterRecord courses: {0} battles: {1}]", completedCourses, wonBattles);
        }
    }
}
