using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A two-finger drag moved.</summary>
	public class TwoFingerDragGestureSignal : Signal<DragGesture>
	{
	}
}
