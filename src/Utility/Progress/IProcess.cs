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
        /// Adds a step; reportsProgress says whether the step reports its progress (otherwise the
        /// dialog shows a running bar).
        /// </summary>
        void AddStep(string title, bool reportsProgress, Action<IProgressInfo> action);
    }
}
