// Stands in for StrangeIoC's Signal with three arguments.
using System;

namespace strange.extensions.signal.impl
{
	public class Signal<T, U, V> : DelegateSignal<Action<T, U, V>>
	{
		public Signal() : base((type1, type2, type3) => { })
		{
		}

		public void Dispatch(T type1, U type2, V type3)
		{
			Invoke(a => a(type1, type2, type3), new object[] { type1, type2, type3 });
		}
	}
}
