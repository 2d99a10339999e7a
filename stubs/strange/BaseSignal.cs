// Stands in for StrangeIoC's untyped signal base: listeners that get the dispatched values as an array
// (how commands bound to a signal hear it).
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	public abstract class BaseSignal
	{
		private readonly List<Action<object[]>> m_BaseListeners = new List<Action<object[]>>();

		public void AddBaseListener(Action<object[]> callback)
		{
			m_BaseListeners.Add(callback);
		}

		public void RemoveBaseListener(Action<object[]> callback)
		{
			m_BaseListeners.Remove(callback);
		}

		protected void InvokeBaseListeners(object[] values)
		{
			foreach (Action<object[]> item in m_BaseListeners.ToArray())
			{
				item(values);
			}
		}
	}
}
