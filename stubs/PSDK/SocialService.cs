// Stands in for the publisher SDK's game-centre / play-games service: sign-in is not available here,
// so the player is never authenticated; every request is logged.
using System;
using UnityEngine;

namespace TabTale
{
    public class SocialService : ISocialService
    {
        public event Action<bool> onAuthenticateEvent;

        public bool IsAuthenticated
        {
            get { return false; }
        }

        public void Init()
        {
            Debug.Log("SocialService: sign-in asked, not available");
            if (onAuthenticateEvent != null)
            {
                onAuthenticateEvent(false);
            }
        }

        public void ShowLeaderboard()
        {
            Debug.Log("SocialService: show leaderboard asked, not signed in");
        }

        public void ShowAchievements()
        {
            Debug.Log("SocialService: show achievements asked, not signed in");
        }

        public void SetPlayerScore(string leaderboardId, int score)
        {
            Debug.Log("SocialService: score " + score + " for leaderboard " + leaderboardId + " not sent, not signed in");
        }

        public void ReportProgress(string achievementId, int progress)
        {
            Debug.Log("SocialService: progress " + progress + " for achievement " + achievementId + " not sent, not signed in");
        }
    }
}
