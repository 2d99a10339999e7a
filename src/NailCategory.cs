/// <summary>
/// Nail salon item categories.
/// </summary>
public enum NailCategory
{
    Shape,
    Polish,
    Sticker,
    Pattern,
    Rhinestone,
    Bracelets,
    Ring
}
