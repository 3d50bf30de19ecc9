/*
 * Does one deployment phase for a project, given its deployment settings and an IProgressInfo.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
    public interface IDeploymentWorker
    {
        void DoWork(DeploymentPhase phase, IProject project, DeploymentSettings settings, IProgressInfo info);
    }
}
