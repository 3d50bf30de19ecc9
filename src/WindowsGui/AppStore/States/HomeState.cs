/*
 * Home page state: it stores the starting privacy filter and builds the Home control with that
 * filter on first access.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class HomeState : AppStoreState
    {
        public HomeState(AppStoreGuiManager guiManager, PrivacyType privacyType) : base(guiManager)
        {
            this.privacyType = privacyType;
        }

        protected override UserControl CreateContentControl()
        {
            return new Home(GuiManager, PrivacyType);
        }

        /// <summary>
        /// The base call stores the filter first, so if ContentControl creates Home here, Home is
        /// built with the new filter and then refreshed with it.
        /// </summary>
        public override void SetPrivacyType(PrivacyType privacyType)
        {
            base.SetPrivacyType(privacyType);
            ((Home) ContentControl).RefreshPrivacyType(privacyType);
        }
    }
}
