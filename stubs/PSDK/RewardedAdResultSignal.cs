// Stands in for the publisher SDK's rewarded-video result signal: (rewarded, what the video was for).
using strange.extensions.signal.impl;

namespace TabTale
{
    public class RewardedAdResultSignal : Signal<bool, GameElementData>
    {
    }
}
