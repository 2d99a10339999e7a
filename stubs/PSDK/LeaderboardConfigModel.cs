// Stands in for the publisher SDK's leaderboard configuration. No platform ids are configured here,
// so a leaderboard's id is its name.
namespace TabTale
{
    public class LeaderboardConfigModel
    {
        public string GetLeaderboardId(string name)
        {
            return name;
        }
    }
}
