/// <summary>
/// The rank popup's shared state beside RankItemData; the popup keeps a reference to it.
/// </summary>
public class RankData
{
    private static readonly RankData s_Instance = new RankData();

    public static RankData Instance
    {
        get { return s_Instance; }
    }
}
