/*
 * A click runs the base button's click handling first, then opens the policy page in the system
 * browser.
 */
using UnityEngine;
using ZenmeNia;

/// <summary>Opens the privacy policy.</summary>
public class TallenorPrivacyPolicyButton : TallenorUINormalButton
{
	private const string k_PrivacyPolicyURL = "https://www.publisher.example/privacy_policy.html";

	protected override void OnClick()
	{
		base.OnClick();
		Application.OpenURL(k_PrivacyPolicyURL);
	}
}
