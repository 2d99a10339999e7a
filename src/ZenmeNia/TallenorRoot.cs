using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// The bindings in force: the start module's, the sub-modules' and the current scene module's.
	/// Resolves types through them and injects views and commands.
	/// </summary>
	public static class TallenorRoot
	{
		private static readonly List<InjectionBinder> s_Binders = new List<InjectionBinder>();
		private static readonly Injector s_Injector = new Injector(() => s_Binders);
		private static readonly CommandBinder s_CommandBinder = new CommandBinder(s_Injector);

		public static T GetInstance<T>(object name = null)
		{
			return (T)s_Injector.GetInstance(typeof(T));
		}

		public static void Inject(object target)
		{
			s_Injector.Inject(target, null);
		}

		/// <summary>A module's bindings come into force; the latest added is searched first.</summary>
		internal static void AddBinder(InjectionBinder binder)
		{
			s_Binders.Insert(0, binder);
		}

		internal static void RemoveBinder(InjectionBinder binder)
		{
			s_Binders.Remove(binder);
		}

		/// <summary>A new start: no bindings from an earlier one stay in force.</summary>
		internal static void Reset()
		{
			s_Binders.Clear();
		}

		internal static void BindCommand(BaseSignal signal, System.Type commandType)
		{
			s_CommandBinder.Bind(signal, commandType);
		}

		/// <summary>Removes a module's binding, with the commands bound to it if it is a signal made already.</summary>
		internal static void Unbind(InjectionBinder binder, System.Type key)
		{
			InjectionBinding binding = binder.GetBinding(key);
			if (binding != null && binding.Value is BaseSignal)
			{
				s_CommandBinder.Unbind((BaseSignal)binding.Value);
			}
			binder.Unbind(key);
		}
	}
}
