/*
 * Debug popup that picks a star result. Start resets the shared studio star count to 0, and each
 * Star button writes 1, 2 or 3 and then closes the popup. Closing any other way leaves the count
 * at 0.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using DG.Tweening;

namespace Game
{
	public class GameChooseGYMStudioResultPopup : TallenorGenericPopupBase
	{
		[Inject] public GameDanceStudioData danceStudioData{get;set;}
		protected override void Start()
		{
			base.Start();
			danceStudioData.m_CurStarCount = 0;
		}
		protected override void OnButtonClickWithButtonName (string buttonName)
		{
			base.OnButtonClickWithButtonName (buttonName);
			switch(buttonName)
			{
				case "Star01":	danceStudioData.m_CurStarCount = 1; CloseBtnClick(); break;
				case "Star02":	danceStudioData.m_CurStarCount = 2; CloseBtnClick(); break;
				case "Star03":	danceStudioData.m_CurStarCount = 3; CloseBtnClick(); break;
				default:break;
			}
		}
	}
}
