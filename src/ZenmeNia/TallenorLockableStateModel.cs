using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// Saved lock state. An item released by a rewarded video stays released for the rest of the
	/// session or until ClearTempUnlockFlags; releases saved by an earlier run are dropped on load.
	/// </summary>
	public class TallenorLockableStateModel<T> : StateModel<T>, ITallenorLockableStateModel where T : TallenorLockableStateData, new()
	{
		public TallenorLockableStateModel()
		{
			if (_data.releasedItemIds.Count > 0)
			{
				ClearTempUnlockFlags();
			}
		}

		public bool IsReleased(string itemId)
		{
			return _data.releasedItemIds.Contains(itemId);
		}

		public void Release(string itemId)
		{
			if (!_data.releasedItemIds.Contains(itemId))
			{
				_data.releasedItemIds.Add(itemId);
				Save();
			}
		}

		public void ClearTempUnlockFlags()
		{
			_data = (T)_data.Create();
			Save();
		}
	}
}
