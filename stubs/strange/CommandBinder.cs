// Stands in for StrangeIoC's signal command binder: each dispatch of a bound signal makes the command,
// injects it (the signal's values by type first) and executes it.
using System;
using System.Collections.Generic;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.impl
{
	public class CommandBinder
	{
		private readonly Injector m_Injector;
		private readonly Dictionary<BaseSignal, List<Action<object[]>>> m_Bindings = new Dictionary<BaseSignal, List<Action<object[]>>>();

		public CommandBinder(Injector injector)
		{
			m_Injector = injector;
		}

		public void Bind(BaseSignal signal, Type commandType)
		{
			Action<object[]> execute = values =>
			{
				Command command = (Command)m_Injector.Create(commandType, values);
				command.Execute();
			};
			List<Action<object[]>> list;
			if (!m_Bindings.TryGetValue(signal, out list))
			{
				list = new List<Action<object[]>>();
				m_Bindings[signal] = list;
			}
			list.Add(execute);
			signal.AddBaseListener(execute);
		}

		public void Unbind(BaseSignal signal)
		{
			List<Action<object[]>> list;
			if (m_Bindings.TryGetValue(signal, out list))
			{
				foreach (Action<object[]> execute in list)
				{
					signal.RemoveBaseListener(execute);
				}
				m_Bindings.Remove(signal);
			}
		}
	}
}
