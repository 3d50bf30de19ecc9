/*
 * Deploys a project to the cloud. DeployToCloud returns a bool, and the sandbox deployment events
 * mark a start and a finish, with a Result on the finish.
 */
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using System;

namespace Zenranix.Modeler.Deployment.Cloud
{
	public interface ICloudDeployer
	{
		event Action SandboxDeploymentStarted;
		event Action<Result> SandboxDeploymentFinished;
		bool DeployToCloud(IProject project);
	}
}
