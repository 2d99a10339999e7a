/// <summary>
/// Camera distance an effect is shown at.
/// </summary>
public enum MakeupEffectState
{
    Near,
    Far
}
