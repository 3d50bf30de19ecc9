using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.DataSources;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// An App Store page listing apps under a title: the base of the home, search, subcategory,
    /// tag and publisher pages.
    /// </summary>
    public class AppListPage : UserControl
    {
        private readonly AppStoreGuiManager guiManager;
        private readonly MxAppStoreGroupBox grpApps;

        protected AppListPage(AppStoreGuiManager guiManager, string title)
        {
            this.guiManager = guiManager;
            grpApps = new MxAppStoreGroupBox { Header = title, Margin = new Thickness(10) };
            Content = new ScrollViewer { Content = grpApps, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        protected AppStoreGuiManager GuiManager
        {
            get { return guiManager; }
        }

        /// <summary>Shows the apps of the data source as tiles; numberOfPages 0 shows every page.</summary>
        protected void ShowApps(IAppStoreDataSource<WindowsShell.MxAppOverview> dataSource, int numberOfPages)
        {
            grpApps.Init(dataSource, app => new AppOverviewItem(guiManager, app), MxAppStoreGroupBoxStyle.Tile, numberOfPages);
        }
    }
}
