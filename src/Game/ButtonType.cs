namespace Game
{
    /// <summary>
    /// Gym rhythm button: one tap target or a pair.
    /// </summary>
    public enum ButtonType
    {
        None,
        One,
        Double,
    }
}
