// Stands in for StrangeIoC's Command: created, injected and executed each time its signal is dispatched.
namespace strange.extensions.command.impl
{
	public class Command
	{
		public virtual void Execute()
		{
		}
	}
}
