using System.Collections.Generic;

namespace ZenmeNia
{
	/// <summary>
	/// Config of a role: which wardrobe (dressId) it wears from, and the items it comes with
	/// (its own hair, for the base girls).
	/// </summary>
	public class TallenorRoleHolder
	{
		public TallenorRoleHolder(string dressId, List<string> defaultItemIds)
		{
			this.dressId = dressId;
			this.defaultItemIds = defaultItemIds;
		}

		public string dressId { get; private set; }

		public List<string> defaultItemIds { get; private set; }
	}
}
