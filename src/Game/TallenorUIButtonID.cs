namespace Game
{
	/// <summary>The common buttons listeners know by ID rather than by key.</summary>
	public enum TallenorUIButtonID
	{
		None,
		Popup_Close,
		Popup_Save,
		Common_Back,
		Common_Complete
	}
}
