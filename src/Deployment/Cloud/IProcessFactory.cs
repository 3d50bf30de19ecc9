/*
 * Creates an IProcess from a title; cancelling is allowed by default.
 */
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment.Cloud
{
    internal interface IProcessFactory
    {
        IProcess CreateProcess(string title, bool allowCancel = true);
    }
}
