using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// Downloads an App Store app for the signed-in user and hands the package to the Modeler to
    /// import.
    /// </summary>
    public class AppStoreAccountManager
    {
        private readonly IAppStoreContainer container;
        private readonly AppStoreDataManager dataManager;

        public AppStoreAccountManager(IAppStoreContainer container, AppStoreDataManager dataManager)
        {
            this.container = container;
            this.dataManager = dataManager;
        }

        /// <summary>
        /// Checks that the app can be imported, downloads its package (info.DownloadId) into
        /// info.FilePath and imports it. Problems are reported to the user.
        /// </summary>
        public void Download(HandlerInfo info)
        {
            var canImport = container.CanImportApp(info);
            if (canImport.Failed)
            {
                Dialogs.Error(canImport.ErrorMessage);
                return;
            }
            if (!container.EnsureSignedInToMxID())
                return;

            var download = Dialogs.ProgressDo(string.Format("Downloading '{0}'...", info.Name), () => dataManager.DownloadToFile(info.DownloadId, info.Name));
            if (download.Failed)
            {
                Dialogs.Error(download.ErrorMessage);
                return;
            }
            info.FilePath = download.Value;
            container.ImportApp(info);
        }
    }
}
