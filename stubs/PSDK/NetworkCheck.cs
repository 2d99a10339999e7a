// Stands in for the publisher SDK's network check: the stand-in has no network, so it reports none.
namespace TabTale
{
    public class NetworkCheck
    {
        public bool HasInternetConnection()
        {
            return false;
        }
    }
}
