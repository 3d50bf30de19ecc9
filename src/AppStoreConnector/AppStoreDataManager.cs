using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>
    /// Reads the App Store for the App Store views through the App Store web service, as the user
    /// of the given authentication, and downloads app packages. Failures of the service reach the
    /// caller as exceptions.
    /// </summary>
    public class AppStoreDataManager
    {
        private readonly authentication authentication;
        private readonly string endpointConfigurationName;
        private readonly int pageSize;

        public AppStoreDataManager(authentication authentication, string endpointConfigurationName, int pageSize)
        {
            this.authentication = authentication;
            this.endpointConfigurationName = endpointConfigurationName;
            this.pageSize = pageSize;
        }

        /// <summary>The app (or the app of a version id) with its latest version; null when the store does not have it.</summary>
        public MxApp GetApp(string appId)
        {
            return UseService(s => s.GetAppDetails(authentication, appId));
        }

        /// <summary>Every published version of the app, newest first.</summary>
        public List<MxVersion> GetAllVersions(string appId)
        {
            var versions = UseService(s => s.GetVersions(authentication, appId)) ?? new VersionData[0];
            return versions.Select(v => new MxVersion
            {
                AppId = v.AppId,
                VersionId = v.VersionId,
                Name = v.Name,
                Type = v.Type.ToString().Parse<AppType>(),
                Version = v.Version,
                FrameworkVersion = v.FrameworkVersion,
                PublishDate = v.PublishDate
            }).OrderByDescending(v => v.PublishDate).ToList();
        }

        /// <summary>The apps of the given privacy, newest first.</summary>
        public IAppStoreDataSource<MxAppOverview> GetNewAppsDataSource(PrivacyType privacyType)
        {
            return new AppsDataSource(this, privacyType, "", 0, "", PublisherType.User, 0);
        }

        /// <summary>The apps whose name or description contains the text.</summary>
        public IAppStoreDataSource<MxAppOverview> GetSearchDataSource(string searchText)
        {
            return new AppsDataSource(this, PrivacyType.PublicAndPrivateApps, searchText, 0, "", PublisherType.User, 0);
        }

        public IAppStoreDataSource<MxAppOverview> GetSubcategoryDataSource(MxSubcategory subcategory, PrivacyType privacyType)
        {
            return new AppsDataSource(this, privacyType, "", subcategory.Number, "", PublisherType.User, 0);
        }

        public IAppStoreDataSource<MxAppOverview> GetTagDataSource(MxTag tag)
        {
            return new AppsDataSource(this, PrivacyType.PublicAndPrivateApps, "", 0, tag.Name, PublisherType.User, 0);
        }

        public IAppStoreDataSource<MxAppOverview> GetPublisherDataSource(PublisherType publisherType, long publisherNumber)
        {
            return new AppsDataSource(this, PrivacyType.PublicAndPrivateApps, "", 0, "", publisherType, publisherNumber);
        }

        /// <summary>The user's review of the app; null when the user has not reviewed it.</summary>
        public MxReview GetReview(string appId, string userName)
        {
            return UseService(s => s.GetReview(authentication, appId, userName));
        }

        public void SubmitReview(string appId, int rating, string text, string userName, string password)
        {
            UseService(s =>
            {
                s.SubmitReview(authentication, appId, rating, text, userName, password);
                return true;
            });
        }

        /// <summary>Sends the user's request for information about a trial app to its publisher.</summary>
        public void RequestInformation(string appId, string subject, string message, string userName, string password)
        {
            UseService(s =>
            {
                s.RequestInformation(authentication, appId, subject, message, userName, password);
                return true;
            });
        }

        /// <summary>The version id of the Zenranix SSO module made for the given Modeler version.</summary>
        public string GetZenranixSSOModuleVersionID(string modelerVersion)
        {
            return UseService(s => s.GetZenranixSSOModuleVersionID(authentication, modelerVersion));
        }

        /// <summary>
        /// Downloads the package of an app or app version into a new temporary folder, under the
        /// given name; fails when the app must be paid for first.
        /// </summary>
        public Result<string> DownloadToFile(string downloadId, string name)
        {
            return new WindowsShell.AppStoreDataManager(authentication, endpointConfigurationName, pageSize).DownloadToFile(downloadId, name);
        }

        private T UseService<T>(Func<AppStoreServicePortTypeClient, T> call)
        {
            var client = new AppStoreServicePortTypeClient(endpointConfigurationName);
            try
            {
                var result = call(client);
                client.Close();
                return result;
            }
            catch
            {
                client.Abort();
                throw;
            }
        }

        /// <summary>A listing of the store's apps narrowed by the FindApps criteria, in pages of the manager's page size.</summary>
        private class AppsDataSource : IAppStoreDataSource<MxAppOverview>
        {
            private readonly AppStoreDataManager manager;
            private readonly PrivacyType privacyType;
            private readonly string searchText;
            private readonly long subcategoryNumber;
            private readonly string tag;
            private readonly PublisherType publisherType;
            private readonly long publisherNumber;

            public AppsDataSource(AppStoreDataManager manager, PrivacyType privacyType, string searchText, long subcategoryNumber, string tag, PublisherType publisherType, long publisherNumber)
            {
                this.manager = manager;
                this.privacyType = privacyType;
                this.searchText = searchText;
                this.subcategoryNumber = subcategoryNumber;
                this.tag = tag;
                this.publisherType = publisherType;
                this.publisherNumber = publisherNumber;
            }

            public int GetNumberOfPages()
            {
                var total = GetPage(0).TotalCount;
                return (total + manager.pageSize - 1) / manager.pageSize;
            }

            public IEnumerable<MxAppOverview> GetObjects(int page)
            {
                var apps = GetPage(page).Apps ?? new AppOverviewData[0];
                return apps.Select(a => new MxAppOverview { AppId = a.AppId, Name = a.Name, Type = a.Type.ToString().Parse<AppType>() }).ToList();
            }

            private AppPage GetPage(int page)
            {
                return manager.UseService(s => s.FindApps(manager.authentication, privacyType, searchText, subcategoryNumber, tag, publisherType, publisherNumber, page, manager.pageSize))
                    ?? new AppPage { TotalCount = 0, Apps = new AppOverviewData[0] };
            }
        }
    }
}
