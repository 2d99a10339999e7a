namespace Game
{
    /// <summary>
    /// Side of the screen a story dialog prefab sits on.
    /// </summary>
    public enum StoryPerfabType
    {
        Left,
        Right,
    }
}
