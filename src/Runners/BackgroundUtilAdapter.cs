/*
 * Implements IBackgroundExecutor by forwarding the work, the success, error and finally callbacks
 * to the static BackgroundUtil.Do.
 */
using System;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runners
{
	class BackgroundUtilAdapter : IBackgroundExecutor
	{
		public void Execute<T>(Func<T> work, Action<T> onSuccess, Action<Exception> onError, Action onFinally = null)
		{
			BackgroundUtil.Do(work, onSuccess, onError, onFinally);
		}
	}
}
