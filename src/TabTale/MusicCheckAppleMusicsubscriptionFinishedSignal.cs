/*
 * Strange signal carrying the bool subscription result that MusicManagerEvents parses from a
 * string.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
	public class MusicCheckAppleMusicsubscriptionFinishedSignal : Signal<bool>
	{
		public MusicCheckAppleMusicsubscriptionFinishedSignal() : base() {}
	}
}
