namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// One App Store app to download and import: what it is, where its package was downloaded to
    /// (FilePath), and how the importer should treat it.
    /// </summary>
    public class HandlerInfo
    {
        public string Name { get; set; }
        public string AppId { get; set; }
        public string VersionId { get; set; }
        /// <summary>The id the package is downloaded by (a version id, or the app id for the app's current version).</summary>
        public string DownloadId { get; set; }
        public string Version { get; set; }
        public AppType Type { get; set; }
        /// <summary>The Modeler version the app was made with.</summary>
        public string FrameworkVersion { get; set; }
        /// <summary>The downloaded package; set by the download.</summary>
        public string FilePath { get; set; }
        /// <summary>For project apps: the .mpr file to create.</summary>
        public string AppFileName { get; set; }
        public bool SkipConfirm { get; set; }
        /// <summary>For modules: add as a new module without asking.</summary>
        public bool NewModule { get; set; }
        /// <summary>For modules: the module of the project that the download replaces.</summary>
        public string ModuleToReplaceName { get; set; }
        /// <summary>For project apps: put the new project on the Team Server.</summary>
        public bool EnableTeamServer { get; set; }
        /// <summary>For project apps: create a new Team Server project for it.</summary>
        public bool NewTeamServer { get; set; }
    }
}
