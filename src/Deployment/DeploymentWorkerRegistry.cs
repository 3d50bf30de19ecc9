/*
 * Exported to MEF as a plugin; on composition, ImportMany fills DeploymentWorkers with every
 * exported IDeploymentWorker part.
 */
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment
{
    [System.ComponentModel.Composition.Export(typeof(IPlugin))]
    public class DeploymentWorkerRegistry : PluginBase<DeploymentWorkerRegistry>
    {
        [UsedImplicitly]
        [System.ComponentModel.Composition.ImportMany]
        public System.Collections.Generic.IEnumerable<IDeploymentWorker> DeploymentWorkers { get; private set; }
    }
}
