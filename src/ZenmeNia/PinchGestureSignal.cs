using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A pinch changed.</summary>
	public class PinchGestureSignal : Signal<PinchGesture>
	{
	}
}
