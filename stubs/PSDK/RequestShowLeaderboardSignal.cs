// Stands in for the publisher SDK's "show the leaderboard" request signal.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class RequestShowLeaderboardSignal : Signal
    {
    }
}
