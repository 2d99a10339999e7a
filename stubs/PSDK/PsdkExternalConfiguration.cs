// Stands in for the publisher SDK's remote configuration: none is loaded, so the player is in no experiment.
namespace TabTale.Plugins.PSDK
{
    public class PsdkExternalConfiguration
    {
        public string GetExperimentGroup()
        {
            return string.Empty;
        }
    }
}
