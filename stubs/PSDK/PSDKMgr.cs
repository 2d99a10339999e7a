// Stands in for the publisher SDK's manager: the SDK is not set up here. It hands out the consent
// service and an external configuration without an experiment; every request is logged.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PSDKMgr
    {
        private static readonly PSDKMgr s_Instance = new PSDKMgr();
        private readonly PsdkConsentService m_Consent = new PsdkConsentService();
        private readonly PsdkExternalConfiguration m_Configuration = new PsdkExternalConfiguration();

        public static PSDKMgr Instance
        {
            get { return s_Instance; }
        }

        /// <summary>The SDK is never set up here: false.</summary>
        public bool Setup(string configJson, string language)
        {
            Debug.Log("PSDK: setup asked, the publisher SDK is not available");
            return false;
        }

        /// <summary>No AppsFlyer service without a set-up SDK: null.</summary>
        public IPsdkAppsFlyer GetAppsFlyerService()
        {
            Debug.Log("PSDK: AppsFlyer service asked, not available");
            return null;
        }

        public PsdkConsentService GetConsentService()
        {
            return m_Consent;
        }

        public PsdkExternalConfiguration GetExternalConfiguration()
        {
            return m_Configuration;
        }
    }
}
