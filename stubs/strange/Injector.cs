// Stands in for StrangeIoC's injector: resolves types through the binders in force, makes singletons
// lazily and sets [Inject] properties, then calls [PostConstruct] methods.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace strange.extensions.injector.impl
{
	public class Injector
	{
		private const BindingFlags k_Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private readonly Func<IEnumerable<InjectionBinder>> m_Binders;

		/// <param name="binders">The binders in force, searched in order; the first binding found wins.</param>
		public Injector(Func<IEnumerable<InjectionBinder>> binders)
		{
			m_Binders = binders;
		}

		private InjectionBinding GetBinding(Type key)
		{
			foreach (InjectionBinder binder in m_Binders())
			{
				InjectionBinding binding = binder.GetBinding(key);
				if (binding != null)
				{
					return binding;
				}
			}
			return null;
		}

		/// <summary>The bound value; a singleton is made (or a bound value taken) and injected on first request. Null (logged) when unbound.</summary>
		public object GetInstance(Type key)
		{
			InjectionBinding binding = GetBinding(key);
			if (binding == null)
			{
				Debug.LogError("Injector: no binding for " + key.FullName);
				return null;
			}
			if (binding.Value == null)
			{
				binding.Value = Construct(binding.ValueType);
				binding.Injected = true;
				Inject(binding.Value, null);
			}
			else if (!binding.Injected)
			{
				// A bound plain value is injected on its first request; engine objects are injected when the engine wakes them.
				binding.Injected = true;
				if (!(binding.Value is UnityEngine.Object))
				{
					Inject(binding.Value, null);
				}
			}
			return binding.Value;
		}

		/// <summary>Makes a new instance of type and injects it; values (e.g. a signal's arguments) are matched by type first.</summary>
		public object Create(Type type, object[] values)
		{
			object instance = Construct(type);
			Inject(instance, values);
			return instance;
		}

		public void Inject(object target, object[] values)
		{
			List<MethodInfo> postConstructs = new List<MethodInfo>();
			for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (PropertyInfo property in type.GetProperties(k_Members))
				{
					MethodInfo setter = property.GetSetMethod(true);
					if (setter != null && property.IsDefined(typeof(Inject), false))
					{
						object value = FindValue(property.PropertyType, values);
						if (value == null)
						{
							value = GetInstance(property.PropertyType);
						}
						if (value != null)
						{
							setter.Invoke(target, new object[] { value });
						}
					}
				}
				foreach (MethodInfo method in type.GetMethods(k_Members))
				{
					if (method.IsDefined(typeof(PostConstruct), false))
					{
						postConstructs.Insert(0, method);
					}
				}
			}
			foreach (MethodInfo method in postConstructs)
			{
				method.Invoke(target, null);
			}
		}

		private static object FindValue(Type type, object[] values)
		{
			if (values != null)
			{
				foreach (object value in values)
				{
					if (value != null && type.IsInstanceOfType(value))
					{
						return value;
					}
				}
			}
			return null;
		}

		private static object Construct(Type type)
		{
			return Activator.CreateInstance(type, true);
		}
	}
}
