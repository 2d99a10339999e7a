/*
 * Dress items' lock state data under its own state name; Create returns a new one.
 */
namespace ZenmeNia
{
	public class TallenorDressStateData : TallenorLockableStateData
	{
		public override string GetStateName()
		{
			return "dressStateData";
		}

		public override TallenorLockableStateData Create()
		{
			return new TallenorDressStateData();
		}
	}
}
