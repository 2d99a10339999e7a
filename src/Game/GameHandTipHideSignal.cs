using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Asks the scene to hide the tutorial hand tip.
    /// </summary>
    public class GameHandTipHideSignal : Signal
    {
    }
}
