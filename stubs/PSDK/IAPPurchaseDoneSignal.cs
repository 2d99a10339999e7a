// Stands in for the publisher SDK's "purchase finished" signal.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class IAPPurchaseDoneSignal : Signal<PurchaseIAPResult>
    {
    }
}
