/// <summary>
/// What a nail item button targets: a finger, the whole hand, or the guide.
/// </summary>
public enum NailButtonState
{
    Finger,
    Hand,
    Guide
}
