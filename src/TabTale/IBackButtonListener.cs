namespace TabTale
{
	/// <summary>Something the device back button can act on; true when it handled the press.</summary>
	public interface IBackButtonListener
	{
		bool HandleBackButtonPress();
	}
}
