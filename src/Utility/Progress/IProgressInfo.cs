namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// What a running step sees of its progress dialog: it reports messages and progress, reads whether
    /// the user asked to cancel, and sets Cancelled to stop the process after this step.
    /// </summary>
    public interface IProgressInfo
    {
        void ReportMessage(string message);

        void ReportProgress(int done, int total);

        /// <summary>
        /// Set by a step to stop the process; the run then reports failure.
        /// </summary>
        bool Cancelled { get; set; }

        /// <summary>
        /// True once the user pressed Cancel on the progress dialog.
        /// </summary>
        bool CancellationPending { get; }
    }
}
