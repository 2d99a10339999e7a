/*
 * Privacy settings popup that shows the stored SDK consent as an on or off toggle sprite and lets
 * the player flip it or ask to be forgotten. Toggling reads the consent and writes the opposite
 * value, where any value other than PA or NPA becomes PA. It then redraws the sprite from a fresh
 * read. The forget-me flow swaps two child panels; confirming calls ForgetUser, returns to the
 * settings panel and draws the toggle as off without reading the service.
 */
using ZenmeNia;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;

public class PrivacySettings : TallenorGenericPopupBase
{
    private static string m_PrivacyPolicyURL = "http://www.publisher.example/privacy_policy_site.html";

    public Sprite consentImgOn;
    public Sprite consentImgOff;

    public Image consentToggle;

    public GameObject privacySettingsPopUp;
    public GameObject forgetMePopUp;
    
    protected override void Start()
    {
        base.Start();

        SetToggle();
    }

    /// <summary>
    /// With isForgetUser true the service is not read and the off sprite is forced; otherwise the
    /// stored consent decides, and only PA shows the on sprite.
    /// </summary>
    public void SetToggle(bool isForgetUser = false)
    {
        ConsentType consentType;

        if (isForgetUser)
        {
            consentType = ConsentType.NPA;
        }
        else
        {
            consentType = GetConsent();
        }
        
        Debug.LogError("Dev set togle, type:: " + consentType);
        
        if (consentType == ConsentType.PA)
        {
            Debug.LogError("Dev, toggleImg. PA img");
            consentToggle.sprite = consentImgOn;
        }
        else if (consentType == ConsentType.NPA)
        {
            Debug.LogError("Dev, toggleImg. NPA img");
            consentToggle.sprite = consentImgOff;
        }
        else
        {
            Debug.LogError("Dev consent type not PA or NPA, toggle state set to NPA");
            consentToggle.sprite = consentImgOff;
        }
    }
    
    private ConsentType GetConsent()
    {
        return PSDKMgr.Instance.GetConsentService().GetConsent();
    }

    /// <summary>
    /// Reverses OnForgetMeClicked by hiding the confirmation panel and bringing the settings panel
    /// back.
    /// </summary>
    private void HideForgetMePopUp()
    {
        forgetMePopUp.SetActive(false);
        privacySettingsPopUp.SetActive(true);
    }

    public void OnToggleClicked()
    {
        ConsentType consentType = GetConsent();
       
        Debug.LogError("Dev toggled, was type::  " + consentType);
        
        // Example: stored PA is written as NPA and stored NPA as PA; an unknown value is drawn as
        // off by SetToggle, so flipping it turns it on.
        if (consentType == ConsentType.PA)
        {
            consentType = ConsentType.NPA;
            
            Debug.LogError("Dev was PA, set to: " + consentType);
        }
        else if (consentType == ConsentType.NPA)
        {
            consentType = ConsentType.PA;
            
            Debug.LogError("Dev was NPA, set to: " + consentType);
        }
        else
        {
            Debug.LogError("Dev consent type toggled, was not PA or NPA, setting to PA");
            consentType = ConsentType.PA;
        }
        
        PSDKMgr.Instance.GetConsentService().SetConsent(consentType);
        
        // Redraws from a new read instead of the local value, so the sprite shows what the service
        // reports after the write.
        SetToggle();
    }
    
    public void OnForgetMeClicked()
    {
        forgetMePopUp.SetActive(true);
        privacySettingsPopUp.SetActive(false);
    }
    
    public void OnCloseClicked()
    {
        CloseBtnClick();
    }
    
    public void OnConfirmForgetClicked()
    {
        PSDKMgr.Instance.GetConsentService().ForgetUser();
        HideForgetMePopUp();

        // Forces the off sprite rather than asking the service what ForgetUser left behind.
        SetToggle(true);
    }

    public void OnCancelForgetClicked()
    {
        HideForgetMePopUp();
    }
    
    public void OnClickPrivacyPolicy()
    {
        Debug.LogError("dev privacy link clicked");
        Application.OpenURL(m_PrivacyPolicyURL);
    }
}
