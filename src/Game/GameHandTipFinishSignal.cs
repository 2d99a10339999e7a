using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Sent when the player has followed the tutorial hand tip.
    /// </summary>
    public class GameHandTipFinishSignal : Signal
    {
    }
}
