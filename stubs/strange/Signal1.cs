// Stands in for StrangeIoC's Signal with one argument.
using System;

namespace strange.extensions.signal.impl
{
	public class Signal<T> : DelegateSignal<Action<T>>
	{
		public Signal() : base(type1 => { })
		{
		}

		public void Dispatch(T type1)
		{
			Invoke(a => a(type1), new object[] { type1 });
		}
	}
}
