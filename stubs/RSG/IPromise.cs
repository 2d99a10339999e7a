// Stands in for the RSG promises library's promise interface (the part the scripts use).
using System;

namespace RSG
{
    public interface IPromise<T>
    {
        IPromise<T> Then(Action<T> onResolved);

        IPromise<T> Catch(Action<Exception> onRejected);

        void Done(Action<T> onResolved);
    }
}
