using TabTale;

namespace Game
{
    /// <summary>
    /// Saved achievement progress; GameCenterData updates it and reports the new values.
    /// </summary>
    public class GameCenterRecordModel : StateModel<GameCenterRecordData>
    {
        public GameCenterRecordData Data
        {
            get { return _data; }
        }
    }
}
