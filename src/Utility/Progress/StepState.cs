namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// State of a step as the progress dialog shows it: not reached yet, running, or done.
    /// </summary>
    public enum StepState
    {
        Disabled,
        Active,
        Completed
    }
}
