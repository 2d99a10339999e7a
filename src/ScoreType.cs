/// <summary>
/// The three parts of a Show or Contest score.
/// </summary>
public enum ScoreType
{
    Style,
    Skill,
    Performance,
}
