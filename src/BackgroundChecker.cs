/*
 * Runs a project check on one background thread at below-normal priority and reports the outcome
 * through CheckCompleted. The outcome is either a success carrying the problems found or a failure
 * carrying the exception. Start aborts and joins any running check before it launches a new one,
 * and the thread clears its own field when it ends.
 */
using System;
using System.Linq;
using System.Threading;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler
{
	internal class BackgroundChecker
	{
		Thread checkThread;

		public event Action<Result<Problems>> CheckCompleted;

		public BackgroundChecker()
		{
			checkThread = null;
		}

		void RaiseCheckCompleted(Result<Problems> result)
		{
			if (CheckCompleted != null)
				CheckCompleted(result);
		}

		public void Start()
		{
			StopChecking();
			StartChecking();
		}

		public void Stop()
		{
			StopChecking();
		}

		public void WaitUntilDone()
		{
			// Copied to a local because Check's finally block can set the field to null between
			// the null test and Join.
			Thread checkThread2 = checkThread;
			if (checkThread2 != null)
				checkThread2.Join();
		}

		void StartChecking()
		{
			var project = ModelerGui.Instance.Project;
			// Requires an open project before a thread is spawned; the thread itself reads the
			// project again in DoCheck.
			Validate.Precondition(project != null, "no project");

			lock (this)
			{
				checkThread = new Thread(Check);
				checkThread.Name = "CheckThread";
				checkThread.Priority = ThreadPriority.BelowNormal;
				checkThread.Start();
			}
		}

		void StopChecking()
		{
			Thread checkThread2 = checkThread;
			if (checkThread2 != null)
			{
				checkThread2.Abort();
				checkThread2.Join();
			}
		}

		void Check()
		{
			try
			{
				// CheckCompleted is raised on the check thread, not on the caller's thread.
				Problems problems = DoCheck();
				RaiseCheckCompleted(Result.Success(problems));
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception exception)
			{
				RaiseCheckCompleted(Result.Failure<Problems>(exception.ToString()).WithException(exception));
			}
			finally
			{
				lock (this)
					checkThread = null;
			}
		}

		static Problems DoCheck()
		{
			Problems problems = null;
			int tries = 0;
			while (problems == null)
			{
				try
				{
					problems = ProjectUtil.Check(ModelerGui.Instance.Project);
				}
				catch
				{
					// The counter is compared before it is incremented, so the third failure
					// rethrows: at most three attempts, with 200 ms pauses between them.
					if (tries++ == 2)
						throw;

					Thread.Sleep(200); // just to not hog CPU constantly, if project gets in inconsistent state.
				}
			}
			return problems;
		}
	}
}
