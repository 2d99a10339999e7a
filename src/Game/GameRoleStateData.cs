using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// Saved looks: the four girls' basic looks, the player's edited looks and the chosen girl.
    /// </summary>
    public class GameRoleStateData : IStateData
    {
        public string curRoleId = GameRoleID.Ava.ToString();
        public GameRoleDB selectRoleDB = new GameRoleDB();
        public List<GameRoleDB> roleBaiscDB = new List<GameRoleDB>();
        public List<GameRoleDB> roleDB = new List<GameRoleDB>();

        public string GetStateName()
        {
            return "GameRoleState";
        }

        public string ToLogString()
        {
            return string.Format("[GameRoleState role: {0} looks: {1}]", curRoleId, roleDB.Count);
        }
    }
}
