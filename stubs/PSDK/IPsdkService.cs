// Stands in for the publisher SDK's service marker interface (its implementers are in the project).
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkService
    {
    }
}
