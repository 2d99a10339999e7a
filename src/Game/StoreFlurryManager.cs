namespace Game
{
    /// <summary>
    /// Name under which the main store is reported when the map opens it.
    /// </summary>
    public class StoreFlurryManager
    {
        public static string mainStoreName = string.Empty;
    }
}
