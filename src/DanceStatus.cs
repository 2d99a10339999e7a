/// <summary>
/// Stage of a dance battle round: nobody has danced, the player or the battler is dancing, or both are done.
/// </summary>
public enum DanceStatus
{
    NoPlay,
    PlayerPlay,
    BattlerPlay,
    AfterPlay
}
