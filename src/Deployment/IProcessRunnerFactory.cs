using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
    /// <summary>
    /// Makes the runner that executes a deployment process (with its progress dialog), so deployers
    /// do not call ProgressUtil themselves.
    /// </summary>
    public interface IProcessRunnerFactory
    {
        IProcessRunner Create(IProcess process);
    }

    /// <summary>
    /// Runs one process; false when it did not complete (cancelled). A failing step surfaces as a
    /// ProgressException.
    /// </summary>
    public interface IProcessRunner
    {
        bool Run();
    }
}
