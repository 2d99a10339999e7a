using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A tap.</summary>
	public class TapGestureSignal : Signal<TapGesture>
	{
	}
}
