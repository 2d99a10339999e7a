/*
 * Debug popup that sets the gym result by hand. On start it zeroes gymStars; Star01, Star02 and
 * Star03 set both gymStars and m_SceneScore to 1, 2 or 3, then close the popup. Any other button
 * name only reaches the base handler.
 */
using ZenmeNia;

namespace Game
{
	public class GymDebugPopup : TallenorGenericPopupBase
	{
		[Inject]
		public GameGlobalData globalData { get; set; }

		protected override void Start()
		{
			base.Start();
			globalData.gymStars = 0;
		}

		protected override void OnButtonClickWithButtonName(string buttonName)
		{
			base.OnButtonClickWithButtonName(buttonName);
			switch (buttonName)
			{
			case "Star01":
				globalData.gymStars = 1;
				globalData.m_SceneScore = 1;
				CloseBtnClick();
				break;
			case "Star02":
				globalData.gymStars = 2;
				globalData.m_SceneScore = 2;
				CloseBtnClick();
				break;
			case "Star03":
				globalData.gymStars = 3;
				globalData.m_SceneScore = 3;
				CloseBtnClick();
				break;
			}
		}
	}
}
