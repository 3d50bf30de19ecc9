namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>
    /// One App Store app (or one version of it) to download and import: what it is, which package
    /// to download, and where the download was put (FilePath).
    /// </summary>
    public class HandlerInfo
    {
        public string Name { get; set; }
        public string AppId { get; set; }
        public string VersionId { get; set; }
        /// <summary>The id the package is downloaded by (a version id, or the app id for the app's current version).</summary>
        public string DownloadId { get; set; }
        public WindowsShell.AppType Type { get; set; }
        /// <summary>The Modeler version the app was made with.</summary>
        public string FrameworkVersion { get; set; }
        /// <summary>The downloaded package; set by the download.</summary>
        public string FilePath { get; set; }
        /// <summary>The file name the app was published with.</summary>
        public string AppFileName { get; set; }
    }
}
