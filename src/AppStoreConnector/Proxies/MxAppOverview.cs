namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>An app as an App Store listing shows it.</summary>
    public class MxAppOverview
    {
        public string AppId { get; set; }
        public string Name { get; set; }
        public AppType Type { get; set; }
    }
}
