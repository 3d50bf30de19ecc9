/*
 * Runs a given IProcess and returns a boolean result from the run.
 */
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment.Cloud
{
    internal interface IProcessRunner
    {
        bool RunProcess(IProcess process);
    }
}
