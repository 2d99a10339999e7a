// Stands in for the publisher SDK's manager as it runs in the editor: setting it up succeeds, it hands
// out the consent service, an external configuration without an experiment and the SDK's editor
// AppsFlyer service (the game's UnityEditorPsdkAppsFlyer, found by name as the SDK picks a platform's
// service); every request is logged.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PSDKMgr : IPsdkServiceManager
    {
        private const string k_EditorAppsFlyer = "TabTale.Plugins.PSDK.UnityEditorPsdkAppsFlyer";

        private static readonly PSDKMgr s_Instance = new PSDKMgr();
        private readonly PsdkConsentService m_Consent = new PsdkConsentService();
        private readonly PsdkExternalConfiguration m_Configuration = new PsdkExternalConfiguration();

        public static PSDKMgr Instance
        {
            get { return s_Instance; }
        }

        private IPsdkAppsFlyer m_AppsFlyer;

        public bool Setup(string configJson, string language)
        {
            Debug.Log("PSDK: setup (editor)");
            return true;
        }

        public IPsdkAppsFlyer GetAppsFlyerService()
        {
            if (m_AppsFlyer == null)
            {
                foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
                {
                    System.Type type = assembly.GetType(k_EditorAppsFlyer);
                    if (type != null)
                    {
                        m_AppsFlyer = (IPsdkAppsFlyer)System.Activator.CreateInstance(type, (IPsdkServiceManager)this);
                        break;
                    }
                }
            }
            return m_AppsFlyer;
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
