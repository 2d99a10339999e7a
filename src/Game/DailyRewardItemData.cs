namespace Game
{
    /// <summary>
    /// One day's reward: its kind, amount, and for dress/makeup rewards the item id, icon and scene.
    /// </summary>
    public class DailyRewardItemData
    {
        public DailyRewardType type;
        public int count;
        public string itemId = string.Empty;
        public string itemIcon = string.Empty;
        public TallenorSceneID sceneId;
    }
}
