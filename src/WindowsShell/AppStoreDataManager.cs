using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using NLog;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// Reads the App Store through its web service as the given user, and downloads app
    /// packages.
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
        /// The app with its latest version; null when the store does not have it or could not be
        /// reached (which is reported).
        /// </summary>
        public MxApp GetApp(string appId)
        {
            var app = Call(s => s.GetApp(authentication, appId), "retrieving the app");
            if (app == null)
                return null;
            return new MxApp
            {
                AppId = app.AppId,
                Name = app.Name,
                Type = app.Type,
                FrameworkVersion = app.FrameworkVersion,
                VersionNumber = app.VersionNumber
            };
        }

        /// <summary>Every published version of the app; empty when there are none or the store could not be reached.</summary>
        public IEnumerable<MxVersion> GetAllVersions(string appId)
        {
            var versions = Call(s => s.GetVersions(authentication, appId), "retrieving the versions of an app") ?? new VersionData[0];
            return versions.Select(v => new MxVersion
            {
                VersionId = v.VersionId,
                Name = v.Name,
                Version = v.Version,
                FrameworkVersion = v.FrameworkVersion,
                PublishDate = v.PublishDate
            }).ToList();
        }

        /// <summary>The apps of the given privacy, newest first, in pages of this manager's page size.</summary>
        public IAppStoreDataSource<MxAppOverview> GetNewAppsDataSource(PrivacyType privacyType)
        {
            return new NewAppsDataSource(this, privacyType);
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

        private AppPage GetAppsPage(PrivacyType privacyType, int page)
        {
            return Call(s => s.GetApps(authentication, privacyType, page, pageSize), "retrieving the apps")
                ?? new AppPage { TotalCount = 0, Apps = new AppOverviewData[0] };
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

        private class NewAppsDataSource : IAppStoreDataSource<MxAppOverview>
        {
            private readonly AppStoreDataManager manager;
            private readonly PrivacyType privacyType;

            public NewAppsDataSource(AppStoreDataManager manager, PrivacyType privacyType)
            {
                this.manager = manager;
                this.privacyType = privacyType;
            }

            public int GetNumberOfPages()
            {
                var total = manager.GetAppsPage(privacyType, 0).TotalCount;
                return (total + manager.pageSize - 1) / manager.pageSize;
            }

            public IEnumerable<MxAppOverview> GetObjects(int page)
            {
                var apps = manager.GetAppsPage(privacyType, page).Apps ?? new AppOverviewData[0];
                return apps.Select(a => new MxAppOverview { AppId = a.AppId, Name = a.Name, Type = a.Type }).ToList();
            }
        }
    }
}
