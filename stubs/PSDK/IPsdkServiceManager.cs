// Stands in for the publisher SDK's service manager, handed to each service when it is made.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkServiceManager
    {
    }
}
