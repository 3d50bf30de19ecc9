using System;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// One step of a process.
    /// </summary>
    public class ProcessStep
    {
        public ProcessStep(string title, bool reportsProgress, Action<IProgressInfo> action)
        {
            Title = title;
            ReportsProgress = reportsProgress;
            Action = action;
            State = StepState.Disabled;
        }

        public string Title { get; private set; }

        public bool ReportsProgress { get; private set; }

        public Action<IProgressInfo> Action { get; private set; }

        public StepState State { get; set; }
    }
}
