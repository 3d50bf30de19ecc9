namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>Makes the data managers through which the App Store views read the store.</summary>
    public interface IAppStoreDataManagerFactory
    {
        WindowsShell.AppStoreDataManager Create(AppStoreDataManagerType type);
    }
}
