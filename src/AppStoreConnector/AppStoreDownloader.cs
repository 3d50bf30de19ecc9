using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>
    /// Downloads App Store apps for the signed-in user and hands them to the Modeler's importer.
    /// Problems are reported to the user.
    /// </summary>
    public class AppStoreDownloader
    {
        private readonly IAppStoreAppImporter importer;
        private readonly WindowsShell.AppStoreDataManager dataManager;

        public AppStoreDownloader(IAppStoreAppImporter importer, WindowsShell.AppStoreDataManager dataManager)
        {
            this.importer = importer;
            this.dataManager = dataManager;
        }

        /// <summary>
        /// Checks that the app can be imported, downloads its package (info.DownloadId) into
        /// info.FilePath and imports it.
        /// </summary>
        public void Download(HandlerInfo info)
        {
            var canImport = importer.CanImportApp(info);
            if (canImport.Failed)
            {
                Dialogs.Error(canImport.ErrorMessage);
                return;
            }
            var fileName = DownloadToFile(info.DownloadId, info.Name);
            if (fileName == null)
                return;
            info.FilePath = fileName;
            importer.ImportApp(info);
        }

        /// <summary>The downloaded package of the app or version, or null when the download failed (which is reported).</summary>
        public string DownloadToFile(string appId, string name)
        {
            var download = Dialogs.ProgressDo(string.Format("Downloading '{0}'...", name), () => dataManager.DownloadToFile(appId, name));
            if (download.Failed)
            {
                Dialogs.Error(download.ErrorMessage);
                return null;
            }
            return download.Value;
        }
    }
}
