namespace Game
{
    /// <summary>
    /// Button that led the player into a scene, for analytics.
    /// </summary>
    public enum SceneEntryFrom
    {
        From_Map_Click,
        From_Done_Click,
        From_Invite_Click,
        From_Schedule_Click,
    }
}
