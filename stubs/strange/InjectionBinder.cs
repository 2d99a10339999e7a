// Stands in for StrangeIoC's injection binder: one context's bindings, keyed by type.
using System;
using System.Collections.Generic;

namespace strange.extensions.injector.impl
{
	public class InjectionBinder
	{
		private readonly Dictionary<Type, InjectionBinding> m_Bindings = new Dictionary<Type, InjectionBinding>();

		/// <summary>Binds key to a singleton of valueType, made on first request.</summary>
		public InjectionBinding Bind(Type key, Type valueType)
		{
			InjectionBinding binding = new InjectionBinding(valueType, null);
			m_Bindings[key] = binding;
			return binding;
		}

		public void BindValue(Type key, object value)
		{
			m_Bindings[key] = new InjectionBinding(value.GetType(), value);
		}

		public void Unbind(Type key)
		{
			m_Bindings.Remove(key);
		}

		public InjectionBinding GetBinding(Type key)
		{
			InjectionBinding binding;
			m_Bindings.TryGetValue(key, out binding);
			return binding;
		}
	}
}
