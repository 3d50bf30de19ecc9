/*
 * Runs a process by handing it to ProgressUtil.Run and returning that call's result.
 */
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment.Cloud
{
    internal class ProcessRunner : IProcessRunner
    {
        public bool RunProcess(IProcess process)
        {
            return ProgressUtil.Run(process);
        }
    }
}
