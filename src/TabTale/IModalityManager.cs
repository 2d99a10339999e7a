/*
 * Opens a modal from its handle and returns a handle.
 */
namespace TabTale
{
	/// <summary>Shows modals.</summary>
	public interface IModalityManager
	{
		IModalHandle Add(AppModalHandle handle, bool overlay, bool persistent);
	}
}
