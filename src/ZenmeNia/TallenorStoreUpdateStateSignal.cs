using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Dispatched when what the player owns changes.
	/// </summary>
	public class TallenorStoreUpdateStateSignal : Signal
	{
	}
}
