namespace Zenranix.Modeler.WindowsGui
{
    using System;
    using System.Collections.Generic;
    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Core.Gui;
    using Zenranix.Modeler.Main;
    using Zenranix.Modeler.MxIDConnector;
    using Zenranix.Modeler.Plugins;
    using Zenranix.Modeler.SprintrConnector;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.VersionControl;
    using Zenranix.Modeler.WindowsShell;

    /// <summary>
    /// IWindowsShellContainer implemenation that connects to the Windows Modeler.
    /// </summary>
    [Service]
    internal class WindowsShellContainer : IWindowsShellContainer
    {
        private readonly IModelerGui modelerGui;

        private readonly IProjectOpenerUI projectOpenerUI;

        private readonly IProjectCreatorUI projectCreatorUI;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsShellContainer"/> class.
        /// </summary>
        /// <param name="modelerGui">The modeler GUI.</param>
        /// <param name="projectOpenerUI">The project opener UI.</param>
        /// <param name="projectCreatorUI">The project creator UI.</param>
        public WindowsShellContainer([NotNull] IModelerGui modelerGui, [NotNull] IProjectOpenerUI projectOpenerUI, [NotNull] IProjectCreatorUI projectCreatorUI)
        {
            // All three dependencies are checked up front so a missing service fails at
            // construction rather than at the first shell call.
            if (modelerGui == null)
            {
                throw new ArgumentNullException("modelerGui");
            }

            if (projectOpenerUI == null)
            {
                throw new ArgumentNullException("projectOpenerUI");
            }

            if (projectCreatorUI == null)
            {
                throw new ArgumentNullException("projectCreatorUI");
            }

            this.modelerGui = modelerGui;
            this.projectOpenerUI = projectOpenerUI;
            this.projectCreatorUI = projectCreatorUI;
        }

        /// <summary>
        /// Gets the ZenranixId connector.
        /// </summary>
        /// <value>The Zenranix Id connector.</value>
        public IMxIDConnector MxID
        {
            get
            {
                return this.modelerGui.MxIDConnector;
            }
        }

        /// <summary>
        /// Gets the sprintr connector.
        /// </summary>
        /// <value>The sprintr connector.</value>
        public ISprintrConnector SprintrConnector
        {
            get
            {
                return this.modelerGui.SprintrConnector;
            }
        }

        /// <summary>
        /// Gets the app store connector.
        /// </summary>
        /// <value>The app store connector.</value>
        public IAppStoreContainer AppStoreContainer
        {
            // This comes from the plugin's shared instance, not from modelerGui, so it does not
            // depend on the injected GUI.
            get { return PluginBase<AppStoreIntegration.AppStoreContainer>.Instance; }
        }

        /// <summary>
        /// Gets the name of the app store service.
        /// </summary>
        /// <value>The name of the app store service.</value>
        public string AppStoreServiceName
        {
            get
            {
                return this.modelerGui.AppStoreServiceName;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the modeler settings, so a value set here is what the
        /// settings object holds afterwards.
        /// </summary>
        public string LastSelectedAppId
        {
            get
            {
                return this.modelerGui.Settings.LastSelectedAppId;
            }

            set
            {
                this.modelerGui.Settings.LastSelectedAppId = value;
            }
        }

        /// <summary>
        /// Initiates a new project.
        /// </summary>
        public void NewProject()
        {
            // The null project and false flag start an empty new project rather than one derived
            // from a sprintr project.
            this.projectCreatorUI.NewProject((ISprintrProject)null, false);
        }

        /// <summary>
        /// Opens a project.
        /// </summary>
        public void OpenProject()
        {
            // Passing null lets the opener UI choose the project itself instead of opening a given
            // sprintr project.
            this.projectOpenerUI.OpenProject((ISprintrProject)null);
        }

        /// <summary>
        /// Gets the recent projects.
        /// </summary>
        /// <returns>List of recent project file paths.</returns>
        public IEnumerable<string> GetRecentProjects()
        {
            return this.modelerGui.Settings.GetRecentProjects();
        }

        /// <summary>
        /// Opens a recent project.
        /// </summary>
        /// <param name="projectFilePath">The project file path.</param>
        public void OpenRecentProject(string projectFilePath)
        {
            this.projectOpenerUI.OpenRecentProject(projectFilePath);
        }

        /// <summary>
        /// Opens a project.
        /// </summary>
        /// <param name="sprintrProject">The sprintr project.</param>
        public void OpenProject(ISprintrProject sprintrProject)
        {
            this.projectOpenerUI.OpenProject(sprintrProject);
        }

        /// <summary>
        /// Sets the status bar text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetStatusText(string text)
        {
            // Goes through MainForm, so this needs the main form to exist when the shell sets
            // status text.
            this.modelerGui.MainForm.SetStatusText(text);
        }

        /// <summary>
        /// Gets the RevLocation for searching a project's version.
        /// </summary>
        /// <param name="projectFilePath">The project file path.</param>
        /// <returns>The RevLocation for searching a project's version.</returns>
        public IRevLocation GetRevLocation(string projectFilePath)
        {
            return RevLocation.FromProjectFilePath(projectFilePath);
        }

        /// <summary>
        /// Shows the app store with a specific privacy type.
        /// </summary>
        /// <param name="privacyType">The privacy type.</param>
        public void ShowAppStore(PrivacyType privacyType)
        {
            // A null subcategory means the store is shown without narrowing to a subcategory, only
            // filtered by privacy type.
            this.modelerGui.MainForm.ShowAppStore(null, privacyType);
        }

        /// <summary>
        /// Shows the app store.
        /// </summary>
        /// <param name="subCategory">The sub category.</param>
        /// <param name="privacyType">The privacy type.</param>
        public void ShowAppStore(MxSubcategory subCategory = null, PrivacyType privacyType = PrivacyType.AllMxApps)
        {
            // Both parameters are optional, so calling with no arguments shows all apps with no
            // subcategory.
            this.modelerGui.MainForm.ShowAppStore(subCategory, privacyType);
        }

        /// <summary>
        /// Shows the app store application with a specific id.
        /// </summary>
        /// <param name="appId">The application id.</param>
        public void ShowAppStoreApp(string appId)
        {
            this.modelerGui.MainForm.ShowAppStoreApp(appId);
        }

        /// <summary>
        /// An example app is created as a new project from the store app with this id, through the
        /// project creator rather than the opener.
        /// </summary>
        public void DownloadExampleApp(string appId)
        {
            this.projectCreatorUI.CreateAppStoreProject(appId);
        }

        /// <summary>
        /// Gets the modeler version.
        /// </summary>
        /// <returns>The modeler version.</returns>
        public string GetModelerVersion()
        {
            return ModelerVersion.GetVersionText();
        }

        /// <summary>
        /// The check is delegated to ModelerVersion; the returned Result carries whether a project
        /// of this version can be handled.
        /// </summary>
        public Result CheckProjectVersion(string version)
        {
            return ModelerVersion.CheckProjectVersion(version);
        }

        /// <summary>
        /// Gets the name of the app store service connection.
        /// </summary>
        /// <returns>The name of the app store service connection</returns>
        public string GetAppStoreServiceName()
        {
            // Returns the same value as the AppStoreServiceName property; both read modelerGui on
            // every call.
            return this.modelerGui.AppStoreServiceName;
        }

        /// <summary>
        /// Backed by the ShowGettingStartedTab setting, so the start page's choice is stored with
        /// the other modeler settings.
        /// </summary>
        public bool ShowGetStarted
        {
            get
            {
                return this.modelerGui.Settings.ShowGettingStartedTab;
            }
            set
            {
                this.modelerGui.Settings.ShowGettingStartedTab = value;
            }
        }
    }
}
