/// <summary>
/// Item categories of the contest stage design and effect bars.
/// </summary>
public enum ContestCategory
{
    Music,
    Decoration,
    Floor,
    Sound,
    Teammates,
    SceneEffect,
    SceneLight,
    BodyEffect,
    Interactive
}
