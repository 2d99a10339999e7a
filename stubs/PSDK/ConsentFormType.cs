// Stands in for the publisher SDK's remote consent-form mode: which consent form, if any, to show.
namespace TabTale.Plugins.PSDK
{
    public enum ConsentFormType
    {
        NONE,
        ANY,
        NO_PURCHASE
    }
}
