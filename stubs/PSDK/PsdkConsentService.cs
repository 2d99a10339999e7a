// Stands in for the publisher SDK's consent service (personalised ads or not): keeps the player's
// choice for the session, starts without consent and logs what was asked.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PsdkConsentService
    {
        private ConsentType m_Consent = ConsentType.NPA;

        public ConsentType GetConsent()
        {
            return m_Consent;
        }

        public void SetConsent(ConsentType consent)
        {
            Debug.Log("PSDK consent: set to " + consent);
            m_Consent = consent;
        }

        public void ForgetUser()
        {
            Debug.Log("PSDK consent: forget the user");
            m_Consent = ConsentType.NPA;
        }

        /// <summary>The privacy-policy option comes from the SDK's remote settings, absent here: false.</summary>
        public bool ShouldShowPrivacyPolicyOption()
        {
            return false;
        }
    }
}
