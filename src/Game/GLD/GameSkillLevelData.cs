namespace Game
{
    /// <summary>
    /// One dance-studio skill level: the teacher's first sequence length, the rounds needed for
    /// one to three stars and the animation speed.
    /// </summary>
    public class GameSkillLevelData
    {
        public int startingSequenceLength;
        public int star1;
        public int star2;
        public int star3;
        public float speed;
    }
}
