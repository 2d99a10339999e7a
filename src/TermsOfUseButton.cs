/*
 * Button that pulses when clicked and then opens the terms-of-use page in a web view. On platforms
 * other than Android, the click only plays the animation.
 */
using ZenmeNia;
using UnityEngine;

public class TermsOfUseButton : TallenorUITweenScaleButton
{
    private static string m_TermsOfUseURL = "https://www.publisher.example/terms_of_use_none_multiview.html";

    protected override void OnClick()
    {
        Vector3 bigVec = transform.localScale * 1.1f;

        LeanTween.scale(gameObject, bigVec, 0.15f).setIgnoreTimeScale(true);
        LeanTween.scale(gameObject, Vector3.one, 0.15f).setIgnoreTimeScale(true);
        
        showTermsOfUse();
    }

    public void showTermsOfUse()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            EtceteraAndroid.showWebView(m_TermsOfUseURL);
            return;
        }
    }
}
