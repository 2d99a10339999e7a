/*
 * Strange signal carrying true for a cancelled Apple Music search and false for a cancelled local
 * picker.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
	public class MusicUserDidCancelPickingSignal : Signal<bool>
	{
		public MusicUserDidCancelPickingSignal() : base() {}
	}
}
