/*
 * Music service whose queries finish locally with fixed results. Status checks resolve Denied,
 * availability and subscription give false, and the country code resolves to EN. Picker and search
 * requests immediately report a user cancel. Init runs after injection and creates the
 * MusicManagerEvents component whose signals carry these results, so it must run before those
 * calls.
 */
using System;
using RSG;
using UnityEngine;

namespace TabTale
{
	public class MusicManager
	{
		[Inject] public MusicReceivedMusicStatusSignal receivedMusicStatusSignal { get; set; }
		[Inject] public MusicCheckAppleMusicsubscriptionFinishedSignal checkAppleMusicsubscriptionFinishedSignal { get; set; }
		[Inject] public MusicGetCountryCodeFinishedSignal getCountryCodeFinishedSignal { get; set; }

		private MusicManagerEvents _musicManagerEvents;

		private Action<MusicStatus> OnReceivedStatus;
		private Action<bool> OnReceivedSubscriptionStatus;
		private Action<string> OnGetCountryCodeFinished;

		/// <summary>
		/// DontDestroyOnLoad keeps the events object, and with it these signal dispatches, alive
		/// across scene loads.
		/// </summary>
		[PostConstruct]
		public void Init ()
		{
			var gameObject = new GameObject ();
			gameObject.name = "iOSMusic";
			UnityEngine.Object.DontDestroyOnLoad (gameObject);
			_musicManagerEvents = gameObject.AddComponent<MusicManagerEvents> ();
		}

		public bool MusicIsPlaying ()
		{
			return false;
		}

		public void MusicPlay ()
		{

		}

		public void MusicStop ()
		{

		}

		public void MusicPause ()
		{

		}

		public void MusicSetLoop (bool loop)
		{

		}

		public void MusicOpenAppSettings ()
		{

		}

		public void MusicPlayBySongInfo (MusicSongInfo songInfo)
		{
			// An Apple Music song reports a failed prepare, since the string false parses to
			// false. A local song produces no signal at all.
			if (songInfo.IsSongFromAppleMusic) {
				_musicManagerEvents.OnAppleMusicPlayingSuccess ("false");
			}
		}

		public Promise<MusicStatus> MusicCheckLocalMusicStatus ()
		{
			var pro = new Promise<MusicStatus> ();
			pro.Resolve (MusicStatus.Denied);
			return pro;
		}

		public void MusicShowLocalMusicPicker ()
		{
			_musicManagerEvents.OnUserDidCancelPicking ();
		}

		public Promise<MusicStatus> MusicCheckAppleMusicStatus ()
		{
			var promise = new Promise<MusicStatus> ();
			promise.Resolve (MusicStatus.Denied);
			return promise;
		}

		public void MusicShowAppleMusicSearch (string countryCode = "")
		{
			_musicManagerEvents.OnUserDidCancelAppleMusic ();
		}

		public bool MusicIsAppleMusicAvailable ()
		{
			return false;
		}

		public Promise<bool> MusicCheckAppleMusicSubscription ()
		{
			var promise = new Promise<bool> ();
			promise.Resolve (false);
			return promise;
		}

		public Promise<string> MusicGetTheCountryCode () {
			var promise = new Promise<string> ();
			promise.Resolve ("EN");
			return promise;
		}
	}
}
