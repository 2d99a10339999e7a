using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The daily-bonus calendar: the reward of each day in order.
    /// </summary>
    public class GameDailyBonusGLD
    {
        public List<DailyRewardItemData> dayRewards = new List<DailyRewardItemData>();
    }
}
