// Stands in for StrangeIoC's typed signal base: a list of listeners called in order on Dispatch.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	public abstract class DelegateSignal<TDelegate> : BaseSignal where TDelegate : class
	{
		private readonly List<TDelegate> m_Listeners = new List<TDelegate>();
		private readonly TDelegate m_Empty;

		/// <param name="empty">A listener that does nothing: listener starts from it, so it is never null.</param>
		protected DelegateSignal(TDelegate empty)
		{
			m_Empty = empty;
		}

		/// <summary>The listeners combined into one delegate, after one that does nothing.</summary>
		public TDelegate listener
		{
			get
			{
				Delegate combined = m_Empty as Delegate;
				foreach (TDelegate item in m_Listeners)
				{
					combined = Delegate.Combine(combined, item as Delegate);
				}
				return combined as TDelegate;
			}
		}

		public void AddListener(TDelegate callback)
		{
			if (callback != null && !m_Listeners.Contains(callback))
			{
				m_Listeners.Add(callback);
			}
		}

		public void RemoveListener(TDelegate callback)
		{
			m_Listeners.Remove(callback);
		}

		public void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}

		/// <summary>
		/// Calls every listener registered when the dispatch starts, skipping one removed by an earlier listener.
		/// </summary>
		protected void Invoke(Action<TDelegate> call, object[] values)
		{
			foreach (TDelegate item in m_Listeners.ToArray())
			{
				if (m_Listeners.Contains(item))
				{
					call(item);
				}
			}
			InvokeBaseListeners(values);
		}
	}
}
