/// <summary>
/// Start or end of the hair-dryer blow animation.
/// </summary>
public enum HailsalonAnimationType
{
    Start,
    End
}
