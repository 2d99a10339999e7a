using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>A UI button was clicked.</summary>
	public class TallenorUIButtonClickSignal : Signal<TallenorUINormalButton>
	{
	}
}
