using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Base of the lock controls on item buttons.
	/// </summary>
	public class TallenorLockableStateControl : MonoBehaviour
	{
		/// <summary>
		/// What the item's label shows: nothing (usable), "get free" (a rewarded video releases
		/// it) or a lock.
		/// </summary>
		public enum LabelState
		{
			None,
			GetFree,
			Lock,
		}
	}
}
