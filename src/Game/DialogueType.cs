namespace Game
{
    /// <summary>
    /// How a story dialogue is staged: face to face or over the phone.
    /// </summary>
    public enum DialogueType
    {
        Normal,
        Phone,
    }
}
