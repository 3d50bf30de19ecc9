namespace Zenranix.Modeler.CloudConnector
{
    public interface IBuildJob
    {
        BuildJobStatus Status { get; }
        /// <summary>Set when Status is Failed.</summary>
        string ReasonForFailure { get; }
    }
}
