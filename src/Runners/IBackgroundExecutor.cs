/*
 * Runs work producing a T, then passes the result to onSuccess or the exception to onError;
 * onFinally is optional.
 */
using System;

namespace Zenranix.Modeler.Runners
{
    internal interface IBackgroundExecutor
    {
        void Execute<T>(Func<T> work, Action<T> onSuccess, Action<Exception> onError, Action onFinally = null);
    }
}
