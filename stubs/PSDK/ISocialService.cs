// Stands in for the publisher SDK's game-centre / play-games service interface.
using System;

namespace TabTale
{
    public interface ISocialService
    {
        event Action<bool> onAuthenticateEvent;

        bool IsAuthenticated { get; }

        void Init();

        void ShowLeaderboard();

        void ShowAchievements();

        void SetPlayerScore(string leaderboardId, int score);

        void ReportProgress(string achievementId, int progress);
    }
}
