/*
 * Debug scene controller that maps named button clicks to test actions: opening test popups,
 * granting semester XP or contest tickets, pushing the session counters past fixed floors, and
 * switching the global time scale. The ticket label is redrawn on Start and after each ticket
 * grant. The dropdown handler writes the last show dance type into the record model.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace Game
{
	public class GODTestSceneManager : GameGenericSceneBase
	{
		[SerializeField]
		private Text ticketText;
		[SerializeField]
		private Dropdown m_SpecialOfferDropDown;

		protected override void Start()
		{
			base.Start();
			RefreshTickets();
		}
		protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
		{
			base.OnButtonClickWithButtonName(button, pButtonName);
			switch (pButtonName)
			{
				case "ChooseShow":	TallenorMainController.ShowPopup ("ChooseShowTest", TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);break;
				case "ChooseSemester":	TallenorMainController.ShowPopup ("ChooseSemesterTest", TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);break;
				case "AddXP":	StartCoroutine(ShowAddSemester(100, button.transform.position));break;
				// Adds 10 tickets and redraws the label right away, because the label is only
				// refreshed on Start and here.
				case "AddTickets":	recordStateModel.ContestTickets +=10; RefreshTickets(); break;
				case "GLDJSON":	TallenorMainController.ShowPopup ("ChooseGLDJSONTest", TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);break;
				case "EnableSpecialOffer": 
					// Clamp raises each counter by one step but never leaves it below its floor.
					// SessionNumber 0 becomes 3 and 5 becomes 6. GameDuration 20 becomes 41 and 50
					// becomes 60.
					GlobalRecordModel.SessionNumber = Mathf.Clamp(GlobalRecordModel.SessionNumber+1, 3, int.MaxValue);
						GlobalRecordModel.GameDuration = Mathf.Clamp(GlobalRecordModel.GameDuration+10, 41, int.MaxValue);break;
				case "normalSpeed": GlobalData.CurTimeScale = 1;break;
				case "speed": GlobalData.CurTimeScale = 2;break;
				default: break;
			}

		}
		/// <summary>
		/// The unlimited-ticket purchase shows 99+ whatever the count is. Otherwise the exact count
		/// is shown up to 99 and 99+ above that, so 99 gives tickets:99 and 100 gives tickets:99+.
		/// </summary>
		private void RefreshTickets()
		{
			if(gameGlobalData.IsPurchased(TallenorStoreID.UnlimitedTickets))
			{
				ticketText.text = "tickets:99+";
			}
			else
			{
				if(recordStateModel.ContestTickets > 99)
					ticketText.text = "tickets:99+";
				else
					ticketText.text = string.Format("tickets:{0}", recordStateModel.ContestTickets.ToString());
			}
		}
		/// <summary>
		/// Both semester bar coroutines end at once, so this scene plays no semester bar show or
		/// hide sequence.
		/// </summary>
		protected override IEnumerator ShowSemesterBar (GameSemesterControl semesterControl)
		{
			yield break;
		}

		protected override IEnumerator HideSemesterBar (GameSemesterControl semesterControl)
		{
			yield break;
		}

		public void SpecialOfferChange()
		{
			// Indices 0 to 3 map to Ballet, Hiphop, Jazz and Latin, and any other index falls back
			// to Ballet. The dropdown's option order must therefore match this mapping.
			switch (m_SpecialOfferDropDown.value) {
			case 0:
				recordStateModel.LastShowDanceType = DanceType.Ballet;
				break;
			case 1:
				recordStateModel.LastShowDanceType = DanceType.Hiphop;
				break;
			case 2:
				recordStateModel.LastShowDanceType = DanceType.Jazz;
				break;
			case 3:
				recordStateModel.LastShowDanceType = DanceType.Latin;
				break;
			default:
				recordStateModel.LastShowDanceType = DanceType.Ballet;
				break;
			}
		}
	}
}
