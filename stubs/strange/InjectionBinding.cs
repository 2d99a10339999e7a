// Stands in for StrangeIoC's injection binding: what a key type resolves to (a value, or a type made once).
using System;

namespace strange.extensions.injector.impl
{
	public class InjectionBinding
	{
		public InjectionBinding(Type valueType, object value)
		{
			ValueType = valueType;
			Value = value;
		}

		public Type ValueType { get; private set; }

		/// <summary>The bound value, or the singleton once it has been made.</summary>
		public object Value { get; set; }

		/// <summary>Whether the value has had its [Inject] properties set.</summary>
		public bool Injected { get; set; }

		/// <summary>Shares the binding with other contexts: every binding in force is seen by all modules here already.</summary>
		public InjectionBinding CrossContext()
		{
			return this;
		}
	}
}
