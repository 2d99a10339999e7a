using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A popup closed; carries its key.</summary>
	public class TallenorPopupClosedSignal : Signal<string>
	{
	}
}
