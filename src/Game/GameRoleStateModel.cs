using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>
    /// Saved looks. The lists and selectRoleDB are the live saved objects: callers edit them in
    /// place and then call PublicSave.
    /// </summary>
    public class GameRoleStateModel : StateModel<GameRoleStateData>
    {
        /// <summary>
        /// The chosen girl, as a GameRoleID name.
        /// </summary>
        public string curRoleId
        {
            get { return _data.curRoleId; }
            set { _data.curRoleId = value; Save(); }
        }

        public GameRoleDB selectRoleDB
        {
            get { return _data.selectRoleDB; }
        }

        public List<GameRoleDB> roleBaiscDB
        {
            get { return _data.roleBaiscDB; }
        }

        public List<GameRoleDB> roleDB
        {
            get { return _data.roleDB; }
        }

        public void PublicSave()
        {
            Save();
        }
    }
}
