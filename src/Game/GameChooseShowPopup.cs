/*
 * Debug popup that picks a dance type for the show. Each of four buttons stores the type in the
 * task state model, sets m_CanToShow and closes the popup. ClosePopup enters the Show scene only
 * when that flag is set, so closing without a choice stays in place.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using DG.Tweening;

namespace Game
{
	public class GameChooseShowPopup : TallenorGenericPopupBase
	{
		[Inject] public GameTaskStateModel taskStateModel {get ; set;}
		protected override void OnButtonClickWithButtonName (string buttonName)
		{
			base.OnButtonClickWithButtonName (buttonName);
			switch (buttonName) {
			case "BalletShow":	taskStateModel.recordDanceType = DanceType.Ballet;m_CanToShow=true;CloseBtnClick();break;
			case "HiphopShow":	taskStateModel.recordDanceType = DanceType.Hiphop;m_CanToShow=true;CloseBtnClick();break;
			case "JazzShow":	taskStateModel.recordDanceType = DanceType.Jazz;m_CanToShow=true;CloseBtnClick();break;
			case "LatinShow":	taskStateModel.recordDanceType = DanceType.Latin;m_CanToShow=true;CloseBtnClick();break;
			default:	break;
			}
		}
		private bool m_CanToShow;
		protected override void ClosePopup ()
		{
			base.ClosePopup ();
			if (m_CanToShow)
			{
				TallenorMainController.EnterScene(TallenorSceneID.Show);
			}
		}
	}
}
