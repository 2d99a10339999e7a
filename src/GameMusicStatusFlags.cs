/// <summary>
/// Apple Music checks whose results the game keeps as flags.
/// </summary>
public enum GameMusicStatusFlags
{
    AppleMusicCountryCode = 1,
    AppleMusicSubscription = 2
}
