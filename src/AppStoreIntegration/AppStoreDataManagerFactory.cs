using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.AppStoreIntegration
{
    /// <summary>
    /// Makes the App Store views' data managers for the user signed in to the platform, on the
    /// App Store service of the Modeler's environment.
    /// </summary>
    public class AppStoreDataManagerFactory : IAppStoreDataManagerFactory
    {
        /// <summary>The number of apps in one page of a listing.</summary>
        private const int PageSize = 10;

        private readonly WindowsShell.IAppStoreContainer container;

        public AppStoreDataManagerFactory(WindowsShell.IAppStoreContainer container)
        {
            this.container = container;
        }

        public WindowsShell.AppStoreDataManager Create(AppStoreDataManagerType type)
        {
            var authentication = new authentication { username = container.MxIDUserName, password = container.MxIDPassword };
            return new WindowsShell.AppStoreDataManager(authentication, container.ServiceName, PageSize);
        }
    }
}
