/*
 * Turns string callbacks into typed strange signals. Each handler logs under Tag, parses its
 * argument where needed and dispatches the matching injected signal, so listeners never see raw
 * strings. MusicManager calls the public cancel and playing-success handlers directly.
 */
using System;
using UnityEngine;

namespace TabTale
{
	public class MusicManagerEvents : GameView
	{
		private const string Tag = "MusicManagerEvents";

		[Inject] public MusicPickedSongSignal pickedSongSignal { get; set; }
		[Inject] public MusicUserDidCancelPickingSignal userDidCancelSongPicking { get; set; }
		[Inject] public MusicReceivedMusicStatusSignal receivedMusicStatusSignal { get; set; }
		[Inject] public MusicSongPlayingFinishSignal songPlayingFinishSignal { get; set; }
		[Inject] public MusicSongIsPreparedToPlaySignal songIsPreparedToPlaySignal { get; set; }
		[Inject] public MusicGetCountryCodeFinishedSignal getCountryCodeFinishedSignal { get; set; }
		[Inject] public MusicCheckAppleMusicsubscriptionFinishedSignal checkAppleMusicsubscriptionFinishedSignal { get; set; }

		private void OnReceivedLocalMusicStatus (string musicStatus)
		{
			OnMusicStatusReceived (musicStatus);
		}

		private void OnReceivedAppleMusicStatus (string musicStatus)
		{
			OnMusicStatusReceived (musicStatus);
		}

		/// <summary>
		/// The local and Apple status callbacks share this path. int.Parse throws on non-integer
		/// text, so "2" dispatches (MusicStatus)2, while "x" throws before any dispatch.
		/// </summary>
		private void OnMusicStatusReceived (string musicStatus)
		{
			int status = int.Parse (musicStatus);
			logger.Log (Tag, "ReceivedLocalMusicStatus : " + status);
			receivedMusicStatusSignal.Dispatch ((MusicStatus)status);
			Delegate[] delList = receivedMusicStatusSignal.listener.GetInvocationList ();
		}

		private void OnPickedSongFromLocalMusic (string songId)
		{
			OnSongPicked (songId, false);
		}

		public void OnUserDidCancelPicking ()
		{
			OnSongPickingCanceled (false);
		}

		private void OnPickedSongFromAppleMusic (string songId)
		{
			OnSongPicked (songId, true);
		}

		public void OnUserDidCancelAppleMusic ()
		{
			OnSongPickingCanceled (true);
		}

		/// <summary>
		/// The isAppleMusic flag becomes the song's IsSongFromAppleMusic, which MusicPlayBySongInfo
		/// later checks.
		/// </summary>
		private void OnSongPicked (string songId, bool isAppleMusic)
		{
			logger.Log (Tag, "OnSongPicked: " + songId + ", apple music: " + isAppleMusic);
			pickedSongSignal.Dispatch (MusicSongInfo.Create (songId, isAppleMusic));
		}

		private void OnSongPickingCanceled (bool isAppleMusic)
		{
			logger.Log (Tag, "OnSongPickingCanceled: apple music: " + isAppleMusic);
			userDidCancelSongPicking.Dispatch (isAppleMusic);
		}

		private void OnSongPlayingFinished ()
		{
			logger.Log(Tag, "OnSongPlayingFinished. ");
			songPlayingFinishSignal.Dispatch ();
		}

		public void OnAppleMusicPlayingSuccess (string result)
		{
			logger.Log(Tag, "OnAppleMusicPlayingSuccess: " + result);
			var success = false;
			// TryParse ignores case, so "True" gives true. Unparsable text such as "yes" leaves
			// success false and reports failure instead of throwing.
			bool.TryParse (result, out success);
			songIsPreparedToPlaySignal.Dispatch (success);
		}

		private void OnGetTheCountryCodeFinished (string countryCode)
		{
			logger.Log(Tag, "OnGetTheCountryCodeFinished: " + countryCode);
			getCountryCodeFinishedSignal.Dispatch (countryCode);
		}

		private void OnCheckAppleMusicsubscription (string result)
		{
			logger.Log(Tag, "OnCheckAppleMusicsubscription: " + result);
			var success = false;
			// Uses the same lenient parsing, so any unparsable result dispatches false.
			bool.TryParse (result, out success);
			checkAppleMusicsubscriptionFinishedSignal.Dispatch (success);
		}
	}
}
