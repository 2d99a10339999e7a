// Stands in for the publisher SDK's publishing (ad locations) service: only the location result type is used.
namespace TabTale
{
    public static class Publishing
    {
        /// <summary>What an ad location reports when it is shown or closed.</summary>
        public class LocationResult
        {
        }
    }
}
