// Stands in for the publisher SDK's purchase outcome names.
namespace TabTale
{
    public static class PurchaseResult
    {
        public const PurchaseIAPResultCode Success = PurchaseIAPResultCode.Success;
    }
}
