// Stands in for the publisher SDK's consent service (personalised ads or not): keeps the player's
// choice on the device (PlayerPrefs), starts without consent and logs what was asked.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PsdkConsentService
    {
        private const string k_ConsentKey = "PsdkConsent";

        public ConsentType GetConsent()
        {
            return (ConsentType)PlayerPrefs.GetInt(k_ConsentKey, (int)ConsentType.NPA);
        }

        public void SetConsent(ConsentType consent)
        {
            Debug.Log("PSDK consent: set to " + consent);
            PlayerPrefs.SetInt(k_ConsentKey, (int)consent);
            PlayerPrefs.Save();
        }

        public void ForgetUser()
        {
            Debug.Log("PSDK consent: forget the user");
            PlayerPrefs.DeleteKey(k_ConsentKey);
        }

        /// <summary>The privacy-policy option comes from the SDK's remote settings, absent here: false.</summary>
        public bool ShouldShowPrivacyPolicyOption()
        {
            return false;
        }
    }
}
