using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>
    /// Sent when a scene's round is won (score bar full, debug completion, or the Show/Contest
    /// result), and again when the finished-star popup has played out.
    /// </summary>
    public class FinishedStarCompleteSignal : Signal
    {
    }
}
