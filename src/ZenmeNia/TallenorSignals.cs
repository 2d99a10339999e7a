using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>Signals shared without injection.</summary>
	public static class TallenorSignals
	{
		/// <summary>Closes every story dialog on screen.</summary>
		public static readonly Signal TallenorCloseAllStoryDialog = new Signal();
	}
}
