// Stands in for the publisher SDK's billing error kind.
namespace TabTale
{
    public enum BillerErrors
    {
        NO_ERROR,
        BILLING_UNAVAILABLE
    }
}
