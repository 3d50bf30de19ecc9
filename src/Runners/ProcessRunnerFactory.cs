/*
 * Creates one runner per process. Each runner holds its process and, when Run is called, hands it
 * to ProgressUtil.Run and returns that call's bool unchanged.
 */
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Runners
{
    /// <summary>
    /// Runs deployment processes with the progress dialog (ProgressUtil.Run).
    /// </summary>
    public class ProcessRunnerFactory : IProcessRunnerFactory
    {
        public IProcessRunner Create(IProcess process)
        {
            return new ProgressProcessRunner(process);
        }

        private class ProgressProcessRunner : IProcessRunner
        {
            private readonly IProcess process;

            public ProgressProcessRunner(IProcess process)
            {
                this.process = process;
            }

            /// <summary>
            /// Nothing runs before this call; Create only stores the process.
            /// </summary>
            public bool Run()
            {
                return ProgressUtil.Run(process);
            }
        }
    }
}
