namespace ZenmeNia
{
	/// <summary>
	/// Config of a role: which wardrobe (dressId) it wears from.
	/// </summary>
	public class TallenorRoleHolder
	{
		public TallenorRoleHolder(string dressId)
		{
			this.dressId = dressId;
		}

		public string dressId { get; private set; }
	}
}
