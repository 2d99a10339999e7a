/// <summary>
/// Side of a guide circle its arrow tip points from.
/// </summary>
public enum GuideArrowType
{
    Up
}
