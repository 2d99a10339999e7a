// Stands in for the publisher SDK's "show the achievements" request signal.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class RequestShowAchievementsSignal : Signal
    {
    }
}
