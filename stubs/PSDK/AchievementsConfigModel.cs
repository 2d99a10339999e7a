// Stands in for the publisher SDK's achievement configuration. No platform ids are configured here,
// so an achievement's id is its name.
namespace TabTale
{
    public class AchievementsConfigModel
    {
        public string GetAchievementId(string name)
        {
            return name;
        }
    }
}
