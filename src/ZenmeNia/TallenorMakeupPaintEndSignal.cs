using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// Dispatched when a stroke of the category ends.
	/// </summary>
	public class TallenorMakeupPaintEndSignal : Signal<TallenorMakeupCategory>
	{
	}
}
