// Stands in for the RSG promises library's promise: settled once by Resolve or Reject; handlers added
// before run when it settles, handlers added after run at once.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise<T>
    {
        private readonly List<Action<T>> m_OnResolved = new List<Action<T>>();
        private readonly List<Action<Exception>> m_OnRejected = new List<Action<Exception>>();
        private bool m_Settled;
        private T m_Value;
        private Exception m_Error;

        public void Resolve(T value)
        {
            Settle(() =>
            {
                m_Value = value;
                m_OnResolved.ForEach(handler => handler(value));
            });
        }

        public void Reject(Exception error)
        {
            Settle(() =>
            {
                m_Error = error;
                m_OnRejected.ForEach(handler => handler(error));
            });
        }

        /// <summary>The returned promise settles after onResolved has run, or is rejected by what it throws.</summary>
        public Promise<T> Then(Action<T> onResolved)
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

        public Promise<T> Catch(Action<Exception> onRejected)
        {
            Promise<T> next = new Promise<T>();
            // If onRejected throws, the exception leaves whoever settled this promise (or Catch
            // itself, if already rejected) and next never settles; in RSG a throwing handler
            // rejects the returned promise.
            Listen(next.Resolve, error =>
            {
                onRejected(error);
                next.Resolve(default(T));
            });
            return next;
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

        private void Settle(Action runHandlers)
        {
            if (m_Settled)
            {
                // A second Resolve or Reject throws InvalidOperationException in this stub,
                // whereas the RSG library throws its own PromiseStateException.
                throw new InvalidOperationException("The promise is already settled.");
            }
            m_Settled = true;
            runHandlers();
            m_OnResolved.Clear();
            m_OnRejected.Clear();
        }
    }
}
