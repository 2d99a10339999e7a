using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Sent with a gold icon's value when it reaches the score bar.
    /// </summary>
    public class GoldFlyToScoreBarFinishSignal : Signal<int>
    {
    }
}
