// Stands in for the publisher SDK's "rewarded-video availability changed" signal.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class UpdateRvStatusSignal : Signal
    {
    }
}
