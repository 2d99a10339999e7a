// Stands in for the publisher SDK's "an ad location is shown" signal; no ad is ever shown here.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class LocationShownSignal : Signal<Publishing.LocationResult>
    {
    }
}
