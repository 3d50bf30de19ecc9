using System;
using System.ComponentModel;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Runs work on a background thread; the callbacks run on the thread that started it (the UI thread
    /// of the calling form or window), so they may touch controls.
    /// </summary>
    public static class BackgroundUtil
    {
        /// <summary>
        /// Runs the work in the background, then onSuccess with its value or onError with the exception
        /// it threw, and onFinally (if given) after either.
        /// </summary>
        public static void Do<T>(Func<T> work, Action<T> onSuccess, Action<Exception> onError, Action onFinally = null)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => e.Result = work();
            worker.RunWorkerCompleted += (sender, e) =>
            {
                try
                {
                    if (e.Error != null)
                        onError(e.Error);
                    else
                        onSuccess((T)e.Result);
                }
                finally
                {
                    worker.Dispose();
                    if (onFinally != null)
                        onFinally();
                }
            };
            worker.RunWorkerAsync();
        }
    }
}
