namespace ZenmeNia
{
	/// <summary>
	/// A dress item as one role's wardrobe offers it: its lock, price, place in its category and
	/// the semester it waits for (0: none).
	/// </summary>
	public class TallenorRoleDressItemHolder
	{
		public TallenorRoleDressItemHolder(TallenorDressItemHolder linkedDressItemHolder, TallenorLockType lockType, int price, int order, int semester)
		{
			LinkedDressItemHolder = linkedDressItemHolder;
			this.lockType = lockType;
			this.price = price;
			this.order = order;
			this.semester = semester;
		}

		public TallenorDressItemHolder LinkedDressItemHolder { get; private set; }

		public string id
		{
			get { return LinkedDressItemHolder.id; }
		}

		public TallenorLockType lockType { get; private set; }

		public int price { get; private set; }

		public int order { get; private set; }

		public int semester { get; private set; }
	}
}
