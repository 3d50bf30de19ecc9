/*
 * Creates progress processes and deployment process builders; CreateProcess is a static shortcut
 * for the exception-handling variant.
 */
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Deployment
{
	public class ProcessFactory : IProcessFactory
	{
		public IProcess Create(string title, bool allowCancel = true)
		{
			return new Process(title, allowCancel);
		}

		public IProcess CreateWithExceptionHandling(string title, bool allowCancel = true)
		{
			IProcess retVal = new Process(title, allowCancel);
			// Unless experimental features are on, the process is wrapped in
			// FileIOExceptionHandlingProcess; with them on, it is returned unwrapped.
			if (!ModelerGui.Instance.IncludeExperimentalFeatures)
			{
				retVal = new FileIOExceptionHandlingProcess(retVal);
			}
			return retVal;
		}

		public IDeploymentProcessBuilder CreateProcessBuilder(IProject project, string javaHomeDir, string javaExePath, bool updateRunningProject = false)
		{
			return new DeploymentProcessBuilder(project, javaHomeDir, javaExePath, updateRunningProject);
		}

		internal static IProcess CreateProcess(string title, bool allowCancel = true)
		{
			return new ProcessFactory().CreateWithExceptionHandling(title, allowCancel);
		}
	}
}
