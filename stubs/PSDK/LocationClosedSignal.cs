// Stands in for the publisher SDK's "an ad location is closed" signal; no ad is ever shown here.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class LocationClosedSignal : Signal<Publishing.LocationResult>
    {
    }
}
