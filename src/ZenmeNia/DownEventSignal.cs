using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A finger went down.</summary>
	public class DownEventSignal : Signal<FingerDownEvent>
	{
	}
}
