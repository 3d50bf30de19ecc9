/*
 * Builds each IProcess as a new Process, passing the title and cancel flag straight through.
 */
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment.Cloud
{
    internal class ProcessFactory : IProcessFactory
    {
        public IProcess CreateProcess(string title, bool allowCancel = true)
        {
            return new Process(title, allowCancel);
        }
    }
}
