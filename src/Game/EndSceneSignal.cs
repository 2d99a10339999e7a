using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Sent with the scene's id when that scene is being left.
    /// </summary>
    public class EndSceneSignal : Signal<TallenorSceneID>
    {
    }
}
