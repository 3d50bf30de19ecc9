namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>A cloud app of the signed-in user, as the cloud portal lists it.</summary>
    public interface IAppInfo
    {
        string ID { get; }
        string AppName { get; }
        string LicenseeName { get; }
    }
}
