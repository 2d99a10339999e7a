/// <summary>
/// The key of a nail category used in its resource paths and item ids: the lower-case name, for
/// example "rhinestone".
/// </summary>
public static class NailCategoryKeyExtensions
{
    public static string Get(this NailCategory category)
    {
        return category.ToString().ToLower();
    }
}
