/*
 * State holding the saved outfit's item ids, stored under its own state name; its log string shows
 * only their count.
 */
using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
	public class TallenorRoleDressRecordData : IStateData
	{
		public List<string> dressIds = new List<string>();

		public string GetStateName()
		{
			return "TallenorRoleDressRecord";
		}

		public string ToLogString()
		{
			return string.Format("[TallenorRoleDressRecord items: {0}]", dressIds.Count);
		}
	}
}
