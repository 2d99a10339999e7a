/*
 * Parameterless strange signal that MusicManagerEvents dispatches when a song finishes playing.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
	public class MusicSongPlayingFinishSignal : Signal
	{
		public MusicSongPlayingFinishSignal() : base() {}
	}
}
