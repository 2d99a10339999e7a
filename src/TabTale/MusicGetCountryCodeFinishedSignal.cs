/*
 * Strange signal carrying the country code string that MusicManagerEvents receives and forwards
 * unchanged.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
	public class MusicGetCountryCodeFinishedSignal : Signal<string>
	{
		public MusicGetCountryCodeFinishedSignal() : base() {}
	}
}
