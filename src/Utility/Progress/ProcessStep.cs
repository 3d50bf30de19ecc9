using System;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// One step of a process.
    /// </summary>
    public class ProcessStep
    {
        public ProcessStep(string title, bool isBackground, Action<IProgressInfo> action)
        {
            Title = title;
            IsBackground = isBackground;
            Action = action;
            State = StepState.Disabled;
        }

        public string Title { get; private set; }

        /// <summary>
        /// Whether the step runs on the worker thread rather than on the dialog's thread.
        /// </summary>
        public bool IsBackground { get; private set; }

        public Action<IProgressInfo> Action { get; private set; }

        public StepState State { get; set; }
    }
}
