namespace Game
{
    /// <summary>
    /// Part of the Show or Contest scene the player is in, reported with the scene-exit event.
    /// </summary>
    public enum SceneLocation
    {
        None,
        choose_style,
        stage_design,
        moves_design,
        show_play,
        battle_play,
        voting,
        results,
    }
}
