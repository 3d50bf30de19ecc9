/*
 * Holds a process's title, whether the user may cancel it, and its steps in the order they were
 * added; AddStep wraps each action in a ProcessStep, which starts out Disabled.
 */
using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// The plain process: a title, whether the user may cancel it, and its steps in order.
    /// </summary>
    public class Process : IProcess
    {
        private readonly List<ProcessStep> steps = new List<ProcessStep>();

        /// <summary>
        /// The untitled process allows cancelling.
        /// </summary>
        public Process()
            : this("", true)
        {
        }

        public Process(string title)
            : this(title, true)
        {
        }

        public Process(string title, bool allowCancel)
        {
            Title = title;
            AllowCancel = allowCancel;
        }

        public string Title { get; private set; }

        public bool AllowCancel { get; private set; }

        public IList<ProcessStep> Steps
        {
            // The live list is returned, so steps added through it join the process too.
            get { return steps; }
        }

        public void AddStep(string title, bool isBackground, Action<IProgressInfo> action)
        {
            steps.Add(new ProcessStep(title, isBackground, action));
        }
    }
}
