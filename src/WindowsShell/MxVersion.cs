using System;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>One published version of an App Store app.</summary>
    public class MxVersion
    {
        public string AppId { get; set; }
        public string VersionId { get; set; }
        /// <summary>The app's name in this version.</summary>
        public string Name { get; set; }
        public AppType Type { get; set; }
        public string Version { get; set; }
        /// <summary>The Modeler version the version was made with.</summary>
        public string FrameworkVersion { get; set; }
        public DateTime PublishDate { get; set; }
    }
}
