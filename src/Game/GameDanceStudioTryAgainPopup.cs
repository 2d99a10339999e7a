/*
 * Counts down from 00:05 to 00:00 once the try-again popup has finished showing. Half a second
 * later it closes with m_TryAgain false, unless m_Close is set. The tick and cross buttons set
 * m_TryAgain to true or false and close at once.
 */
using System.Collections;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNiaM31;

namespace Game
{
	public class GameDanceStudioTryAgainPopup : TallenorGenericPopupBase
	{
		[Inject]
		public GameDanceStudioData danceStudioData{ get; set; }

		[SerializeField]
		private Text m_ClockTxt;

		private const int m_CountTime = 5;
		private bool m_Close = false;

		protected override void OnShowFinished ()
		{
			base.OnShowFinished ();
			StartCoroutine (ShowFinishTime());
		}

		private IEnumerator ShowFinishTime()
		{
			int startTime = m_CountTime;
			m_ClockTxt.text = string.Format ("00:{0:D2}", startTime);
			// With a count of 5, the loop waits five times for one second, so the timeout lands
			// about 5.5 s after the popup shows.
			while (startTime > 0) {
				yield return new WaitForSeconds (1);
				startTime --;
				m_ClockTxt.text = string.Format ("00:{0:D2}", startTime);
			}
			yield return new WaitForSeconds (.5f);
			if (!m_Close) {
				danceStudioData.m_TryAgain = false;
				CloseBtnClick ();
			}
		}

		protected override void OnButtonClickWithButtonName(string buttonName)
		{
			base.OnButtonClickWithButtonName(buttonName);
			switch (buttonName) {
			case "tryagain_v":
				if (!m_Close) {
					danceStudioData.m_TryAgain = true;
					CloseBtnClick ();
				}
				break;
			case "tryagain_x":
				if (!m_Close) {
					danceStudioData.m_TryAgain = false;
					CloseBtnClick ();
				}
				break;
			}
		}
	}
}
