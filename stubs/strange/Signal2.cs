// Stands in for StrangeIoC's Signal with two arguments.
using System;

namespace strange.extensions.signal.impl
{
	public class Signal<T, U> : DelegateSignal<Action<T, U>>
	{
		public Signal() : base((type1, type2) => { })
		{
		}

		public void Dispatch(T type1, U type2)
		{
			Invoke(a => a(type1, type2), new object[] { type1, type2 });
		}
	}
}
