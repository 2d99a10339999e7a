namespace ZenmeNia
{
	/// <summary>
	/// Config of a role: which wardrobe (dressId) it wears from.
	/// </summary>
	public class TallenorRoleHolder
	{
		public TallenorRoleHolder(string id, string dressId)
		{
			this.id = id;
			this.dressId = dressId;
		}

		public string id { get; private set; }

		public string dressId { get; private set; }
	}
}
