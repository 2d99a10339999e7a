/*
 * Strange signal carrying the MusicSongInfo that MusicManagerEvents builds when a song is picked.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
	public class MusicPickedSongSignal : Signal<MusicSongInfo>
	{
		public MusicPickedSongSignal() : base() {}
	}
}
