using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// Base for processes that change how steps are added to an inner process (for instance to wrap
    /// every step's action); everything else goes to the inner process.
    /// </summary>
    public abstract class ProcessWrapper : IProcess
    {
        protected ProcessWrapper(IProcess process)
        {
            Process = process;
        }

        protected IProcess Process { get; private set; }

        public string Title
        {
            get { return Process.Title; }
        }

        public bool AllowCancel
        {
            get { return Process.AllowCancel; }
        }

        public IList<ProcessStep> Steps
        {
            get { return Process.Steps; }
        }

        public virtual void AddStep(string title, bool isBackground, Action<IProgressInfo> action)
        {
            Process.AddStep(title, isBackground, action);
        }
    }
}
