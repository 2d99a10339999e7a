/*
 * Popup whose dancechallenge_ok button sets the global IsFromDanceChallenge flag before closing;
 * every other button name goes to the base popup handling.
 */
using ZenmeNia;
using UnityEngine.SceneManagement;
using Zenject;

namespace Game
{
	public class GameDanceChallengePopup : TallenorGenericPopupBase
	{
		[Inject]
		public GameGlobalData gameGlobalData
		{
			get;
			set;
		}

		protected override void OnButtonClickWithButtonName(string buttonName)
		{
			if (buttonName == "dancechallenge_ok")
			{
				gameGlobalData.IsFromDanceChallenge = true;
				CloseBtnClick();
			}
			else
			{
				base.OnButtonClickWithButtonName(buttonName);
			}
		}
	}
}
