/*
 * Countdown popup. On its first start it sets a deadline twelve hours ahead in the record model
 * and marks the wait as started, so later openings reuse that same deadline. While time remains, a
 * coroutine writes the remaining hours, minutes and seconds once per second, then closes the popup
 * when the deadline passes.
 */
using System;
using System.Collections;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Game
{
	public class GameDanceChallengeComeSoonPopup : TallenorGenericPopupBase
	{
		[SerializeField]
		private Text timeText;

		[Inject]
		public GameRecordStateModel recordStateModel
		{
			get;
			set;
		}

		private Coroutine waitShowUiCoroutine;

		protected override void Start()
		{
			if (!recordStateModel.WaitTimeForDanceChallenge)
			{
				recordStateModel.DanceChallengeTime = DateTime.Now.AddHours((double)12);
				recordStateModel.WaitTimeForDanceChallenge = true;
			}
			ShowDanceChallengeTime();

			base.Start();
		}

		private TimeSpan timeRemaining
		{
			get
			{
				// Becomes negative once the deadline has passed.
				return recordStateModel.DanceChallengeTime - DateTime.Now;
			}
		}

		public void ShowDanceChallengeTime()
		{
			// If the deadline has already passed, no countdown starts.
			if (timeRemaining.TotalSeconds >= 0)
			{
				waitShowUiCoroutine = StartCoroutine(WaitShowUiProgress());
			}
		}

		private IEnumerator WaitShowUiProgress()
		{
			while (timeRemaining.TotalSeconds > 0)
			{
				timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
				yield return new WaitForSeconds(1f);
			}
			yield return new WaitForEndOfFrame();
			CloseBtnClick();
		}
	}
}
