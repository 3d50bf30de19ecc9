/*
 * Navigation state for one app's details page: it keeps the app id and passes it to an AppDetails
 * control the first time content is requested.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.DataSources;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class AppDetailsState : AppStoreState
    {
        private readonly string appId;

        public AppDetailsState(AppStoreGuiManager guiManager, string appId) : base(guiManager)
        {
            this.appId = appId;
        }

        protected override UserControl CreateContentControl()
        {
            return new AppDetails(GuiManager, appId);
        }
    }
}
