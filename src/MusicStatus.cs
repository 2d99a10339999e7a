/// <summary>
/// Access status reported by the native music plug-in (sent as a number).
/// </summary>
public enum MusicStatus
{
    Denied = 1
}
