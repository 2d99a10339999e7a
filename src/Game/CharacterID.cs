namespace Game
{
    /// <summary>
    /// Story characters that appear in dialogues, tasks and the club.
    /// </summary>
    public enum CharacterID
    {
        Player,
        MS_Wilcot,
        Madame_Truffaut,
        Brittany,
        Victoria,
        Sam,
        Parker,
    }
}
