// Stands in for the publisher SDK's billing outcome.
namespace TabTale
{
    public enum PurchaseIAPResultCode
    {
        Success,
        Failed
    }
}
