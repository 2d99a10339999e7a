using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Asks the scene to show the tutorial hand tip.
    /// </summary>
    public class GameHandTipShowSignal : Signal
    {
    }
}
