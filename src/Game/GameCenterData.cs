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
        /// Courses, battles and designed items needed for each achievement; show score, skill
        /// level and league rank count as progress toward their own targets.
        /// </summary>
        private const int CourseTarget = GameRecordStateModel.SemesterCount;
        private const int BattleTarget = 10;
        private const int ShowScoreTarget = 270;
        private const int SkillLevelTarget = 10;
        private const int FashionTarget = 20;

        private static readonly GameCenterData s_Instance = new GameCenterData();

        public static GameCenterData Instance
        {
            get { return s_Instance; }
        }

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
            GameCenterRecordModel record = Record;
            record.Data.completedCourses++;
            record.SaveRecord();
            Report(CourseAchievement, record.Data.completedCourses, CourseTarget);
        }

        public void SetWinBattleAchievements()
        {
            GameCenterRecordModel record = Record;
            record.Data.wonBattles++;
            record.SaveRecord();
            Report(BattleAchievement, record.Data.wonBattles, BattleTarget);
        }

        public void SetFashionDesignerAchievements(string pItemId)
        {
            GameCenterRecordModel record = Record;
            if (record.Data.designedItems.Contains(pItemId))
            {
                return;
            }
            record.Data.designedItems.Add(pItemId);
            record.SaveRecord();
            Report(FashionAchievement, record.Data.designedItems.Count, FashionTarget);
        }

        public void SetReachShowScoreAchievements(int pScore)
        {
            GameCenterRecordModel record = Record;
            if (pScore <= record.Data.bestShowScore)
            {
                return;
            }
            record.Data.bestShowScore = pScore;
            record.SaveRecord();
            Report(ShowScoreAchievement, pScore, ShowScoreTarget);
        }

        public void SetReachSkillLevelAchievements(int pLevel)
        {
            GameCenterRecordModel record = Record;
            if (pLevel <= record.Data.bestSkillLevel)
            {
                return;
            }
            record.Data.bestSkillLevel = pLevel;
            record.SaveRecord();
            Report(SkillLevelAchievement, pLevel, SkillLevelTarget);
        }

        /// <summary>
        /// Rank 1 is the top of the league; the achievement is complete on reaching it.
        /// </summary>
        public void SetLeagueAchievements(int pRank)
        {
            GameCenterRecordModel record = Record;
            if (record.Data.bestLeagueRank != 0 && pRank >= record.Data.bestLeagueRank)
            {
                return;
            }
            record.Data.bestLeagueRank = pRank;
            record.SaveRecord();
            if (pRank == 1)
            {
                Report(LeagueAchievement, 1, 1);
            }
        }

        private void Report(string pAchievement, int pValue, int pTarget)
        {
            TallenorGcGpgsService service = TallenorGcGpgsService.Instance;
            if (service.IsGcGpgsAllowed)
            {
                service.SetAchievementProgressByName(pAchievement, pValue >= pTarget ? 100 : pValue * 100 / pTarget);
            }
        }
    }
}
