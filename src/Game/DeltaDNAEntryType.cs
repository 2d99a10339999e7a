namespace Game
{
    /// <summary>
    /// How the player entered the current scene, sent with the scene-exit event.
    /// </summary>
    public enum DeltaDNAEntryType
    {
        map,
        mapButton,
        done,
        invitationGoButton,
        schoolSchedule,
    }
}
