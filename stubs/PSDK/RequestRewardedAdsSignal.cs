// Stands in for the publisher SDK's rewarded-video request. No video is ever filled here: once the
// request's listeners have heard it, the result signal reports no reward.
using strange.extensions.signal.impl;
using UnityEngine;

namespace TabTale
{
    public class RequestRewardedAdsSignal : Signal<GameElementData>
    {
        [Inject]
        public RewardedAdResultSignal resultSignal { get; set; }

        public new void Dispatch(GameElementData data)
        {
            base.Dispatch(data);
            Debug.Log("Rewarded video requested for " + data.key + ": none available, no reward");
            if (resultSignal != null)
            {
                resultSignal.Dispatch(false, data);
            }
        }
    }
}
