/*
 * Keeps achievement counts and bests in the saved record. Counters are raised through Count, bests
 * through RaiseBest, and designed items through a list of ids; each change is saved and then sent
 * as a percentage, but only while the game-centre service allows it. The fans leaderboard score is
 * sent directly and is not stored. Each public Set method reads Record afresh from TallenorRoot,
 * so GameCenterRecordModel must be bound before any call.
 */
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Keeps achievement progress in GameCenterRecordModel and reports it, and the fans score, to
    /// the game-centre service when the player's age allows it.
    /// </summary>
    public class GameCenterData
    {
        private const string FansLeaderboard = "Fans";
        private const string CourseAchievement = "CompleteCourse";
        private const string BattleAchievement = "WinBattle";
        private const string ShowScoreAchievement = "ReachShowScore";
        private const string SkillLevelAchievement = "ReachSkillLevel";
        private const string LeagueAchievement = "League";
        private const string FashionAchievement = "FashionDesigner";

        /// <summary>
        /// Battles and designed items needed for their achievements, and the show score and skill
        /// level to reach; the course achievement needs every course (GameGlobalData.m_MaxCourse).
        /// </summary>
        private const int BattleTarget = 10;
        private const int ShowScoreTarget = 270;
        private const int SkillLevelTarget = 10;
        private const int FashionTarget = 20;

        /// <summary>
        /// Created once when the class is first used, and shared by every caller.
        /// </summary>
        private static readonly GameCenterData s_Instance = new GameCenterData();

        public static GameCenterData Instance
        {
            get { return s_Instance; }
        }

        /// <summary>
        /// Looked up on every access rather than cached, so changes land in whichever model
        /// TallenorRoot holds at that moment.
        /// </summary>
        private GameCenterRecordModel Record
        {
            get { return TallenorRoot.GetInstance<GameCenterRecordModel>(); }
        }

        public void SendLeaderBoard(int pFans)
        {
            TallenorGcGpgsService service = TallenorGcGpgsService.Instance;
            if (service.IsGcGpgsAllowed)
            {
                service.SetLeaderboardScoreByName(FansLeaderboard, pFans);
            }
        }

        public void SetCompleteCourseAchievements()
        {
            // Each call adds one course. Progress reaches 100% at GameGlobalData.m_MaxCourse.
            Count(ref Record.Data.completedCourses, CourseAchievement, GameGlobalData.m_MaxCourse);
        }

        public void SetWinBattleAchievements()
        {
            Count(ref Record.Data.wonBattles, BattleAchievement, BattleTarget);
        }

        public void SetFashionDesignerAchievements(string pItemId)
        {
            GameCenterRecordModel record = Record;
            // A repeated item id is ignored, so the count grows only with distinct ids, and
            // nothing is saved or reported for a repeat.
            if (!record.Data.designedItems.Contains(pItemId))
            {
                record.Data.designedItems.Add(pItemId);
                SaveAndReport(FashionAchievement, record.Data.designedItems.Count, FashionTarget);
            }
        }

        public void SetReachShowScoreAchievements(int pScore)
        {
            // Only a score above the stored best is saved and reported. For example, with a best
            // of 200 and a new score of 250, 250 * 100 / 270 reports 92 percent.
            RaiseBest(ref Record.Data.bestShowScore, pScore, ShowScoreAchievement, ShowScoreTarget);
        }

        public void SetReachSkillLevelAchievements(int pLevel)
        {
            RaiseBest(ref Record.Data.bestSkillLevel, pLevel, SkillLevelAchievement, SkillLevelTarget);
        }

        /// <summary>
        /// Rank 1 is the top of the league; the achievement is complete on reaching it.
        /// </summary>
        public void SetLeagueAchievements(int pRank)
        {
            GameCenterRecordModel record = Record;
            // A stored 0 means no rank yet, so the first rank is always taken; after that, only a
            // smaller (better) rank replaces it.
            if (record.Data.bestLeagueRank != 0 && pRank >= record.Data.bestLeagueRank)
            {
                return;
            }
            record.Data.bestLeagueRank = pRank;
            record.Save();
            // This achievement is all or nothing: other ranks are saved but never reported.
            if (pRank == 1)
            {
                Report(LeagueAchievement, 1, 1);
            }
        }

        /// <summary>
        /// pCount is a field of the saved record passed by reference, so the increment is in the
        /// record before it is saved.
        /// </summary>
        private void Count(ref int pCount, string pAchievement, int pTarget)
        {
            pCount++;
            SaveAndReport(pAchievement, pCount, pTarget);
        }

        private void RaiseBest(ref int pBest, int pValue, string pAchievement, int pTarget)
        {
            // An equal or lower value changes nothing and causes no save.
            if (pValue > pBest)
            {
                pBest = pValue;
                SaveAndReport(pAchievement, pValue, pTarget);
            }
        }

        private void SaveAndReport(string pAchievement, int pValue, int pTarget)
        {
            // The save comes before the report, so progress is kept even when the service is not
            // allowed and nothing is sent.
            Record.Save();
            Report(pAchievement, pValue, pTarget);
        }

        private void Report(string pAchievement, int pValue, int pTarget)
        {
            TallenorGcGpgsService service = TallenorGcGpgsService.Instance;
            if (service.IsGcGpgsAllowed)
            {
                // Capped at 100 once the target is reached. Below the target, integer division
                // rounds down: 7 of 10 battles reports 70, and 3 of 20 items reports 15.
                service.SetAchievementProgressByName(pAchievement, pValue >= pTarget ? 100 : pValue * 100 / pTarget);
            }
        }
    }
}
