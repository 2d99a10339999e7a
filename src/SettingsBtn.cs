/*
 * Shows this settings button in place of separate privacy-policy and terms-of-use objects when the
 * consent service says the privacy option should appear, and shows those two objects otherwise.
 * The state is set at Start and again when the SDK reports ready, after which the handler
 * unsubscribes itself.
 */
using TabTale.Plugins.PSDK;
using UnityEngine;

public class SettingsBtn : MonoBehaviour
{
    private bool buttonShouldShow;

    void Start()
    {
        ChangeBtnState();
        PsdkEventSystem.Instance.onPsdkReady += OnPsdkReady;
    }

    private void OnDestroy()
    {
        // The null check lets teardown proceed when the event system is already gone.
        if(PsdkEventSystem.Instance != null)
        {
            PsdkEventSystem.Instance.onPsdkReady -= OnPsdkReady;
        }
    }

    private void OnPsdkReady()
    {
        Debug.Log("PrivacySettingsButton:: OnPsdkReady");

        PsdkEventSystem.Instance.onPsdkReady -= OnPsdkReady;

        ChangeBtnState();
    }

    void ChangeBtnState()
    {
        buttonShouldShow = PSDKMgr.Instance.GetConsentService().ShouldShowPrivacyPolicyOption();
        
        Debug.LogError("Dev Priv.settingsBtn should show:: " + buttonShouldShow);
        
        if (buttonShouldShow)
        {
            privacyPolicyObj.SetActive(false);
            termsOfUseObj.SetActive(false);
            gameObject.SetActive(true);
        }
        else
        {
            // The Start subscription is a plain delegate, so OnPsdkReady still runs while this
            // object is inactive and can show it again.
            gameObject.SetActive(false);
            privacyPolicyObj.SetActive(true);
            termsOfUseObj.SetActive(true);
        }
    }
    
    public GameObject privacyPolicyObj;
    public GameObject termsOfUseObj;
}
