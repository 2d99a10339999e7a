// Stands in for the publisher SDK's rate-us service interface.
namespace TabTale
{
    public interface IRateUsService
    {
    }
}
