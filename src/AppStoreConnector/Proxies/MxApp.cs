using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>
    /// The details of an App Store app with its latest version, as the App Store service answers
    /// them (GetAppDetails).
    /// </summary>
    [XmlType(Namespace = AppStoreServiceNamespace.Value)]
    public class MxApp
    {
        public MxApp()
        {
            Subcategories = new List<MxSubcategory>();
            Tags = new List<MxTag>();
            Comments = new List<MxReview>();
            ScreenshotUrls = new List<string>();
        }

        public string AppId { get; set; }
        public string Name { get; set; }
        public WindowsShell.AppType Type { get; set; }
        public string Description { get; set; }
        public string PublisherName { get; set; }
        public PublisherType PublisherType { get; set; }
        public long PublisherNumber { get; set; }
        public DateTime PublishDate { get; set; }
        public string VersionNumber { get; set; }
        /// <summary>The Modeler version the app was made with.</summary>
        public string FrameworkVersion { get; set; }
        public PricingType Pricing { get; set; }
        /// <summary>Null when the app has no support category.</summary>
        public MxContentSupportType ContentSupportType { get; set; }
        public bool IsPrivate { get; set; }
        public string LogoUrl { get; set; }
        public string Website { get; set; }
        public string DocumentationUrl { get; set; }
        public string ReleaseNotes { get; set; }
        /// <summary>The rounded average of the reviews' ratings, 0 when there are none.</summary>
        public int Rating { get; set; }
        public string SourceFileName { get; set; }
        public List<MxSubcategory> Subcategories { get; set; }
        public List<MxTag> Tags { get; set; }
        public List<MxReview> Comments { get; set; }
        public List<string> ScreenshotUrls { get; set; }
        /// <summary>Null when the app is not published from GitHub.</summary>
        public GitHubInfo GitHubInfo { get; set; }
    }
}
