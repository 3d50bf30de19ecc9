using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using NLog;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// Reads the App Store through its web service as the given user, for the Modeler's callers
    /// and the App Store views, and downloads app packages.
    /// </summary>
    public class AppStoreDataManager
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly authentication authentication;
        private readonly string endpointConfigurationName;
        private readonly int pageSize;

        public AppStoreDataManager(authentication authentication, string endpointConfigurationName, int pageSize)
        {
            this.authentication = authentication;
            this.endpointConfigurationName = endpointConfigurationName;
            this.pageSize = pageSize;
        }

        /// <summary>
        /// The app (or the app of a version id) with its latest version; null when the store does
        /// not have it or could not be reached (which is reported).
        /// </summary>
        public MxApp GetApp(string appId)
        {
            return Call(s => s.GetAppDetails(authentication, appId), "retrieving the app");
        }

        /// <summary>
        /// Every published version of the app, newest first; empty when there are none or the store
        /// could not be reached.
        /// </summary>
        public List<MxVersion> GetAllVersions(string appId)
        {
            var versions = Call(s => s.GetVersions(authentication, appId), "retrieving the versions of an app") ?? new VersionData[0];
            return versions.Select(v => new MxVersion
            {
                AppId = v.AppId,
                VersionId = v.VersionId,
                Name = v.Name,
                Type = v.Type,
                Version = v.Version,
                FrameworkVersion = v.FrameworkVersion,
                PublishDate = v.PublishDate
            }).OrderByDescending(v => v.PublishDate).ToList();
        }

        /// <summary>The apps of the given privacy, newest first, in pages of this manager's page size.</summary>
        public IAppStoreDataSource<MxAppOverview> GetNewAppsDataSource(PrivacyType privacyType)
        {
            return GetNewAppsDataSource(privacyType.ToAppStorePrivacyType());
        }

        /// <summary>The apps of the App Store views' privacy selection, newest first.</summary>
        public IAppStoreDataSource<MxAppOverview> GetNewAppsDataSource(AppStoreConnector.PrivacyType privacyType)
        {
            return new AppsDataSource(this, privacyType, "", 0, "", PublisherType.User, 0);
        }

        /// <summary>The apps whose name or description contains the text.</summary>
        public IAppStoreDataSource<MxAppOverview> GetSearchDataSource(string searchText)
        {
            return new AppsDataSource(this, AppStoreConnector.PrivacyType.PublicAndPrivateApps, searchText, 0, "", PublisherType.User, 0);
        }

        public IAppStoreDataSource<MxAppOverview> GetSubcategoryDataSource(AppStoreConnector.Proxies.MxSubcategory subcategory, AppStoreConnector.PrivacyType privacyType)
        {
            return new AppsDataSource(this, privacyType, "", subcategory.Number, "", PublisherType.User, 0);
        }

        public IAppStoreDataSource<MxAppOverview> GetTagDataSource(MxTag tag)
        {
            return new AppsDataSource(this, AppStoreConnector.PrivacyType.PublicAndPrivateApps, "", 0, tag.Name, PublisherType.User, 0);
        }

        public IAppStoreDataSource<MxAppOverview> GetPublisherDataSource(PublisherType publisherType, long publisherNumber)
        {
            return new AppsDataSource(this, AppStoreConnector.PrivacyType.PublicAndPrivateApps, "", 0, "", publisherType, publisherNumber);
        }

        /// <summary>The user's review of the app; null when the user has not reviewed it. Failures reach the caller.</summary>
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
        /// Downloads the package of an app version into a new temporary folder, under the given
        /// name; fails when the app must be paid for first.
        /// </summary>
        public Result<string> DownloadToFile(string downloadId, string name)
        {
            DownloadLocation location;
            try
            {
                location = UseService(s => s.GetDownloadLocation(authentication, downloadId));
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while requesting an App Store download.");
                return Result.Failure<string>("An error occurred while connecting to the App Store.").WithException(e);
            }
            if (!location.IsPaidFor)
                return Result.Failure<string>("'{0}' has to be purchased in the App Store before it can be downloaded.", name);

            var directory = Path.Combine(Path.GetTempPath(), "AppStore", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            var fileName = Path.Combine(directory, string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)) + ".mpk");
            try
            {
                using (var client = new WebClient())
                {
                    client.Credentials = new NetworkCredential(authentication.username, authentication.password);
                    client.DownloadFile(location.Url, fileName);
                }
            }
            catch (WebException e)
            {
                logger.Error(e, "Error while downloading from the App Store.");
                return Result.Failure<string>("An error occurred while downloading '{0}' from the App Store.", name).WithException(e);
            }
            return Result.Success(fileName);
        }

        private T Call<T>(Func<AppStoreServicePortTypeClient, T> call, string what) where T : class
        {
            try
            {
                return UseService(call);
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while " + what + " from the App Store.");
                Dialogs.Error("An error occurred while " + what + " from the App Store. Please check whether you can connect to the Zenranix Platform website.", e.Message);
                return null;
            }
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
            private readonly AppStoreConnector.PrivacyType privacyType;
            private readonly string searchText;
            private readonly long subcategoryNumber;
            private readonly string tag;
            private readonly PublisherType publisherType;
            private readonly long publisherNumber;

            public AppsDataSource(AppStoreDataManager manager, AppStoreConnector.PrivacyType privacyType, string searchText, long subcategoryNumber, string tag, PublisherType publisherType, long publisherNumber)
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
                return apps.Select(a => new MxAppOverview { AppId = a.AppId, Name = a.Name, Type = a.Type }).ToList();
            }

            private AppPage GetPage(int page)
            {
                return manager.Call(s => s.FindApps(manager.authentication, privacyType, searchText, subcategoryNumber, tag, publisherType, publisherNumber, page, manager.pageSize), "retrieving the apps")
                    ?? new AppPage { TotalCount = 0, Apps = new AppOverviewData[0] };
            }
        }
    }
}
