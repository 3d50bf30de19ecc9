/*
 * Interfaces for the main window shell. ITabContent describes what a tab shows: a title, an event
 * for title changes and a factory for its control. IMainForm is the surface other code uses to
 * refresh toolbar, title and settings state, reach the docked panes, open, activate and close
 * tabs, run actions, control the progress bar and open App Store views.
 */
namespace Zenranix.Modeler
{
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.WindowsShell;
    using System.Collections.Generic;
    using System;

    public interface ITabContent
    {
        string Title { get; }

        /// <summary>
        /// Fires when Title changes, so holders of the tab can read the new title.
        /// </summary>
        event Action TitleChanged;

        /// <summary>
        /// Builds the WinForms control that fills the tab.
        /// </summary>
        System.Windows.Forms.Control CreateContentControl();
    }

    public interface IMainForm
    {
        void UpdateUndoButtons(TabbedEditorControl activeEditor);

        void UpdateDeploymentButtons(bool isLocalServerAlive);

        /// <summary>
        /// Takes the state of all six project-level commands in one call, so callers always pass
        /// every flag together.
        /// </summary>
        void UpdateButtons(
          bool projectItemsEnabled,
          bool saveAllEnabled,
          bool closeEnabled,
          bool closeAllEnabled,
          bool isVersionedProject,
          bool isTrunk);

        void UpdateCopyPasteButtons(
          bool cutEnabled,
          bool copyEnabled,
          bool pasteEnabled,
          bool deleteEnabled);

        void UpdateTabTitles();

        void UpdateTitle();

        void UpdateProjectSettingsUI();

        Zenranix.M2EE.StartupInfo GetStartupInfo();

        void SetStatusText(string text);

        /// <summary>
        /// Each of these getters gives callers direct access to one docked pane; find results have
        /// two separate panes.
        /// </summary>
        IErrorListControl ErrorListControl { get; }

        FindResultsControl FindResults1Control { get; }

        FindResultsControl FindResults2Control { get; }

        DockControls.ConnectorControl ConnectorControl { get; }

        DockControls.DocumentationControl DocumentationControl { get; }

        DockControls.PropertiesControl PropertiesControl { get; }

        Projects.ProjectExplorers.ProjectExplorerControl ProjectExplorerControl { get; }

        Deployment.ConsoleControl ConsoleControl { get; }

        DockControls.BreakpointsControl BreakpointsControl { get; }

        Zenranix.Modeler.MicroFlows.Debugger.DebuggerControl DebuggerControl { get; }

        Zenranix.Modeler.VersionControl.Status.RevStatusControl RevStatusControl { get; }

        List<TabbedControl> GetTabbedControls();

        List<TabbedEditorControl> GetTabbedEditorControls();

        void OpenTab(TabbedControl tabbedControl);

        void ActivateTab(TabbedControl tabbedControl);

        void CloseTab(TabbedControl tabbedControl);

        bool CloseAllTabs();

        TabbedControl GetActiveTab();

        TabbedEditorControl GetActiveTabbedEditorControl();

        /// <summary>
        /// ShowTab requires non-null content, while CloseTab accepts null, as the annotations
        /// state.
        /// </summary>
        void ShowTab([NotNullAttribute] ITabContent tabContent);

        void CloseTab([CanBeNullAttribute] ITabContent tabContent);

        void ActivatePropertiesDock();

        void ActivateConsoleDock();

        void ActivateDebuggerDock();

        void Execute(Action action);

        void ExecuteAsync(Action action);

        void UpdateRecentProjects();

        bool RaiseTabChangedEvents { get; set; }

        System.Drawing.Rectangle Bounds { get; }

        bool IntegralClose { get; set; }

        void SetProgressBarVisible(bool visible);

        /// <summary>
        /// Both parameters are optional; the default PrivacyType is that enum's zero value.
        /// </summary>
        void ShowAppStore(MxSubcategory subCategory = null, PrivacyType privacyType = default(PrivacyType));

        void ShowAppStoreApp(string appId);

        void ShowAppStoreZenranixSsoModule();
        void Flash();
    }
}
