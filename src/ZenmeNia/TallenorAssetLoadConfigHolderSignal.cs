using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>Asks for the dress and role config to be loaded; carries a note for the log (may be empty).</summary>
	public class TallenorAssetLoadConfigHolderSignal : Signal<string>
	{
	}
}
