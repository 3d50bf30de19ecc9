using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>The apps of one publisher.</summary>
    public class PublisherDetails : AppListPage
    {
        public PublisherDetails(AppStoreGuiManager guiManager, PublisherType publisherType, long publisherNumber)
            : base(guiManager, "Apps of this publisher")
        {
            ShowApps(guiManager.DataManager.GetPublisherDataSource(publisherType, publisherNumber), 0);
        }
    }
}
