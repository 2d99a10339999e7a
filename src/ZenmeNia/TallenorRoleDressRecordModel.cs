/*
 * Exposes the saved outfit only as copies: reading returns a new list, writing stores a copy and
 * saves at once.
 */
using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// The player's saved outfit.
	/// </summary>
	public class TallenorRoleDressRecordModel : StateModel<TallenorRoleDressRecordData>
	{
		public List<string> DressIds
		{
			get { return new List<string>(_data.dressIds); }
			set
			{
				_data.dressIds = new List<string>(value);
				Save();
			}
		}
	}
}
