using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>The App Store's start page: the newest apps of the selected privacy.</summary>
    public class Home : AppListPage
    {
        public Home(AppStoreGuiManager guiManager, PrivacyType privacyType) : base(guiManager, "New apps")
        {
            RefreshPrivacyType(privacyType);
        }

        public void RefreshPrivacyType(PrivacyType privacyType)
        {
            ShowApps(GuiManager.DataManager.GetNewAppsDataSource(privacyType), 1);
        }
    }
}
