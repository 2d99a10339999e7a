/// <summary>
/// Dance stage design parts.
/// </summary>
public enum StageType
{
    Background,
    Floor,
    Decoration,
    Music
}
