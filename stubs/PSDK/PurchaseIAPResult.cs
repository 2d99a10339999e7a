// Stands in for the publisher SDK's purchase result, carried by IAPPurchaseDoneSignal. The billing
// stand-in sells nothing, so it never makes one; only the scripts' own code does.
namespace TabTale
{
    public class PurchaseIAPResult
    {
        public readonly PurchaseIAPResultCode result;

        public PurchaseIAPResult(InAppPurchasableItem item, PurchaseIAPResultCode result, BillerErrors error)
        {
            this.result = result;
        }

        /// <summary>The outcome names as the SDK's result also offers them.</summary>
        public static class EResult
        {
            public const PurchaseIAPResultCode Success = PurchaseIAPResultCode.Success;
        }
    }
}
