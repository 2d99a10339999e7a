namespace Game
{
    /// <summary>
    /// Sounds that go with the characters' animations, bound once for the whole game by the start
    /// module. Nothing in the scripts reads from it yet.
    /// </summary>
    public class RoleAnimAudioData
    {
    }
}
