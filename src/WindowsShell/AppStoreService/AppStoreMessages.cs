/*
 * Message types the App Store service sends and receives, serialized as XML in the service
 * namespace. AppStoreDataManager copies VersionData into MxVersion and AppOverviewData into
 * MxAppOverview, pages listings with AppPage and checks DownloadLocation before downloading a
 * package.
 */
namespace Zenranix.Modeler.WindowsShell.AppStoreService
{
    using System;
    using System.Xml.Serialization;

    /// <summary>The platform user's credentials.</summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class authentication
    {
        /// <summary>
        /// These credentials also sign the WebClient's package download, not only the service
        /// calls.
        /// </summary>
        public string username { get; set; }
        public string password { get; set; }
    }

    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class VersionData
    {
        public string AppId { get; set; }
        public AppType Type { get; set; }
        public string VersionId { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string FrameworkVersion { get; set; }
        public DateTime PublishDate { get; set; }
    }

    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class AppPage
    {
        /// <summary>
        /// Gives the page count: 45 apps at page size 20 give (45 + 19) / 20 = 3 pages.
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// May be null; GetObjects then lists no apps.
        /// </summary>
        public AppOverviewData[] Apps { get; set; }
    }

    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class AppOverviewData
    {
        public string AppId { get; set; }
        public string Name { get; set; }
        public AppType Type { get; set; }
    }

    /// <summary>Where a package is downloaded from; Url is empty when the app is paid and not paid for.</summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class DownloadLocation
    {
        /// <summary>
        /// When false, DownloadToFile fails before Url is fetched.
        /// </summary>
        public bool IsPaidFor { get; set; }
        public string Url { get; set; }
    }
}
