/*
 * Builds a CloudDeployer from the caller's GUI, run plugin and cloud service, and pairs them with
 * new default version control, settings, process and process runner implementations.
 */
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Deployment.Cloud
{
  internal static class CloudDeployerFactory
  {
    public static ICloudDeployer CreateCloudDeployer(
      IModelerGui modelerGui, IRunProjectPlugin runProjectPlugin, ICloudService cloudService)
    {
      return new CloudDeployer(modelerGui, runProjectPlugin, cloudService,
        new VersionControlAdapter(), new DeployToCloudSettingsProvider(), new ProcessFactory(), new ProcessRunnerFactory());
    }
  }
}
