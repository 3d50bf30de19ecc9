namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>The details of an App Store app, with its latest version.</summary>
    public class MxApp : MxAppOverview
    {
        public string FrameworkVersion { get; set; }
        public string VersionNumber { get; set; }
    }
}
