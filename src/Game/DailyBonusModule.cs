using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Map sub-module of the daily bonus: when the map opens, the player's reward calendar is taken
    /// from the design data if the record has none yet, so the day tiles can show their rewards.
    /// </summary>
    public class DailyBonusModule : TallenorModuleBase
    {
        protected override void InitDatas()
        {
            base.InitDatas();
            GameRecordStateModel tRecord = TallenorRoot.GetInstance<GameRecordStateModel>();
            if (tRecord.dailyRewardItemList.Count == 0)
            {
                tRecord.dailyRewardItemList.AddRange(TallenorRoot.GetInstance<GameGLDData>().dailyBonusGld.dayRewards);
                tRecord.Save();
            }
        }
    }
}
