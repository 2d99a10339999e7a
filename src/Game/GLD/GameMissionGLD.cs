namespace Game
{
    /// <summary>
    /// Seconds to wait before offering a new side mission: Min..Max normally, Min1..Max1 while only
    /// store missions are pending and no story mission is.
    /// </summary>
    public class GameMissionGLD
    {
        public float Min;
        public float Max;
        public float Min1;
        public float Max1;
    }
}
