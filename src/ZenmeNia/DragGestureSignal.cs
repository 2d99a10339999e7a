using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A one-finger drag moved.</summary>
	public class DragGestureSignal : Signal<DragGesture>
	{
	}
}
