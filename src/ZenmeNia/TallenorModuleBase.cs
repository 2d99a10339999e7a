/*
 * Each module owns an InjectionBinder that TallenorRoot holds from the start of Init until the
 * very end of Clean. Bind, BindValue and BindType add to that binder, while BindCommand and Unbind
 * work through TallenorRoot. Subclasses fill in the empty phase hooks.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A module: its own bindings, set up in the Init phases and taken down in the Clean phases in reverse.
	/// The start module keeps its bindings in one too.
	/// </summary>
	public class TallenorModuleBase
	{
		private readonly InjectionBinder m_Binder = new InjectionBinder();

		internal InjectionBinder Binder
		{
			get { return m_Binder; }
		}

		internal void Init()
		{
			Debug.Log(GetType().Name + ": Init (signals, objects, datas, sub-modules)");
			TallenorRoot.AddBinder(m_Binder);
			InitSignals();
			InitObjects();
			InitDatas();
			InitSubModules();
		}

		internal void Clean()
		{
			Debug.Log(GetType().Name + ": Clean (sub-modules, datas, objects, signals)");
			CleanSubModules();
			CleanDatas();
			CleanObjects();
			CleanSignals();
			TallenorRoot.RemoveBinder(m_Binder);
		}

		protected virtual void InitSignals()
		{
		}

		protected virtual void InitObjects()
		{
		}

		protected virtual void InitDatas()
		{
		}

		protected virtual void InitSubModules()
		{
		}

		protected virtual void CleanSubModules()
		{
		}

		protected virtual void CleanDatas()
		{
		}

		protected virtual void CleanObjects()
		{
		}

		protected virtual void CleanSignals()
		{
		}

		protected internal void Bind<T>()
		{
			m_Binder.Bind(typeof(T), typeof(T));
		}

		protected internal void BindValue<T>(T value)
		{
			m_Binder.BindValue(typeof(T), value);
		}

		/// <summary>
		/// Returns the binding so the caller can configure it further, e.g. as a singleton.
		/// </summary>
		protected internal InjectionBinding BindType<TKey, TValue>() where TValue : TKey
		{
			return m_Binder.Bind(typeof(TKey), typeof(TValue));
		}

		protected internal void BindCommand<TSignal, TCommand>() where TSignal : BaseSignal where TCommand : Command
		{
			// Resolves the signal through TallenorRoot, so it must already be bound; the command
			// binding is kept by TallenorRoot, not in this module's binder.
			TallenorRoot.BindCommand(TallenorRoot.GetInstance<TSignal>(), typeof(TCommand));
		}

		protected internal void Unbind<T>()
		{
			TallenorRoot.Unbind(m_Binder, typeof(T));
		}
	}
}
