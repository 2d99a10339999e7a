/// <summary>
/// Character shaping (creation) categories.
/// </summary>
public enum ShapingCategory
{
    Role,
    Skin,
    Face,
    Eye,
    Eyecolor,
    Eyebrow,
    Nose,
    Mouth
}
