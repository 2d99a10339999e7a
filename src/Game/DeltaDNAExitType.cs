namespace Game
{
    /// <summary>
    /// How the player left the current scene, sent with the scene-exit event.
    /// </summary>
    public enum DeltaDNAExitType
    {
        map,
        done,
        schoolSchedule,
    }
}
