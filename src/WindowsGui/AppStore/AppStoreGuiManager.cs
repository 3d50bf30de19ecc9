/*
 * Drives browser-style navigation in the app store GUI, where each screen is an AppStoreState and
 * the manager holds the current state plus a back stack and a forward stack. Entering a new state
 * clears the forward stack and pushes the old state onto history, while back and forward move
 * states between the two stacks. Every change of current state raises Navigate with the state's
 * control and privacy settings, so subscribers can show the new screen. The manager also creates
 * the data manager and downloader that it exposes through its properties.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.Utility;
using System.Windows.Controls;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.WindowsGui.AppStore.States;
using Zenranix.Modeler.Utility.DIContainer;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Utility.Progress;
using AppStoreDataManager = Zenranix.Modeler.WindowsShell.AppStoreDataManager;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public class AppStoreGuiManager
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        private AppStoreState currentState;
        private readonly Stack<AppStoreState> history;
        /// <summary>
        /// Forward stack: only NavigateBack pushes onto it, and EnterState empties it.
        /// </summary>
        private readonly Stack<AppStoreState> future;
        private readonly IAppStoreAppImporter appStoreAppImporter;
        private readonly AppStoreDataManager dataManager;
	    private readonly AppStoreDownloader downloader;

        /// <summary>
        /// Arguments are the control to show, its privacy type, whether the privacy type should be
        /// updated (true only for back and forward moves), and whether privacy selection is enabled
        /// for that state.
        /// </summary>
        public event Action<UserControl, PrivacyType, bool, bool> Navigate;

        public AppStoreGuiManager([NotNull] IAppStoreAppImporter appStoreAppImporter)
        {
            if (appStoreAppImporter == null)
            {
                throw new ArgumentNullException("appStoreAppImporter");
            }

            this.appStoreAppImporter = appStoreAppImporter;
            IAppStoreDataManagerFactory dataManagerFactory = ServiceLocator.Resolve<IAppStoreDataManagerFactory>();

            history = new Stack<AppStoreState>();
            future = new Stack<AppStoreState>();
            // The downloader is given this same data manager, so both work through one instance.
            dataManager = dataManagerFactory.Create(AppStoreDataManagerType.DirectCall);
			downloader = new AppStoreDownloader(appStoreAppImporter, this.dataManager);
        }

        public void OpenApp(string appId)
        {
            EnterState(new AppDetailsState(this, appId));
        }

        public void OpenSubCategory(AppStoreConnector.Proxies.MxSubcategory subcategory)
        {
            if (subcategory == null)
            {
                NavigateHome();
            }
            else
            {
                EnterState(new SubcategoryDetailsState(this, subcategory));
            }
        }

        public void OpenZenranixSsoModule()
        {
            try
            {
                // If the lookup raises a ProgressException, its inner exception is logged and the
                // user is sent home instead of to an app.
                string zenranixSsoModuleVersionID = ProgressUtil.Do(
                    "Retrieving data...",
                    () => dataManager.GetZenranixSSOModuleVersionID(Main.ModelerVersion.GetVersionText()));
                OpenApp(zenranixSsoModuleVersionID);
            }
            catch (ProgressException e)
            {
                Utility.Logging.LoggerUtil.InfoException(logger, "An error occurred while retrieving the Zenranix SSO module app ID.", e.InnerException);
                NavigateHome();
            }
        }

        public AppStoreDataManager DataManager
        {
            get { return this.dataManager; }
        }

	    public AppStoreDownloader Downloader
	    {
		    get { return this.downloader; }
	    }

    	public IAppStoreAppImporter AppStoreAppImporter
        {
            get { return this.appStoreAppImporter; }
        }

        public void EnterState([NotNull] AppStoreState state)
        {
            // A new visit makes any forward path invalid, as in a web browser; on the very first
            // state there is no predecessor, so nothing is pushed.
            future.Clear();
            if (currentState != null)
            {
                history.Push(currentState);
            }
            SetCurrentState(state, false);
        }

        private void SetCurrentState([NotNull] AppStoreState state, bool updatePrivacyType)
        {
            this.currentState = state;
            // Reading the event into a local first means a handler unsubscribing between the null
            // check and the call cannot cause a null invocation.
            Action<UserControl, PrivacyType, bool, bool> navigate = Navigate;
            if (navigate != null)
            {
                navigate(currentState.ContentControl, currentState.PrivacyType, updatePrivacyType, state.EnablePrivacyType);
            }
        }

        public void NavigateHome()
        {
            // Home keeps the current privacy type, or Public when no state has been entered yet.
            EnterState(new HomeState(this, CurrentPrivacyType()));
        }

        public bool AllowNavigateBack
        {
            get { return history.Count > 0; }
        }

        public void NavigateBack()
        {
            if (history.Count == 0)
            {
                return;
            }
            // Example: history [A], current B. Back pushes B onto future and shows A; Forward then
            // pushes A onto history and shows B again.
            future.Push(currentState);
            SetCurrentState(history.Pop(), true);
        }

        public bool AllowNavigateForward
        {
            get { return future.Count > 0; }
        }

        public void NavigateForward()
        {
            if (future.Count == 0)
            {
                return;
            }
            history.Push(currentState);
            SetCurrentState(future.Pop(), true);
        }

        public void ApplyPrivacyType(PrivacyType privacyType)
        {
            // The state is not called when it already has the requested type.
            if (currentState.PrivacyType != privacyType)
            {
                currentState.SetPrivacyType(privacyType);
            }
        }

        private PrivacyType CurrentPrivacyType()
        {
            if (currentState == null)
            {
                return PrivacyType.Public;
            }
            return currentState.PrivacyType;
        }
    }
}
