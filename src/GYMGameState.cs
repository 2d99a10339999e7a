/// <summary>
/// State of the gym training round.
/// </summary>
public enum GYMGameState
{
    None,
    Start,
    Stop,
    Over
}
