// Stands in for the RSG promises library's promise: settled once by Resolve or Reject; handlers added
// before run when it settles, handlers added after run at once.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise<T> : IPromise<T>
    {
        private readonly List<Action<T>> m_OnResolved = new List<Action<T>>();
        private readonly List<Action<Exception>> m_OnRejected = new List<Action<Exception>>();
        private bool m_Settled;
        private T m_Value;
        private Exception m_Error;

        public void Resolve(T value)
        {
            if (m_Settled)
            {
                throw new InvalidOperationException("The promise is already settled.");
            }
            m_Settled = true;
            m_Value = value;
            foreach (Action<T> handler in m_OnResolved)
            {
                handler(value);
            }
            Clear();
        }

        public void Reject(Exception error)
        {
            if (m_Settled)
            {
                throw new InvalidOperationException("The promise is already settled.");
            }
            m_Settled = true;
            m_Error = error;
            foreach (Action<Exception> handler in m_OnRejected)
            {
                handler(error);
            }
            Clear();
        }

        /// <summary>The returned promise settles after onResolved has run, or is rejected by what it throws.</summary>
        public IPromise<T> Then(Action<T> onResolved)
        {
            Promise<T> next = new Promise<T>();
            Listen(value =>
            {
                try
                {
                    onResolved(value);
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }
                next.Resolve(value);
            }, next.Reject);
            return next;
        }

        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            Promise<T> next = new Promise<T>();
            Listen(next.Resolve, error =>
            {
                onRejected(error);
                next.Resolve(default(T));
            });
            return next;
        }

        /// <summary>Ends a chain: an error that nothing caught is thrown.</summary>
        public void Done(Action<T> onResolved)
        {
            Listen(onResolved, error => { throw error; });
        }

        private void Listen(Action<T> onResolved, Action<Exception> onRejected)
        {
            if (!m_Settled)
            {
                m_OnResolved.Add(onResolved);
                m_OnRejected.Add(onRejected);
            }
            else if (m_Error == null)
            {
                onResolved(m_Value);
            }
            else
            {
                onRejected(m_Error);
            }
        }

        private void Clear()
        {
            m_OnResolved.Clear();
            m_OnRejected.Clear();
        }
    }
}
