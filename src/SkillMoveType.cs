/// <summary>
/// Where a dance move takes the dancer on the stage.
/// </summary>
public enum SkillMoveType
{
    Center,
    Insideline,
    Sideline
}
