/*
 * Inventory quantities by store key, saved under the name InventoryState; its log line shows only
 * the key count.
 */
using System.Collections.Generic;

namespace TabTale
{
	public class InventoryStateData : IStateData
	{
		public Dictionary<string, int> quantities = new Dictionary<string, int>();

		public string GetStateName()
		{
			return "InventoryState";
		}

		public string ToLogString()
		{
			return string.Format("[InventoryState items: {0}]", quantities.Count);
		}
	}
}
