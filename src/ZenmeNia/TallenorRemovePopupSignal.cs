using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>Asks the popup shown last to close.</summary>
	public class TallenorRemovePopupSignal : Signal
	{
	}
}
