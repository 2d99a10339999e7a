/*
 * Waits for the SDK's remote consent-mode event and then either destroys itself when no form is
 * needed, or waits until m_CanShowConsent is set and shows the consent popup before destroying
 * itself. DontDestroyOnLoad keeps the object alive across scene loads while it waits. The handler
 * unsubscribes on its first call, so only one event is acted on; the two test methods drive the
 * same handler directly.
 */
using System.Collections;
using TabTale.Plugins.PSDK;
using UnityEngine;

public class ConsentData : MonoBehaviour
{
    /// <summary>
    /// Polled once per frame by ShowConsent, so other code must set it true or the popup never
    /// opens and this object stays alive.
    /// </summary>
    public bool m_CanShowConsent = false;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        
        PsdkEventSystem.Instance.OnRemoteConsentModeReadyEvent += OnConsentFormModeReady;
    }

    public void TestConsentFormReady()
    {
        OnConsentFormModeReady(ConsentFormType.ANY);
    }
    public void TestConsentFormNotReady()
    {
        OnConsentFormModeReady(ConsentFormType.NONE);
    }

    void OnConsentFormModeReady(ConsentFormType formType)
    {
        PsdkEventSystem.Instance.OnRemoteConsentModeReadyEvent -= OnConsentFormModeReady;
       
        Debug.LogError("Dev formType:: " + formType);

        // Any other form type matches no case, so nothing is shown and the object is not
        // destroyed.
        switch (formType)
        {
            case ConsentFormType.NONE:
                Destroy(gameObject);
                break;
            
            case ConsentFormType.ANY:
            case ConsentFormType.NO_PURCHASE:
                StartCoroutine(ShowConsent());
                break;
        }
        
    }

    private IEnumerator ShowConsent()
    {
        while (!m_CanShowConsent)
        {
            yield return new WaitForEndOfFrame();
        }
        
        ZenmeNia.TallenorMainController.ShowPopup("ConsentForms_PopUp", TabTale.IModalMaskType.NonMasked, Game.TallenorAudioID.None);

        yield return new WaitForEndOfFrame();

        Destroy(gameObject);
    }
}
