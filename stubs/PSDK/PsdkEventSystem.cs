// Stands in for the publisher SDK's event hub. No SDK runs here, so none of its events is ever raised.
using System;

namespace TabTale.Plugins.PSDK
{
    public class PsdkEventSystem
    {
        private static readonly PsdkEventSystem s_Instance = new PsdkEventSystem();

        public static PsdkEventSystem Instance
        {
            get { return s_Instance; }
        }

        public event Action onPsdkReady;

        public event Action onConfigurationLoaded;

        public event Action<ConsentFormType> OnRemoteConsentModeReadyEvent;
    }
}
