/*
 * Registers and unregisters the listeners that the device back button is offered to.
 */
namespace TabTale
{
	public interface IBackButtonService
	{
		void AddListener(IBackButtonListener listener);

		void RemoveListener(IBackButtonListener listener);
	}
}
