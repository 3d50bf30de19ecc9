using System.Xml.Serialization;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>The GitHub repository an app is published from, and its release.</summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class GitHubInfo
    {
        /// <summary>"owner/name".</summary>
        public string RepositoryFullName { get; set; }
        public string RepositoryUrl { get; set; }
        public string ReleaseTagName { get; set; }
        /// <summary>Empty when the app is not published from a release.</summary>
        public string ReleaseUrl { get; set; }

        public bool HasReleaseUrl
        {
            get { return !string.IsNullOrEmpty(ReleaseUrl); }
        }
    }
}
