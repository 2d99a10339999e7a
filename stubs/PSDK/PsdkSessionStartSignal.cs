// Stands in for the publisher SDK's session-start signal.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class PsdkSessionStartSignal : Signal
    {
    }
}
