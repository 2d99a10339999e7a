// Stands in for StrangeIoC's Signal without arguments.
using System;

namespace strange.extensions.signal.impl
{
	public class Signal : DelegateSignal<Action>
	{
		public Signal() : base(() => { })
		{
		}

		public void Dispatch()
		{
			Invoke(a => a(), new object[0]);
		}
	}
}
