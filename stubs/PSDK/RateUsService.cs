// Stands in for the publisher SDK's rate-us service: no store rating prompt exists here, and the
// player has never asked not to be asked again.
namespace TabTale
{
    public class RateUsService : IRateUsService
    {
        public bool NeverShow
        {
            get { return false; }
        }
    }
}
