/*
 * Holds the minimum and maximum of an opponent's total score.
 */
namespace Game
{
    public class GameBattleScore
    {
        public int minOpponentTotalScore;
        public int maxOpponentTotalScore;
    }
}
