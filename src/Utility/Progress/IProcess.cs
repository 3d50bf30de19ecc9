using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// A titled list of steps that ProgressUtil.Run executes one after another with a progress dialog.
    /// </summary>
    public interface IProcess
    {
        string Title { get; }

        bool AllowCancel { get; }

        IList<ProcessStep> Steps { get; }

        /// <summary>
        /// Adds a step. A background step runs on a worker thread while the dialog stays responsive; the
        /// others run on the dialog's thread (steps that show dialogs of their own or touch controls).
        /// </summary>
        void AddStep(string title, bool isBackground, Action<IProgressInfo> action);
    }
}
