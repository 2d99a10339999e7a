namespace Game
{
    /// <summary>
    /// Parsed by name from the DailyBonus table, so renaming a member stops that table from
    /// loading.
    /// </summary>
    public enum DailyRewardType
    {
        XP,
        Ticket,
        Tickets3,
        Dress,
        Makeup
    }
}
