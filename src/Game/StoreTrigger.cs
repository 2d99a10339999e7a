namespace Game
{
    /// <summary>
    /// What opened a store, for analytics.
    /// </summary>
    public enum StoreTrigger
    {
        click,
        offerTimer,
        uncontrolled,
    }
}
