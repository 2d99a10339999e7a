namespace ZenmeNia
{
	/// <summary>
	/// What a lock control needs from any lockable state model, whatever its data type.
	/// </summary>
	public interface ITallenorLockableStateModel
	{
		bool IsReleased(string itemId);
		void Release(string itemId);
	}
}
