namespace TabTale
{
	/// <summary>
	/// Saved quantities of what the player owns, by store key.
	/// </summary>
	public class InventoryStateModel : StateModel<InventoryStateData>
	{
		public int GetQuantity(string key)
		{
			int quantity;
			return _data.quantities.TryGetValue(key, out quantity) ? quantity : 0;
		}

		public void SetQuantity(string key, int quantity)
		{
			_data.quantities[key] = quantity;
			Save();
		}
	}
}
