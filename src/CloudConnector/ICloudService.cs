namespace Zenranix.Modeler.CloudConnector
{
    /// <summary>
    /// The cloud build service: the cloud app of a Team Server project and the building of
    /// deployment packages from a Team Server revision. Failures are thrown as
    /// CloudServiceException.
    /// </summary>
    public interface ICloudService
    {
        IApp GetApp(string projectId);

        bool CanBuildZenranixVersion(string version);

        /// <summary>Starts a build; returns the id of the build job.</summary>
        string BuildDeploymentPackage(string projectId, string branchRelativeUrl, long revision, int major, int minor, int build, string description);

        IBuildJob GetBuildJobStatus(string jobId);
    }
}
