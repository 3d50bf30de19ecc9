/*
 * Creates IProcess objects, with or without exception handling, and deployment process builders
 * for a project and a Java installation. allowCancel defaults to true and updateRunningProject
 * defaults to false.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
    public interface IProcessFactory
    {
		IProcess Create(string title, bool allowCancel = true);
		IProcess CreateWithExceptionHandling(string title, bool allowCancel = true);
		IDeploymentProcessBuilder CreateProcessBuilder(IProject project, string javaHomeDir, string javaExePath, bool updateRunningProject = false);
    }
}
