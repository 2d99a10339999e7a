/*
 * Closes only on GymDescCloseButton; other names only reach the base handler.
 */
using ZenmeNia;

public class GymHowToPlayPopupView : TallenorGenericPopupBase
{
	protected override void OnButtonClickWithButtonName(string buttonName)
	{
		base.OnButtonClickWithButtonName(buttonName);
		string text = buttonName;
		if (text == "GymDescCloseButton")
		{
			CloseBtnClick();
		}
	}
}
