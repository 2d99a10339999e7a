/*
 * Consent popup that scales in from zero on Start and records the player's choice with the SDK
 * consent service: PA on accept, NPA on decline. After recording, it closes through the base
 * popup's close handler. DisappearView shrinks it back to zero and then closes the modal view, and
 * a link opens the privacy policy page.
 */
using ZenmeNia;
using UnityEngine;
using TabTale.Plugins.PSDK;

public class ConsentForm : TallenorGenericPopupBase
{
    private static string m_PrivacyPolicyURL = "http://www.publisher.example/privacy_policy_site.html";

    public GameObject scaleParent;//缩放的大小

    public float itemSizeY = 60f;
    private Transform itemUIParent;
    private Camera uiCamera;


    public GameObject imageBgUI;

    protected override void Start()
    {
        base.Init();

        scaleParent.transform.localScale = Vector3.zero;
        AppearView();
    }
    
    private void CloseForm()
    {
        CloseBtnClick();
    }
    
    private void AppearView()
    {
        scaleParent.transform.localScale = Vector3.zero;

        // setIgnoreTimeScale lets the 0.4 second grow run even when the game's time scale is zero.
        LeanTween.scale(scaleParent, Vector3.one, 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeOutBack);
    }

    public void DisappearView()
    {
        // Close runs only when the shrink completes, and it needs an AppModalView component on
        // this same object.
        LeanTween.scale(scaleParent, Vector3.zero, 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInBack).setOnComplete(GetComponent<TabTale.AppModalView>().Close);
    }

    #region ConsentForms

	public void OnClickConsentAccept()
	{
	    Debug.LogError("dev consent accepted");
	    
	    PSDKMgr.Instance.GetConsentService().SetConsent(ConsentType.PA);
	    
	    CloseForm();
	}

	public void OnClickConsentDecline()
	{
	   Debug.LogError("dev consent declined");
	   
	   PSDKMgr.Instance.GetConsentService().SetConsent(ConsentType.NPA);
	   
	   CloseForm();
	}
    
    public void OnClickPrivacyPolicy()
    {
        Debug.LogError("dev privacy link clicked");
        Application.OpenURL(m_PrivacyPolicyURL);
    }

    #endregion

}
