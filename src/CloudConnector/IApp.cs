namespace Zenranix.Modeler.CloudConnector
{
    /// <summary>The cloud app (node) that a Team Server project deploys to.</summary>
    public interface IApp
    {
        string Name { get; }
        string Url { get; }
        AppType AppType { get; }
        /// <summary>Null when the app has no licensee.</summary>
        string LicenseeName { get; }
    }
}
