using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// Saved state of lockable items: the ids released by a rewarded video.
	/// </summary>
	public abstract class TallenorLockableStateData : IStateData
	{
		public List<string> releasedItemIds = new List<string>();

		public abstract string GetStateName();

		/// <summary>
		/// A new empty state of the same kind.
		/// </summary>
		public abstract TallenorLockableStateData Create();

		public string ToLogString()
		{
			return string.Format("[{0} released: {1}]", GetStateName(), releasedItemIds.Count);
		}
	}
}
