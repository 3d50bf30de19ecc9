/*
 * Base class for the app store navigation states: each state holds the GUI manager, a privacy
 * filter and at most one content control. ContentControl calls the subclass's CreateContentControl
 * only on first access and then caches the result, so a revisited state shows the same control
 * instance. The protected privacy field may be set by subclass constructors; otherwise it keeps
 * the enum default until SetPrivacyType runs.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public abstract class AppStoreState
    {
        private readonly AppStoreGuiManager guiManager;

        private UserControl contentControl;
        protected PrivacyType privacyType;

        protected abstract UserControl CreateContentControl();

        public AppStoreState(AppStoreGuiManager guiManager)
        {
            this.guiManager = guiManager;
            contentControl = null;
        }

        public AppStoreGuiManager GuiManager
        {
            get { return guiManager; }
        }

        public UserControl ContentControl
        {
            get
            {
                if (contentControl == null)
                {
                    contentControl = CreateContentControl();
                }

                return contentControl;
            }
        }

        public PrivacyType PrivacyType
        {
            get { return privacyType; }
        }

        public virtual void SetPrivacyType(PrivacyType privacyType)
        {
            this.privacyType = privacyType;
        }

        /// <summary>
        /// True here; a derived state can override this to report false.
        /// </summary>
        public virtual bool EnablePrivacyType
        {
            get { return true; }
        }
    }
}
