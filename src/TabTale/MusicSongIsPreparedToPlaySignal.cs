/*
 * Strange signal carrying the parsed success flag that MusicManagerEvents dispatches after an
 * Apple Music play attempt.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
	public class MusicSongIsPreparedToPlaySignal : Signal<bool>
	{
		public MusicSongIsPreparedToPlaySignal() : base() {}
	}
}
