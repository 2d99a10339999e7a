// Stands in for the publisher SDK's billing record of a store product.
namespace TabTale
{
    public class InAppPurchasableItem
    {
    }
}
