/// <summary>
/// The lists the rank popup can show.
/// </summary>
public enum RankButtonCategory
{
    Player,
    Country
}
