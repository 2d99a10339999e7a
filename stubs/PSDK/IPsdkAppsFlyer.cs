// Stands in for the publisher SDK's AppsFlyer (install attribution) service interface.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAppsFlyer
    {
        void ReportPurchase(string price, string currency);
    }
}
