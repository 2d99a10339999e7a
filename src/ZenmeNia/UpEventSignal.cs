using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A finger went up.</summary>
	public class UpEventSignal : Signal<FingerUpEvent>
	{
	}
}
