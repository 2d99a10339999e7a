/*
 * Strange signal carrying the MusicStatus that MusicManagerEvents parses from integer text.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
	public class MusicReceivedMusicStatusSignal : Signal<MusicStatus>
	{
		public MusicReceivedMusicStatusSignal() : base() {}
	}
}
