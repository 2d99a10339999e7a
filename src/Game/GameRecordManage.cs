namespace Game
{
    /// <summary>
    /// Held by the video module for recording; the module does not use it yet.
    /// </summary>
    public class GameRecordManage
    {
    }
}
