/*
 * Runs the modeler's main window. It hosts the menu bar, the toolbar, the status bar and the
 * docking panels managed by sandDockManager, and passes almost every menu and toolbar click on to
 * the shared ModelerGui singleton or to the version-control, packaging and deployment helpers. The
 * constructor first registers the form with ModelerGui and builds the designer controls. It then
 * records a default dock layout, wires the sign-in, project, run-mode and sandbox-deployment
 * events, initializes every dock control with this form, and calls InitGUI to open the start tabs.
 * Dock events track the active editor tab and send tab closing through save-or-discard prompts,
 * while RaiseTabChangedEvents and dontDoSaveOrDiscardDuringCloseEvent switch that handling off
 * during bulk closes. The rest of the program calls back through the public methods to refresh
 * buttons, titles, tabs and status text, and uses Execute and ExecuteAsync to move work onto the
 * UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Zenranix.Modeler;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainForms;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.AppStore;
using Zenranix.Modeler.Utility.NotificationWindows;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Branches;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.WindowsShell;
using TD.SandDock;
using TD.SandDock.Rendering;

namespace Zenranix.Modeler
{
    public partial class WindowsGUI : Form, IMainForm, IDockControlContainer
    {
        /// <summary>
        /// A copy of ModelerGui.Instance taken at construction; the rest of the class uses this
        /// field and the static Instance for the same object.
        /// </summary>
        private readonly ModelerGui modelerGui;

        /// <summary>
        /// The editor tab last activated as a document; DockControlActivated sets it,
        /// DockControlClosing clears it when that tab closes, and GetActiveTab and the undo, export
        /// and active-files features all read from it.
        /// </summary>
        private Zenranix.Modeler.Common.EditorTab activeEditorTab;
        /// <summary>
        /// Holds the placeholder text of txtFind, read in the constructor after InitializeComponent
        /// has set it to "Find"; cmbFind_Leave writes it back when the box is left empty.
        /// </summary>
        private readonly string cmbFindOriginalText;
        /// <summary>
        /// The colour that marks txtFind as showing its placeholder; cmbFind_Enter clears the box
        /// only when ForeColor equals this colour, so text the user typed is never wiped.
        /// </summary>
        private readonly Color cmbFindGrayedColor = Color.LightGray;
        /// <summary>
        /// The serialized layout captured by InitDockLayout before any project opens; Reset Layout
        /// restores it, and on first run it also seeds the saved DockLayout setting.
        /// </summary>
        private string defaultDockLayout;

        /// <summary>
        /// Created lazily by ShowGetStarted, ShowStartPage and OpenAppStoreTab, and created again
        /// whenever the previous instance has been disposed.
        /// </summary>
        private GetStartedTab getStartedTab;
        private StartPageTab startPageTab;
        private AppStoreTab appStoreTab;

        /// <summary>
        /// IsFullScreen is derived from this field alone, and while it holds a layout the
        /// ProjectClosed handler saves it instead of the current all-closed layout.
        /// </summary>
        private string preFullScreenDockLayout; //null if not in full screen mode
        /// <summary>
        /// Shown on runSplitButton while a sandbox deployment runs; OnSandboxDeploymentFinished
        /// replaces it through OnRunModeChanged.
        /// </summary>
        private static readonly Image throbberImage = Resources.Throbber;
        /// <summary>
        /// The icon on the "Save" entry of the editor tab context menu built by CreateTabMenuStrip.
        /// </summary>
        private static readonly Image imgSave = Resources.disk;
        /// <summary>
        /// Set as the run button's background image while the button is enabled, and removed by
        /// runSplitButton_EnabledChanged when it is disabled.
        /// </summary>
        private readonly Bitmap blankImage = Resources.blank;

        // used to compensate bug in SandDock generating strange events
        private TD.SandDock.DockControl previousDockControl;
        /// <summary>
        /// Set by CloseAllTabsBut after it has already asked once about unsaved editors, so that
        /// DockControlClosing does not ask again for each tab it closes.
        /// </summary>
        private bool dontDoSaveOrDiscardDuringCloseEvent;

        /// <summary>
        /// This flag and the next one record whether the run drop-down is open and whether the
        /// mouse is over the button; they choose the text colour and whether the custom border is
        /// painted.
        /// </summary>
        private bool runSplitButtonDropDownOpen;
        private bool runSplitButtonSelected;

        /// <summary>
        /// These two pens draw the two-line rounded border that runSplitButton_Paint adds to the
        /// run button while it is idle.
        /// </summary>
        private static readonly Pen innerBorderPen = new Pen(Color.FromArgb(173, 210, 75));
        private static readonly Pen outerBorderPen = new Pen(Color.FromArgb(125, 161, 61));

        /// <summary>
        /// While this is false, DockControlActivated returns at once; CloseAllDocks turns it off so
        /// that closing a dozen panels does not trigger UpdateForActiveTab for each one.
        /// </summary>
        public bool RaiseTabChangedEvents { get; set; }
        
        public WindowsGUI()
        {
            modelerGui = ModelerGui.Instance;
            RaiseTabChangedEvents = true;

            ModelerGui.Instance.SetMainForm(this);

            InitializeComponent();

            // Replaces the renderer the designer assigned with the silver colour scheme of the
            // same renderer.
            sandDockManager.Renderer = new Office2007Renderer(Office2007ColorScheme.Silver);

            // This must come after InitializeComponent, so the docks exist, and before InitGUI,
            // whose CloseAllDocks would otherwise leave the default layout with every panel
            // closed.
            InitDockLayout();

            // Sets the sign-in menu captions once now; the two handlers below keep them current on
            // later sign-ins and sign-outs.
            UpdateMxIDStatus();
            modelerGui.MxIDConnector.UserSignedIn += UpdateMxIDStatus;
            modelerGui.MxIDConnector.UserSignedOut += UpdateMxIDStatus;

            // Saves the settings, including the window bounds, each time the user signs in or out,
            // not only when the form closes.
            modelerGui.MxIDConnector.UserSignedIn += SaveSettings;
            modelerGui.MxIDConnector.UserSignedOut += SaveSettings;

            // Gives each panel control a reference to this form before LoadSettings and InitGUI
            // run, so every panel has its container by the time tabs and layouts are opened.
            breakpointsControl.Init(this);
            connectorControl.Init(this);
            consoleControl.Init(this);
            debuggerControl.Init(this);
            documentationControl.Init(this);
            errorListControl.Init(this);
            findResults1Control.Init(this);
            findResults2Control.Init(this);
            projectExplorerControl.Init(this);
            propertiesControl.Init(this);
            toolboxControl.Init(this);
            revStatusControl.Init(this);
            storiesControl.Init(this);
            variablesControl.Init(this);

            LoadSettings();

            // The hosted ComboBox can be null; when it exists, each Language item is shown through
            // its DescriptionAndDefault property instead of its ToString.
            if (cmbLanguage.ComboBox != null)
                cmbLanguage.ComboBox.DisplayMember = "DescriptionAndDefault";

            // When a project closes, the layout to remember comes from preFullScreenDockLayout if
            // full screen is on, because in full screen the live layout has every panel closed.
            // Unless the whole modeler is closing, full-screen mode is then left and InitGUI
            // rebuilds the start tabs.
            modelerGui.ProjectClosed += delegate(IProject project, bool modelerIsClosing)
                                            {
                                                //Remember last used layout, for next session, since we are no longer in full screen mode
                                                modelerGui.Settings.DockLayout = preFullScreenDockLayout ?? sandDockManager.GetLayout();
                                                // When the modeler itself is closing, the layout is
                                                // still saved, but nothing is rebuilt.
                                                if (!modelerIsClosing)
                                                {
                                                    preFullScreenDockLayout = null;
                                                    mnuFullscreen.Checked = false;
                                                    InitGUI();
                                                }
                                            };

            // Each time a project is opened, the start page is closed before the saved dock layout
            // is applied to the panels.
            modelerGui.ProjectChanged += delegate(IProject project)
                                             {
                                                 //closed startpage tab before restoring layout, OpenDocuments are maintained
                                                 startPageTab.Close();
                                                 sandDockManager.SetLayout(ModelerGui.Instance.Settings.DockLayout);
                                             };

            // A change of run mode relabels the run split button through OnRunModeChanged.
            RunProjectPlugin.Instance.RunModeChanged += OnRunModeChanged;

            ModelerGui.Instance.RegisterProjectChangedHandler();

            // Plugins add their menu and toolbar items here, before InitGUI;
            // UpdateMenuStripPlugins later refreshes the same providers.
            InitMenuStripPlugins();

            InitGUI();

            // The placeholder is read only after InitializeComponent, so it matches the designer
            // text of txtFind.
            cmbFindOriginalText = txtFind.Text;
            // Overrides the designer's GrayText with cmbFindGrayedColor so that the comparison in
            // cmbFind_Enter matches from the first focus.
            txtFind.ForeColor = cmbFindGrayedColor;

            // The form acts as the dock system container, so this image is drawn centred behind
            // the docks and document tabs.
            sandDockManager.DockSystemContainer.BackgroundImage = Resources.NoTabbedDocumentsBackground;
            sandDockManager.DockSystemContainer.BackgroundImageLayout = ImageLayout.Center;

            // Sandbox deployment events switch the run button to the throbber and back.
            modelerGui.CloudDeployer.SandboxDeploymentStarted += OnSandboxDeploymentStarted;
            modelerGui.CloudDeployer.SandboxDeploymentFinished += OnSandboxDeploymentFinished;
        }
        
        /// <summary>
        /// Notifies the user, anchored at the run button, that the deployment has started, and
        /// shows the throbber on that button until the finished event arrives.
        /// </summary>
        private void OnSandboxDeploymentStarted()
        {
            NotificationWindowManager.ShowNotification(this, runSplitButton, "Your app is being deployed to a sandbox in the Zenranix AppCloud. You will be notified once the app is up and running.", "", null, null, 8);
            runSplitButton.Image = throbberImage;
        }

        /// <summary>
        /// Restores the run button's text, tooltip and image for the current run mode whether or
        /// not the deployment succeeded; only on failure is a notification shown, with the error
        /// message and an action that opens the cloud portal.
        /// </summary>
        private void OnSandboxDeploymentFinished(Result result)
        {
            OnRunModeChanged(RunProjectPlugin.Instance.ActiveRunMode);
            if (result.Failed)
            {
                NotificationWindowManager.ShowNotification(this, runSplitButton, result.ErrorMessage, "Visit the Developer Portal to see the status of your app", modelerGui.OpenCloudPortal, NotificationIcons.Failure);
            }
        }

        /// <summary>
        /// Lets each MenuStripRegistry provider add items to menuStrip and each ToolStripRegistry
        /// provider add items to strpGeneral; this runs once, from the constructor.
        /// </summary>
        private void InitMenuStripPlugins()
        {
            foreach (var provider in PluginBase<MenuStripRegistry>.Instance.Providers)
            {
                provider.InitOnStrip(menuStrip);
            }

            foreach (var provider in PluginBase<ToolStripRegistry>.Instance.Providers)
            {
                provider.InitOnStrip(strpGeneral);
            }
        }

        /// <summary>
        /// Closes the panels that are not part of the default layout, so that the captured default
        /// shows only the project explorer, properties, toolbox, connector, stories, changes and
        /// errors panels.
        /// </summary>
        private void InitDockLayout()
        {
            documentationDock.Close();
            findResults1Dock.Close();
            findResults2Dock.Close();
            consoleDock.Close();
            breakPointsDock.Close();
            debuggerDock.Close();
            variablesDock.Close();

            // The layout is read here, after the closes above, so those hidden panels stay hidden
            // when Reset Layout is used.
            defaultDockLayout = sandDockManager.GetLayout();

            // A missing or empty saved layout, as on first run, is replaced by the default, so
            // later SetLayout calls in ProjectChanged always receive a layout string.
            if (string.IsNullOrEmpty(ModelerGui.Instance.Settings.DockLayout))
            {
                ModelerGui.Instance.Settings.DockLayout = defaultDockLayout;
            }
        }

        /// <summary>
        /// Keeps the right-aligned sign-in items in step with the connector: when signed in, the
        /// user name item is shown and the other item offers sign-out; otherwise the name is hidden
        /// and the item offers sign-in.
        /// </summary>
        private void UpdateMxIDStatus()
        {
            if (modelerGui.MxIDConnector.IsUserSignedIn)
            {
                mnuMxIDUserName.Text = modelerGui.MxIDConnector.UserName;
                mnuMxIDUserName.Visible = true;
                mnuMxID.Text = "Sign out";
                mnuMxID.ToolTipText = "Sign out of the Zenranix App Platform";
            }
            else
            {
                mnuMxIDUserName.Visible = false;
                mnuMxID.Text = "Sign in";
                mnuMxID.ToolTipText = "Sign in to the Zenranix App Platform";
            }
        }

        /// <summary>
        /// Toggles the sign-in state; the UserSignedIn and UserSignedOut handlers wired in the
        /// constructor then update the captions and save the settings.
        /// </summary>
        private void mnuMxID_Click(object sender, EventArgs e)
        {
            if (modelerGui.MxIDConnector.IsUserSignedIn)
                modelerGui.MxIDConnector.SignOut();
            else
                modelerGui.MxIDConnector.EnsureSignedIn(false);
        }

        /// <summary>
        /// base.OnShown raises the Shown event, so WindowsGUI_Shown runs before the toolbar
        /// renderer below is replaced.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The toolbar gets a professional renderer with custom colours only once the form is
            // shown; until then it keeps its designer renderer.
            strpGeneral.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
        }

        /// <summary>
        /// These read-only properties expose the designer-created panel controls to the rest of the
        /// program; the error list is exposed only through its interface.
        /// </summary>
        public PropertiesControl PropertiesControl
        {
            get { return propertiesControl; }
        }

        public ToolboxControl ToolboxControl
        {
            get { return toolboxControl; }
        }

        public DocumentationControl DocumentationControl
        {
            get { return documentationControl; }
        }

        public IErrorListControl ErrorListControl
        {
            get { return errorListControl; }
        }

        public ConsoleControl ConsoleControl
        {
            get { return consoleControl; }
        }

        public FindResultsControl FindResults1Control
        {
            get { return findResults1Control; }
        }

        public FindResultsControl FindResults2Control
        {
            get { return findResults2Control; }
        }

        public ConnectorControl ConnectorControl
        {
            get { return connectorControl; }
        }

        public ProjectExplorerControl ProjectExplorerControl
        {
            get { return projectExplorerControl; }
        }

        public BreakpointsControl BreakpointsControl
        {
            get { return breakpointsControl; }
        }

        public DebuggerControl DebuggerControl
        {
            get { return debuggerControl; }
        }

        public RevStatusControl RevStatusControl
        {
            get { return revStatusControl; }
        }

        /// <summary>
        /// Resets the window to its no-project state: closes all panels, opens the start tabs,
        /// refreshes the tabs, title and recent-projects menu, and empties the language selector.
        /// </summary>
        private void InitGUI()
        {
            //Close before opening, to prevent malformed tabs
            CloseAllDocks();
            // Getting Started is opened before the start page, which then becomes active, so the
            // Activate call below is needed to bring Getting Started back to the front.
            if (ModelerGui.Instance.Settings.ShowGettingStartedTab)
            {
                ShowGetStarted();
            }

            // ShowStartPage must run before UpdateRecentProjects below, because that method
            // forwards to startPageTab.
            ShowStartPage();
            // Make sure that Getting Started is the active tab
            if (ModelerGui.Instance.Settings.ShowGettingStartedTab)
            {
                getStartedTab.Activate();
            }

            modelerGui.UpdateTabs();
            UpdateTitle();
            UpdateRecentProjects();
            // Clearing the items with the handler attached is harmless, because
            // cmbLanguage_SelectedIndexChanged ignores a null selection; UpdateLanguageSelector
            // refills the list once a project is loaded.
            cmbLanguage.Items.Clear();
        }

        /// <summary>
        /// Reuses the existing tab unless it is missing or disposed; Init runs only for a new tab,
        /// while Open and UpdateFeeds run on every call, so the menu item both reopens the tab and
        /// refreshes it.
        /// </summary>
        private void ShowGetStarted()
        {
            if (getStartedTab == null || getStartedTab.IsDisposed)
            {
                getStartedTab = new GetStartedTab();
                getStartedTab.Manager = sandDockManager;
                getStartedTab.Init();
            }
            getStartedTab.Open();
            getStartedTab.UpdateFeeds();
        }

        /// <summary>
        /// Follows the same lazy pattern as ShowGetStarted, for the start page tab.
        /// </summary>
        private void ShowStartPage()
        {
            if (startPageTab == null || startPageTab.IsDisposed)
            {
                startPageTab = new StartPageTab();
                startPageTab.Manager = sandDockManager;
                startPageTab.Init();
            }
            startPageTab.Open();
            startPageTab.UpdateFeeds();
        }

        /// <summary>
        /// Collects only the document-area dock controls that are EditorTab instances; start page,
        /// app store and plugin tabs are left out.
        /// </summary>
        List<EditorTab> GetEditorTabs()
        {
            List<EditorTab> editorTabs = new List<EditorTab>();
            foreach (TD.SandDock.DockControl dockControl in sandDockManager.GetDockControls(DockSituation.Document))
            {
                EditorTab tab = dockControl as EditorTab;
                if (tab != null)
                    editorTabs.Add(tab);
            }
            return editorTabs;
        }

        /// <summary>
        /// Builds the window caption. For example, a versioned project "Shop" on branch line "main"
        /// gives "Shop (main) - &lt;application title&gt; - &lt;project file path&gt;"; with no
        /// project open, the caption is the bare application title.
        /// </summary>
        public void UpdateTitle()
        {
            string title = modelerGui.GetApplicationTitle();
            if (modelerGui.Project != null)
            {
                string projectName = modelerGui.Project.Name;
                if (modelerGui.Project.IsVersioned)
                {
                    projectName += " (" + modelerGui.Project.RevLocation.Line.Caption + ")";
                }
                title = string.Format("{0} - {1} - {2}", projectName, title, modelerGui.Project.FilePath);
            }
            Text = title;
        }
        /// <summary>
        /// Needs an open project, and needs a RunMenuProvider among the registered menu providers,
        /// since First throws InvalidOperationException when there is none.
        /// </summary>
        public void UpdateProjectSettingsUI()
        {
            PluginBase<MenuStripRegistry>.Instance.Providers.OfType<RunMenuProvider>().First().UpdateLocalRunConfigurations();
            UpdateLanguageSelector();
        }

        /// <summary>
        /// The handler is detached while the list is refilled, so that clearing the items and
        /// setting SelectedItem do not store a user choice or raise StructureChanged; it is
        /// reattached at the end.
        /// </summary>
        private void UpdateLanguageSelector()
        {
            cmbLanguage.SelectedIndexChanged -= cmbLanguage_SelectedIndexChanged;
            cmbLanguage.Items.Clear();
            foreach (Language l in modelerGui.Project.Settings.Languages)
            {
                cmbLanguage.Items.Add(l);
            }
            Language activeLanguage = GetActiveLanguage();
            cmbLanguage.SelectedItem = activeLanguage;
            // The active language is written directly here because the selection-changed handler
            // is detached and would not do it.
            modelerGui.Project.Settings.ActiveLanguage = activeLanguage;
            cmbLanguage.SelectedIndexChanged += cmbLanguage_SelectedIndexChanged;
        }

        private Language GetActiveLanguage()
        {
            // Find the active language using the following order:
            //  1) Project User Setting
            //  2) Project Default Language
            //  3) First Project Language

            ReadOnlyList<Language> projectLanguages = modelerGui.Project.Settings.Languages;
            // Example: the project has en_US and nl_NL with default nl_NL, and the stored user
            // choice is de_DE. The first lookup finds nothing, so nl_NL is chosen; without a
            // matching default it would be en_US, and a project with no languages yields null.
            return projectLanguages.FirstOrDefault(l => l.Code == modelerGui.Settings.GetCurrentLanguageCode(modelerGui.Project.FilePath)) ??
                   projectLanguages.FirstOrDefault(l => l.Code == modelerGui.Project.Settings.DefaultLanguageCode) ??
                   projectLanguages.FirstOrDefault();
        }

        /// <summary>
        /// Stores the choice per project, keyed by the project file path, makes it active, and
        /// raises StructureChanged so that views showing translated text refresh.
        /// </summary>
        void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            Language selectedLanguage = (Language)cmbLanguage.SelectedItem;
            if (selectedLanguage != null)
            {
                modelerGui.Settings.SetCurrentLanguageCode(modelerGui.Project.FilePath, selectedLanguage.Code);
                modelerGui.Project.Settings.ActiveLanguage = selectedLanguage;
                modelerGui.Project.RaiseStructureChanged();
            }
        }

        /// <summary>
        /// Runs the action directly on the UI thread; from any other thread, Invoke blocks until
        /// the UI thread has run it, and any exception from the action is thrown again to the
        /// caller.
        /// </summary>
        public void Execute(Action action)
        {
            if (!InvokeRequired)
                action();
            else
                Invoke(WrapActionWithRethrowHack(action));
        }

        /// <summary>
        /// Always queues the action with BeginInvoke and returns at once, even when called on the
        /// UI thread, so the action runs only after the current message has been handled.
        /// </summary>
        public void ExecuteAsync(Action action)
        {
            BeginInvoke(WrapActionWithRethrowHack(action));
        }

        /// <summary>
        /// Wraps the action so that an exception it throws passes through Rethrow before leaving
        /// the marshalled call.
        /// </summary>
        private static Action WrapActionWithRethrowHack(Action action)
        {
            return () =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Rethrow(ex);
                    }
                };
        }

        /// <summary>
        /// Calls the non-public PrepForRemoting method on the exception through reflection before
        /// throwing it again; on .NET Framework this keeps the stack trace of the original failure
        /// in the exception that is thrown again.
        /// </summary>
        private static void Rethrow(Exception ex)
        {
            typeof(Exception).GetMethod("PrepForRemoting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ex, new object[0]);
            throw ex;
        }

        /// <summary>
        /// Rebuilds the Recent Projects submenu from scratch on each call: one item per stored
        /// path, then a separator only if there was at least one project, then "Clear menu", which
        /// is disabled when the list is empty.
        /// </summary>
        public void UpdateRecentProjects()
        {
            mnuRecentProjects.DropDownItems.Clear();

            ReadOnlyList<string> recentProjects = ModelerGui.Instance.Settings.GetRecentProjects();
            foreach (string projectFilePath in recentProjects)
            {
                // Each lambda captures its own projectFilePath, because a foreach variable is new
                // on each pass, so every item opens and shows its own path.
                ToolStripMenuItem menuItem = new ToolStripMenuItem(ModelerGui.GetRecentProjectText(projectFilePath), null,
                                                                   (s, e) => new ProjectOpener().OpenRecentProject(projectFilePath));
                // Hovering an entry shows its full path in the status bar; leaving it passes an
                // empty string, which SetStatusText turns back into "Ready".
                menuItem.MouseEnter += (s, e) => this.SetStatusText(projectFilePath);
                menuItem.MouseLeave += (s, e) => this.SetStatusText("");
                mnuRecentProjects.DropDownItems.Add(menuItem);
            }
            if (mnuRecentProjects.DropDownItems.Count > 0)
            {
                mnuRecentProjects.DropDownItems.Add(new ToolStripSeparator());
            }

            ToolStripMenuItem menuClearRecentProjects = new ToolStripMenuItem("Clear menu",
                                                                              null,
                                                                              (s, e) => ModelerGui.Instance.Settings.ClearRecentProjects());

            menuClearRecentProjects.Enabled = recentProjects.Count > 0;
            mnuRecentProjects.DropDownItems.Add(menuClearRecentProjects);

            // Relies on ShowStartPage having already created startPageTab, as InitGUI does before
            // calling this method.
            startPageTab.UpdateRecentProjects();
        }

        /// <summary>
        /// Tracks which editor tab is active and tells ModelerGui whether the active tab really
        /// changed.
        /// </summary>
        void sandDockManager_DockControlActivated(object sender, DockControlEventArgs e)
        {
            if (!RaiseTabChangedEvents)
                return;

            // The previous value is kept so that a real switch between editors can be told apart
            // from focus coming back to the same editor.
            var lastActive = activeEditorTab;

            // For any tabbed document this sets activeEditorTab to the tab as EditorTab, so a
            // non-editor document such as the start page sets it to null; activating a panel
            // leaves it unchanged.
            if (e.DockControl is TabbedDocument)
                activeEditorTab = e.DockControl as EditorTab;
            
            if (e.DockControl is UserTabbedDocument)
            {
                // "properties" and "tab changed" events should not occur at the same time, because there is a cross reference problem
                modelerGui.UpdateForActiveTab((previousDockControl != propertiesDock) || lastActive != activeEditorTab);

                // Example: an editor is active, the user clicks the properties panel and then
                // comes back to the same editor. previousDockControl is propertiesDock and the
                // editor is unchanged, so UpdateForActiveTab gets false and no document-changed
                // event is raised; switching to a different editor passes true and raises the
                // event.
                if (lastActive != activeEditorTab)
                    modelerGui.RaiseActiveDocumentChanged();
            }
            else
                modelerGui.UpdateForActiveTab(false);

            // Remembered so that the next activation can see whether it follows the properties
            // panel.
            previousDockControl = e.DockControl; 
        }

        /// <summary>
        /// Gives a hosted ModelerDockControl the chance to cancel the close first, then asks the
        /// user about unsaved changes in an editor tab, and cancels the close if the user aborts.
        /// </summary>
        void sandDockManager_DockControlClosing(object sender, DockControlClosingEventArgs e)
        {
            TD.SandDock.DockableWindow dockableWindow = e.DockControl as TD.SandDock.DockableWindow;
            if (dockableWindow != null)
            {
                // Only the first ModelerDockControl child of the window is asked; windows without
                // one close without this check.
                ModelerDockControl dockControl = dockableWindow.Controls.OfType<ModelerDockControl>().FirstOrDefault();
                if (dockControl != null)
                {
                    var args = new CancelEventArgs();
                    dockControl.RaiseDockClosing(args);
                    e.Cancel = args.Cancel;
                }
            }

            var editorTab = e.DockControl as EditorTab;
            if (editorTab == null)
                return;

            // The save-or-discard prompt is skipped during CloseAllTabsBut, which has already
            // asked once for all the editors.
            if (!dontDoSaveOrDiscardDuringCloseEvent)
            {
                TabbedEditorControl c = editorTab.TabbedControl as TabbedEditorControl;
                if (c != null && !c.SaveOrDiscardChanges())
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Clearing the field here makes GetActiveTab return null until another editor is
            // activated.
            if (editorTab == activeEditorTab)
                activeEditorTab = null;
        }

        /// <summary>
        /// Only modeler tabs and dockable windows get a menu; for any other dock control
        /// CreateContextMenuStrip returns null and nothing is shown.
        /// </summary>
        void sandDockManager_ShowControlContextMenu(object sender, ShowControlContextMenuEventArgs e)
        {
            ContextMenuStrip contextMenuStrip = CreateContextMenuStrip(e.DockControl);
            if (contextMenuStrip != null)
                contextMenuStrip.Show(e.DockControl, e.Position);
        }

        /// <summary>
        /// Startup work that needs a visible window: bring the form to the front, set up
        /// certificate handling, try an automatic sign-in, then process the command-line arguments,
        /// skipping the first entry, which is the executable path, and passing on whether sign-in
        /// succeeded.
        /// </summary>
        void WindowsGUI_Shown(object sender, EventArgs e)
        {
            Activate();

            CertificateHandling.Init();

            var autoSignedIn = modelerGui.MxIDConnector.EnsureSignedIn(true);

            var commandLineHandler = new CommandLineHandler(new ProjectOpener(), new DialogsAdapter());
            commandLineHandler.HandleCommandLineOptions(autoSignedIn, Environment.GetCommandLineArgs().Skip(1));
        }

        /// <summary>
        /// If closing the project is refused, for example because the user cancels a save prompt,
        /// the form stays open and the settings are not saved.
        /// </summary>
        void MainGUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!modelerGui.CloseProject(true))
            {
                e.Cancel = true;
                return;
            }

            SaveSettings();
        }

        void mnuViewConnector_Click(object sender, EventArgs e)
        {
            ActivateDock(connectorDock);
        }

        void mnuViewToolbox_Click(object sender, EventArgs e)
        {
            ActivateDock(toolboxDock);
        }

        void mnuViewStories_Click(object sender, System.EventArgs e)
        {
            ActivateDock(storiesDock);
        }

        /// <summary>
        /// Opening with OnScreenActivate also reopens a panel the user closed, so the View menu
        /// entries always bring their panel back.
        /// </summary>
        private static void ActivateDock(TD.SandDock.DockControl dock)
        {
            dock.Open(WindowOpenMethod.OnScreenActivate);
        }

        void mnuViewDocumentation_Click(object sender, EventArgs e)
        {
            ActivateDock(documentationDock);
        }
        void mnuViewErrorList_Click(object sender, EventArgs e)
        {
            ActivateDock(errorsDock);
        }
        void mnuViewFindResults1_Click(object sender, EventArgs e)
        {
            ActivateDock(findResults1Dock);
        }
        void mnuViewFindResults2_Click(object sender, EventArgs e)
        {
            ActivateDock(findResults2Dock);
        }
        void mnuViewBreakpoints_Click(object sender, EventArgs e)
        {
            ActivateDock(breakPointsDock);
        }
        void mnuViewProperties_Click(object sender, EventArgs e)
        {
            ActivateDock(propertiesDock);
        }
        void mnuViewProjectExplorer_Click(object sender, EventArgs e)
        {
            ActivateDock(projectExplorerDock);
        }
        void mnuViewConsole_Click(object sender, EventArgs e)
        {
            ActivateDock(consoleDock);
        }
        void mnuViewChanges_Click(object sender, EventArgs e)
        {
            ActivateDock(changesDock);
        }
        void mnuViewDebugger_Click(object sender, EventArgs e)
        {
            ActivateDock(debuggerDock);
        }
        void mnuViewVariables_Click(object sender, EventArgs e)
        {
            ActivateDock(variablesDock);
        }

        public void ActivatePropertiesDock()
        {
            ActivateDock(propertiesDock);
        }

        public void ActivateConsoleDock()
        {
            ActivateDock(consoleDock);
        }

        /// <summary>
        /// Variables is opened first and Debugger second, so both end up open in the bottom group
        /// with Debugger as the active tab.
        /// </summary>
        public void ActivateDebuggerDock()
        {
            ActivateDock(variablesDock);
            ActivateDock(debuggerDock);
        }

        /// <summary>
        /// Recomputes each editor tab caption from its control's TabTitle plus "*" when modified,
        /// so "Home" becomes "Home*"; a caption is assigned only when it differs, so unchanged tabs
        /// are left alone.
        /// </summary>
        public void UpdateTabTitles()
        {
            foreach (EditorTab tab in GetEditorTabs())
            {
                string text = tab.TabbedControl.TabTitle;

                TabbedEditorControl editorControl = tab.TabbedControl as TabbedEditorControl;
                if (editorControl != null)
                    text += editorControl.IsModified ? "*" : "";
                if (tab.Text != text)
                    tab.Text = text;
            }
        }

        /// <summary>
        /// Combines the project, the experimental-features flag and the log level chosen in the run
        /// menu; like UpdateProjectSettingsUI, it needs a registered RunMenuProvider.
        /// </summary>
        public Zenranix.M2EE.StartupInfo GetStartupInfo()
        {
            return new StartupInfoProvider(modelerGui.Project, ModelerGui.Instance.IncludeExperimentalFeatures,
                PluginBase<MenuStripRegistry>.Instance.Providers.OfType<RunMenuProvider>().First().GetLogLevel()).GetStartupInfo();
        }

        /// <summary>
        /// While a local server is alive, the run button shows the stop-and-run image and Stop is
        /// enabled; the sandbox entry follows the current sandbox setting, and the plugin items are
        /// then refreshed.
        /// </summary>
        public void UpdateDeploymentButtons(bool isLocalServerAlive)
        {
            runSplitButton.Image = isLocalServerAlive ? RunMenuProvider.StopAndRunImage : RunMenuProvider.RunImage;
            btnStop.Enabled = isLocalServerAlive;
            runInSandboxItem.Enabled = RunProjectPlugin.Instance.IsSandbox;

            UpdateMenuStripPlugins();
        }

        /// <summary>
        /// Empty or whitespace-only text shows "Ready"; other text is shown untrimmed. Text must
        /// not be null, since Trim is called on it.
        /// </summary>
        public void SetStatusText(string text)
        {
            statusLabel.Text = text.Trim() == "" ? "Ready" : text;
        }

        /// <summary>
        /// ModelerTab is checked before DockableWindow, so a tab gets the tab menu.
        /// </summary>
        ContextMenuStrip CreateContextMenuStrip(TD.SandDock.DockControl dockControl)
        {
            if (dockControl is ModelerTab)
                return CreateTabMenuStrip((ModelerTab) dockControl);
            if (dockControl is TD.SandDock.DockableWindow)
                return CreateDockMenuStrip((TD.SandDock.DockableWindow) dockControl);
            return null;
        }

        /// <summary>
        /// Builds a fresh menu for each request; the check mark shows the window's current
        /// situation, and each entry moves it to floating, docked or document form, auto-hides it,
        /// or closes it.
        /// </summary>
        static ContextMenuStrip CreateDockMenuStrip(TD.SandDock.DockableWindow modelerDock)
        {
            var result = new SingleUseContextMenuStrip();
            var floatingMenu = new ToolStripMenuItem("Floating", null, (s, a) => modelerDock.OpenFloating()) {Checked = (modelerDock.DockSituation == DockSituation.Floating)};
            result.Items.Add(floatingMenu);
            var dockableMenu = new ToolStripMenuItem("Dockable", null, (s, a) => modelerDock.OpenDocked()) {Checked = (modelerDock.DockSituation == DockSituation.Docked)};
            result.Items.Add(dockableMenu);
            var documentMenu = new ToolStripMenuItem("Tabbed Document", null, (s, a) => modelerDock.OpenDocument(WindowOpenMethod.OnScreenActivate)) 
                                   {Checked = (modelerDock.DockSituation == DockSituation.Document)};
            result.Items.Add(documentMenu);
            result.Items.Add(new ToolStripSeparator());
            result.Items.Add("Auto Hide", null, (s, a) => modelerDock.Collapsed = true);
            result.Items.Add("Close", null, (s, a) => modelerDock.Close());
            return result;
        }

        /// <summary>
        /// Editor tabs get a Save entry that is enabled only when the editor is modified; both
        /// close-all entries go through CloseAllTabsBut, so unsaved editors are asked about once.
        /// </summary>
        ContextMenuStrip CreateTabMenuStrip(ModelerTab modelerTab)
        {
            SingleUseContextMenuStrip result = new SingleUseContextMenuStrip();

            TabbedEditorControl editorControl = (modelerTab as EditorTab)?.TabbedControl as TabbedEditorControl;
            if (editorControl != null)
            {
                ToolStripMenuItem menu = new ToolStripMenuItem("Save " + editorControl.TabTitle, imgSave, delegate { editorControl.Save(); });
                menu.Enabled = editorControl.IsModified;
                result.Items.Add(menu);
            }

            result.Items.Add(new ToolStripMenuItem("Close", null, (sender, args) => modelerTab.Close()));

            result.Items.Add(new ToolStripMenuItem("Close All But This", null, (sender, args) => CloseAllTabsBut(modelerTab)));

            result.Items.Add(new ToolStripMenuItem("Close All", null, (sender, args) => CloseAllTabsBut(null)));
            return result;
        }

        void mnuFullScreen_Click(object sender, EventArgs e)
        {
            ToggleFullScreen();
        }

        /// <summary>
        /// Full screen is represented only by the saved layout being non-null.
        /// </summary>
        bool IsFullScreen
        {
            get { return preFullScreenDockLayout != null; }
        }

        /// <summary>
        /// Entering full screen saves the live layout and closes all panels, while document tabs
        /// stay open because CloseAllDocks closes only the named panels; leaving full screen
        /// restores that layout and clears the field.
        /// </summary>
        void ToggleFullScreen()
        {
            if (!IsFullScreen)
            {
                preFullScreenDockLayout = sandDockManager.GetLayout();
                CloseAllDocks();
            }
            else
            {
                sandDockManager.SetLayout(preFullScreenDockLayout);
                preFullScreenDockLayout = null;
            }
            mnuFullscreen.Checked = IsFullScreen;
        }

        /// <summary>
        /// Closes every panel while activation handling is switched off; the finally block turns it
        /// back on even if a Close throws.
        /// </summary>
        void CloseAllDocks()
        {
            try
            {
                RaiseTabChangedEvents = false;

                projectExplorerDock.Close();
                storiesDock.Close();
                changesDock.Close();
                errorsDock.Close();
                documentationDock.Close();
                findResults1Dock.Close();
                findResults2Dock.Close();
                consoleDock.Close();
                breakPointsDock.Close();
                debuggerDock.Close();
                variablesDock.Close();
                propertiesDock.Close();
                connectorDock.Close();
                toolboxDock.Close();

            }
            finally
            {
                RaiseTabChangedEvents = true;
            }
        }

        void mnuNewProject_Click(object sender, EventArgs e)
        {
            ProjectCreator.NewProject(null, false);
        }

        void mnuOpenProject_Click(object sender, EventArgs e)
        {
            new ProjectOpener().OpenProject(null);
        }

        void mnuCloseProject_Click(object sender, EventArgs e)
        {
            modelerGui.CloseProject(false);
        }

        void mnuNewDocument_Click(object sender, EventArgs e)
        {
            modelerGui.MenuFileNewDocument();
        }

        void mnuClose_Click(object sender, EventArgs e)
        {
            modelerGui.MenuFileClose();
        }

        void mnuSave_Click(object sender, EventArgs e)
        {
            modelerGui.MenuFileSave();
        }

        void mnuSaveAll_Click(object sender, EventArgs e)
        {
            modelerGui.MenuFileSaveAll();
        }

        void mnuCloseAll_Click(object sender, EventArgs e)
        {
            modelerGui.MenuFileCloseAll();
        }

        void mnuUndo_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditUndo();
        }

        void mnuRedo_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditRedo();
        }

        void mnuCut_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditCut();
        }

        void mnuCopy_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditCopy();
        }

        void mnuPaste_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditPaste();
        }

        void mnuDelete_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditDelete();
        }

        void mnuFind_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditFind();
        }

        void mnuFindAdvanced_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditFindAdvanced();
        }

        void mnuDeploy_Click(object sender, EventArgs e)
        {
            modelerGui.MenuProjectDeploy(true);
        }

        /// <summary>
        /// Runs in whatever run mode is currently active; the drop-down entries below set the mode
        /// first, and the RunModeChanged handler then relabels this button.
        /// </summary>
        void runSplitButton_ButtonClick(object sender, EventArgs e)
        {
            modelerGui.MenuProjectRun();
        }

        void btnRunInSandbox_Click(object sender, EventArgs e)
        {
            RunProjectPlugin.Instance.ActiveRunMode = ProjectRunMode.Sandbox;
            modelerGui.MenuProjectRun();
        }

        void btnRunLocally_Click(object sender, EventArgs e)
        {
            RunProjectPlugin.Instance.ActiveRunMode = ProjectRunMode.Locally;
            modelerGui.MenuProjectRun();
        }

        void mnuStop_Click(object sender, EventArgs e)
        {
            modelerGui.MenuProjectStop();
        }

        void mnuHelpContents_Click(object sender, EventArgs e)
        {
            modelerGui.MenuHelpContents();
        }

        void mnuHelpHelp_Click(object sender, EventArgs e)
        {
            modelerGui.MenuHelpHelp();
        }

        void mnuGettingStarted_Click(object sender, EventArgs e)
        {
            ShowGetStarted();
        }

        void mnuAskAQuestion_Click(object sender, EventArgs e)
        {
            modelerGui.MenuHelpAskAQuestion();
        }

        /// <summary>
        /// Returns the controls in the order GetDockControls reports the editor tabs.
        /// </summary>
        public List<TabbedControl> GetTabbedControls()
        {
            return GetEditorTabs().ConvertAll(tab => tab.TabbedControl);
        }

        public List<TabbedEditorControl> GetTabbedEditorControls()
        {
            List<TabbedEditorControl> result = new List<TabbedEditorControl>();
            foreach (TabbedControl tabbedControl in GetTabbedControls())
            {
                TabbedEditorControl editorControl = tabbedControl as TabbedEditorControl;
                if (editorControl != null)
                    result.Add(editorControl);
            }
            return result;
        }

        /// <summary>
        /// Returns null when no editor tab is active, for example after the active one was closed
        /// or a non-editor document was activated.
        /// </summary>
        public TabbedControl GetActiveTab()
        {
            if (activeEditorTab != null)
                return activeEditorTab.TabbedControl;
            return null;
        }

        public TabbedEditorControl GetActiveTabbedEditorControl()
        {
            return GetActiveTab() as TabbedEditorControl;
        }

        /// <summary>
        /// Restores the window bounds, maximized state and close-button style from the settings,
        /// then makes sure the window can be reached on a screen.
        /// </summary>
        void LoadSettings()
        {
            Location = ModelerGui.Instance.Settings.MainFormLocation;
            Size = ModelerGui.Instance.Settings.MainFormSize;
            WindowState = ModelerGui.Instance.Settings.MainFormMaximized ? FormWindowState.Maximized : FormWindowState.Normal;

            bool shownOnAScreen = false;
            foreach (Screen screen in Screen.AllScreens)
            {
                Rectangle area = screen.WorkingArea;
                // Example: with a single 1920x1080 screen and a saved location of (3000, 100), no
                // working area contains the 20x20 box at that location, so the window moves to the
                // primary screen's top-left corner.
                if (area.Contains(new Rectangle(Location, new Size(20, 20)))) // Check if TOPLEFT is in working area of screen
                {
                    shownOnAScreen = true;
                    break;
                }
            }
            if (!shownOnAScreen)
            {
                Location = Screen.PrimaryScreen.Bounds.Location;
            }
            IntegralClose = ModelerGui.Instance.Settings.IntegralClose;
        }

        /// <summary>
        /// Saves the window bounds, the maximized flag and the rest of the settings; a minimized
        /// window is stored as not maximized, with its restore bounds.
        /// </summary>
        void SaveSettings()
        {
            FormWindowState state = WindowState;
            if (state == FormWindowState.Normal)
            {    // If FormState is normal when the form is closed, just save its Location and Size
                ModelerGui.Instance.Settings.MainFormLocation = Location;
                ModelerGui.Instance.Settings.MainFormSize = Size;
            }
            else
            {          // If the FormState is not normal, the RestoreBounds property contains the forms last visible position
                ModelerGui.Instance.Settings.MainFormLocation = RestoreBounds.Location;
                ModelerGui.Instance.Settings.MainFormSize = RestoreBounds.Size;
            }
            ModelerGui.Instance.Settings.MainFormMaximized = (WindowState == FormWindowState.Maximized);

            ModelerSettingsManager.SaveSettings(modelerGui.Settings);
        }

        public bool CloseAllTabs()
        {
            return CloseAllTabsBut(null);
        }

        /// <summary>
        /// Asks once about all modified editors except the one being kept, which is null for Close
        /// All or when the kept tab is not an editor; if the user cancels, nothing is closed and
        /// false is returned.
        /// </summary>
        bool CloseAllTabsBut(ModelerTab tabToKeepOpen)
        {
            if (!modelerGui.SaveOrDiscardModifiedEditors((tabToKeepOpen as EditorTab)?.TabbedControl as TabbedEditorControl))
                return false;

            dontDoSaveOrDiscardDuringCloseEvent = true;
            try
            {
                // Every document in the document area is closed, including start page, app store
                // and plugin tabs, except the kept one.
                foreach (TD.SandDock.DockControl dockControl in sandDockManager.GetDockControls(DockSituation.Document))
                {
                    if (dockControl != tabToKeepOpen)
                        dockControl.Close();
                }
            }
            finally
            {
                dontDoSaveOrDiscardDuringCloseEvent = false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing when no open editor tab hosts the given control.
        /// </summary>
        public void CloseTab(TabbedControl editorControl)
        {
            EditorTab tab = FindTab(editorControl);
            tab?.Close();
        }

        public void ActivateTab(TabbedControl editorControl)
        {
            EditorTab tab = FindTab(editorControl);
            tab?.Activate();
        }

        /// <summary>
        /// Scans the open document tabs for the one whose TabbedControl is this exact instance, and
        /// returns null when there is none.
        /// </summary>
        EditorTab FindTab(TabbedControl nonModalView)
        {
            foreach (TD.SandDock.DockControl dockControl in sandDockManager.GetDockControls(DockSituation.Document))
            {
                EditorTab tab = dockControl as EditorTab;
                if (tab != null && tab.TabbedControl == nonModalView)
                    return tab;
            }
            return null;
        }

        /// <summary>
        /// Creates and opens a new EditorTab on every call, without looking for an existing tab
        /// that already shows the same control.
        /// </summary>
        public void OpenTab(TabbedControl editorControl)
        {
            new EditorTab(editorControl) { Manager = sandDockManager }.Open();
        }

        /// <summary>
        /// The chained assignments keep each menu item and its toolbar button in the same state;
        /// Delete has no toolbar button.
        /// </summary>
        public void UpdateCopyPasteButtons(bool cutEnabled, bool copyEnabled, bool pasteEnabled, bool deleteEnabled)
        {
            mnuCut.Enabled = btnCut.Enabled = cutEnabled;
            mnuCopy.Enabled = btnCopy.Enabled = copyEnabled;
            mnuPaste.Enabled = btnPaste.Enabled = pasteEnabled;
            mnuDelete.Enabled = deleteEnabled;
        }

        /// <summary>
        /// Central refresh of the enabled state of commands: plugin items first, then items that
        /// need an open project, then team items that need a versioned project, then export, run
        /// and close items.
        /// </summary>
        public void UpdateButtons(bool projectItemsEnabled, bool saveAllEnabled, bool closeEnabled, bool closeAllEnabled, bool isVersionedProject, bool isTrunk)
        {
            UpdateMenuStripPlugins();

            ListUtil.New<ToolStripItem>(
                mnuSyncProjectDirectory, 
                mnuCloseProject, 
                mnuCreateProjectPackage,
                mnuShowProjectDirectoryInExplorer,
                mnuDeployProject, 
                mnuCleanDeploymentDirectory,
                mnuCreateDeploymentArchive,
                cmbLanguage,
                mnuBatchReplace,
                mnuBatchTranslate,
                mnuLanguageOperations,
                mnuNew, 
                mnuFind, 
                txtFind, 
                btnFind,
                mnuGoToDocument,
                mnuNextFindResult, 
                mnuPreviousFindResult, 
                mnuNextError, 
                mnuPreviousError, 
                mnuFindAdvanced, 
                btnNewDocument, 
                mnuViewBreakpoints,
                mnuViewChanges, 
                mnuViewConnector, 
                mnuViewConsole, 
                mnuViewDebugger,
                mnuViewDocumentation, 
                mnuViewErrorList, 
                mnuViewFindResults1, 
                mnuViewFindResults2, 
                mnuViewProperties, 
                mnuViewProjectExplorer, 
                mnuViewStories,
                mnuViewToolbox,
                mnuViewVariables,
                mnuFullscreen, 
                mnuResetLayout,
                mnuTeamImport).ForEach(i => i.Enabled = projectItemsEnabled);

            // Team commands that act on an existing working copy follow isVersionedProject; the
            // upload command is in the list above instead, gated only by having a project open.
            ListUtil.New(
                mnuTeamUpdate, 
                mnuTeamCommit, 
                mnuTeamShowChangesOnDisk, 
                mnuTeamHistory,
                mnuAddDataSnapshot,
                mnuTeamReverseMerge,
                mnuTeamMerge).ForEach(i => i.Enabled = isVersionedProject);

            // Export is enabled only when the active editor implements ICreateImage, so with no
            // active editor both items are disabled.
            ListUtil.New<ToolStripItem>(mnuExportAsImage, btnExportAsImage).ForEach(i => i.Enabled = (GetActiveTabbedEditorControl() is ICreateImage));

            // With no project, Stop is simply disabled; otherwise the run and cloud controls are
            // recomputed from the run plugin.
            if (!projectItemsEnabled)
                btnStop.Enabled = false;
            else
                UpdateCloudAndRunControls();

            mnuClose.Enabled = closeEnabled;
            mnuCloseAll.Enabled = closeAllEnabled;
            mnuSaveAll.Enabled = btnSaveAll.Enabled = saveAllEnabled;
            runSplitButton.Enabled = projectItemsEnabled;
            // Matches the back colour that runSplitButton_EnabledChanged sets for the same enabled
            // state.
            runSplitButton.BackColor = projectItemsEnabled ? Color.FromArgb(162, 204, 55) : SystemColors.AppWorkspace;
        }

        /// <summary>
        /// The sandbox run entry and cloud deployment are mutually exclusive: in sandbox mode the
        /// first is enabled and the second disabled, and the other way round.
        /// </summary>
        private void UpdateCloudAndRunControls()
        {
            bool inSandboxMode = RunProjectPlugin.Instance.IsSandbox;
            runInSandboxItem.Enabled = inSandboxMode;

            mnuDeployToCloud.Enabled = !inSandboxMode;

            PluginBase<MenuStripRegistry>.Instance.Providers.OfType<RunMenuProvider>().First().Update();
        }

        /// <summary>
        /// Any mode other than Locally is shown as sandbox; the button copies the chosen entry's
        /// text and image, and its tooltip becomes, for example, "Run Locally (F5)".
        /// </summary>
        private void OnRunModeChanged(ProjectRunMode runMode)
        {
            if (runMode == ProjectRunMode.Locally)
            {
                runSplitButton.Text = runLocallyItem.Text;
                runSplitButton.ToolTipText = $"{runLocallyItem.Text} (F5)";
                runSplitButton.Image = runLocallyItem.Image;
            }
            else
            {
                runSplitButton.Text = runInSandboxItem.Text;
                runSplitButton.ToolTipText = $"{runInSandboxItem.Text} (F5)";
                runSplitButton.Image = runInSandboxItem.Image;
            }
        }

        /// <summary>
        /// Asks every menu and toolbar plugin provider added in InitMenuStripPlugins to refresh its
        /// items.
        /// </summary>
        private static void UpdateMenuStripPlugins()
        {
            foreach (var provider in PluginBase<MenuStripRegistry>.Instance.Providers)
            {
                provider.Update();
            }

            foreach (var provider in PluginBase<ToolStripRegistry>.Instance.Providers)
            {
                provider.Update();
            }
        }

        /// <summary>
        /// With no active editor, Save, Undo and Redo are all disabled and their captions reset.
        /// Otherwise Save follows IsModified, and Undo and Redo are enabled only while the editor
        /// has focus and can handle the action.
        /// </summary>
        public void UpdateUndoButtons(TabbedEditorControl activeEditor)
        {
            if (activeEditor == null)
            {
                btnSave.Enabled = mnuSave.Enabled = btnUndo.Enabled = mnuUndo.Enabled = btnRedo.Enabled = mnuRedo.Enabled = false;
                btnUndo.ToolTipText = "Undo";
                mnuUndo.Text = "&Undo";
                btnRedo.ToolTipText = "Redo";
                mnuRedo.Text = "&Redo";
                return;
            }

            btnSave.Enabled = mnuSave.Enabled = activeEditor.IsModified;

            btnUndo.Enabled = mnuUndo.Enabled = activeEditor.ContainsFocus && activeEditor.CanHandleEditAction(EditAction.Undo);
            string undoDescription = activeEditor.Document.UndoManager.UndoDescription;
            // The undo description is appended to the caption and Trim removes the trailing space
            // when it is empty: "Move entity" gives "Undo Move entity", an empty description gives
            // "Undo".
            btnUndo.ToolTipText = ("Undo " + undoDescription).Trim();
            mnuUndo.Text = ("&Undo " + undoDescription).Trim();

            btnRedo.Enabled = mnuRedo.Enabled = activeEditor.ContainsFocus && activeEditor.CanHandleEditAction(EditAction.Redo);
            string redoDescription = activeEditor.Document.UndoManager.RedoDescription;
            btnRedo.ToolTipText = ("Redo " + redoDescription).Trim();
            mnuRedo.Text = ("&Redo " + redoDescription).Trim();
        }

        void mnuExportAsImage_Click(object sender, EventArgs e)
        {
            // May pass null when no editor is active; UpdateButtons enables these commands only
            // when the active editor supports image export.
            TabbedEditorControl control = GetActiveTabbedEditorControl();
            ImportExport.ExportAsImage(control);
        }

        void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        void mnuAbout_Click(object sender, EventArgs e)
        {
            WpfUtil.ShowDialog(this, new WindowsGui.AboutWindow(Zenranix.Modeler.Main.ModelerVersion.GetDisplayVersion()));
        }

        void btnHelp_Click(object sender, EventArgs e)
        {
            modelerGui.MenuHelpHelp();
        }

        void mnuNextError_Click(object sender, EventArgs e)
        {
            modelerGui.NextError();
        }

        void mnuPreviousError_Click(object sender, EventArgs e)
        {
            modelerGui.PreviousError();
        }

        void toolbarFind_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditFind();
        }

        /// <summary>
        /// Searches for the toolbar text with both boolean options off, then returns focus to the
        /// box so the user can refine the search.
        /// </summary>
        void FindFromToolbar()
        {
            FindDialog.PerformSearch(txtFind.Text, false, false, null);
            txtFind.Focus();
        }

        /// <summary>
        /// Reacts only to Enter while a project is open; an empty box shows a hint and leaves the
        /// key unhandled, while a search marks the key handled.
        /// </summary>
        void cmbFind_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (modelerGui.Project != null && e.KeyChar == '\r')
            {
                if (String.IsNullOrEmpty(txtFind.Text))
                {
                    Dialogs.Info("Type the text that you want to find in this box and then press enter.");
                    return;
                }
                FindFromToolbar();
                e.Handled = true;
            }
        }

        /// <summary>
        /// When the box is left empty, the grey placeholder comes back, which cmbFind_Enter
        /// recognises by its colour.
        /// </summary>
        void cmbFind_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtFind.Text))
            {
                txtFind.ForeColor = cmbFindGrayedColor;
                txtFind.Text = cmbFindOriginalText;
            }
        }

        /// <summary>
        /// Refreshes the state for the active tab, then clears the box only when it still shows the
        /// grey placeholder, so text the user typed stays.
        /// </summary>
        void cmbFind_Enter(object sender, EventArgs e)
        {
            modelerGui.UpdateForActiveTab(true);
            if (txtFind.ForeColor.Equals(cmbFindGrayedColor))
            {
                txtFind.ForeColor = Color.Black;
                txtFind.Text = "";
            }
        }

        /// <summary>
        /// Next and previous always step through Find Results 1, reached through
        /// ModelerGui.MainForm, never through Find Results 2.
        /// </summary>
        private void nextFindResultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            modelerGui.MainForm.FindResults1Control.NextFindResult();
        }

        private void previousFindResultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            modelerGui.MainForm.FindResults1Control.PreviousFindResult();
        }

        /// <summary>
        /// Opens the app store at its top level, with no subcategory and with all privacy types.
        /// </summary>
        private void mnuAppStore_Click(object sender, EventArgs e)
        {
            ShowAppStore(null, PrivacyType.All);
        }

        private void mnuSyncPluginDirectory_Click(object sender, EventArgs e)
        {
            modelerGui.MenuProjectSyncPluginDirectory();
        }

        private void mnuStartPage_Click(object sender, EventArgs e)
        {
            ShowStartPage();
        }

        private void mnuCreateDeploymentArchive_Click(object sender, EventArgs e)
        {
            modelerGui.MenuProjectCreateDeploymentArchive();
        }

        private void mnuShowProjectDirectoryInExplorer_Click(object sender, EventArgs e)
        {
            modelerGui.MenuProjectShowProjectDirectoryInExplorer();
        }

        private void mnuCleanDeploymentDirectory_Click(object sender, EventArgs e)
        {
            modelerGui.MenuCleanDeploymentDirectory();
        }
        
        private void mnuBatchTranslate_Click(object sender, EventArgs e)
        {
            modelerGui.MenuToolsBatchTranslate();
        }

        private void mnuBatchReplace_Click(object sender, EventArgs e)
        {
            modelerGui.MenuToolsBatchReplace();
        }

        private void mnuLanguageOperations_Click(object sender, EventArgs e)
        {
            modelerGui.MenuToolsLanguageOperations();
        }

        /// <summary>
        /// Shows a one-off menu of the windows SandDock lists; clicking an entry activates that
        /// window, and the active editor tab is shown in bold.
        /// </summary>
        void sandDockManager_ShowActiveFilesList(object sender, ActiveFilesListEventArgs e)
        {
            SingleUseContextMenuStrip menu = new SingleUseContextMenuStrip();

            Array.ForEach(e.Windows, w =>
                                     {
                                         var newItem = (ToolStripMenuItem) menu.Items.Add(w.TabText, GetDocumentImageFromDockControl(w),
                                                                                          (s, e2) => ActivateDock(w));
                                         if (activeEditorTab == w)
                                             newItem.Font = new Font(newItem.Font, FontStyle.Bold);
                                     });

            menu.Show(e.Control, e.Position);
        }

        /// <summary>
        /// Editor tabs show the registry image of the object they view, app store tabs show the
        /// cart image, and everything else gets no image.
        /// </summary>
        static Image GetDocumentImageFromDockControl(TD.SandDock.DockControl dockControl)
        {
            if (dockControl is EditorTab)
                return ImageRegistry.Get(((EditorTab) dockControl).TabbedControl.ViewedObject);
            if (dockControl is AppStoreTab)
                return Resources.cart;
            return null;
        }

        void mnuPreferences_Click(object sender, EventArgs e)
        {
            modelerGui.MenuEditPreferences();
        }

        /// <summary>
        /// Passes straight through to the dock manager; LoadSettings sets it from the saved
        /// settings.
        /// </summary>
        public bool IntegralClose
        {
            get { return sandDockManager.IntegralClose; }
            set { sandDockManager.IntegralClose = value; }
        }

        /// <summary>
        /// The control's parent must be a SandDock dock control; any other parent makes the cast
        /// throw.
        /// </summary>
        public void ActivateDock(ModelerDockControl dockControl)
        {
            ActivateDock((TD.SandDock.DockControl)dockControl.Parent);
        }

        /// <summary>
        /// TabText is read before Text changes and written back afterwards, so the tab caption
        /// keeps its value while the window title changes.
        /// </summary>
        public void SetDockTitle(ModelerDockControl dockControl, string title)
        {
            TD.SandDock.DockControl ownerDock = (TD.SandDock.DockControl)dockControl.Parent;
            string tabText = ownerDock.TabText;
            ownerDock.Text = title;
            ownerDock.TabText = tabText;
        }

        public void SetDockTabText(ModelerDockControl dockControl, string tabText)
        {
            TD.SandDock.DockControl ownerDock = (TD.SandDock.DockControl)dockControl.Parent;
            ownerDock.TabText = tabText;
        }

        public void SetProgressBarVisible(bool visible)
        {
            progressBar.Visible = visible;
        }

        /// <summary>
        /// Does nothing unless OpenAppStoreTab succeeds, which requires a signed-in user.
        /// </summary>
        public void ShowAppStore(MxSubcategory subCategory, PrivacyType privacyType)
        {
            if (OpenAppStoreTab())
            {
                appStoreTab.OpenSubCategory(subCategory);
                appStoreTab.SetPrivacyType(privacyType.ToAppStorePrivacyType());
            }
        }

        public void ShowAppStoreApp(string appId)
        {
            if (OpenAppStoreTab())
            {
                appStoreTab.OpenApp(appId);
            }
        }

        public void ShowAppStoreZenranixSsoModule()
        {
            if (OpenAppStoreTab())
            {
                appStoreTab.OpenZenranixSsoModule();
            }
        }

        /// <summary>
        /// Rejects a null argument through Validate, then reuses the open PluginTab whose Content
        /// is this same object, creating a new one only when none exists.
        /// </summary>
        public void ShowTab(ITabContent tabContent)
        {
            Zenranix.Modeler.Utility.Validate.ArgumentNotNull(tabContent, "tab");

            var tab = sandDockManager.GetDockControls().OfType<PluginTab>().FirstOrDefault(t => t.Content == tabContent);
            if (tab == null)
            {
                tab = new PluginTab(tabContent);
                tab.Manager = sandDockManager;
            }
            tab.Open();
        }

        /// <summary>
        /// Does nothing when no plugin tab shows the given content.
        /// </summary>
        public void CloseTab(ITabContent tabContent)
        {
            var dockableWindow = sandDockManager.GetDockControls().OfType<PluginTab>().FirstOrDefault(t => t.Content == tabContent);
            dockableWindow?.Close();
        }

        /// <summary>
        /// Flashes the window only while the application is not in the foreground.
        /// </summary>
        public void Flash()
        {
            if (!ApplicationUtil.ApplicationIsActivated())
            {
                FlashWindow.Flash(this);
            }
        }

        private bool OpenAppStoreTab()
        {
            // First check if logged in, otherwise AppStoreTab freaks out
            if (!modelerGui.MxIDConnector.EnsureSignedIn(false))
                return false;

            // The tab is reused until it is disposed, and only then is a new one created.
            if (appStoreTab == null || appStoreTab.IsDisposed)
            {
                appStoreTab = new AppStoreTab(PluginBase<AppStoreContainer>.Instance);
                appStoreTab.Manager = sandDockManager;
            }
            appStoreTab.Open();
            return true;
        }

        private void mnuCreateProjectPackage_Click(object sender, EventArgs e)
        {
            PackageExporter.ExportProject(modelerGui.Project);
        }

        /// <summary>
        /// Restores the layout captured by InitDockLayout at startup after the user confirms; the
        /// saved DockLayout setting changes only when a project later closes.
        /// </summary>
        private void mnuResetLayout_Click(object sender, EventArgs e)
        {
            if (!Dialogs.AskWarning("Do you really want to reset the layout of the dockable windows to factory defaults?"))
                return;

            sandDockManager.SetLayout(defaultDockLayout);
        }

        private void mnuImportProjectPackage_Click(object sender, EventArgs e)
        {
            ModelerGui.MenuFileImportProjectPackage();
        }

        private void mnuTeamUpdate_Click(object sender, EventArgs e)
        {
            RevUpdater.Update(modelerGui.Project);
        }

        private void mnuTeamCommit_Click(object sender, EventArgs e)
        {
            new RevCommitter(modelerGui.Project, false, "").Commit();
        }

        private void mnuTeamCheckout_Click(object sender, EventArgs e)
        {
            RevCheckouter.Checkout(null);
        }

        private void mnuTeamImport_Click(object sender, EventArgs e)
        {
            RevImporter.Import();
        }

        private void mnuTeamBranch_Click(object sender, EventArgs e)
        {
            BranchManagerForm.ShowDialog(modelerGui.Project);
        }

        private void mnuTeamMerge_Click(object sender, EventArgs e)
        {
            RevMerger.Merge(modelerGui.Project, MergeType.Normal);
        }

        /// <summary>
        /// Uses the same merge entry point as Merge, with the reversed merge type.
        /// </summary>
        private void mnuRevertCommittedChanges_Click(object sender, EventArgs e)
        {
            RevMerger.Merge(modelerGui.Project, MergeType.Reversed);
        }

        private void mnuTeamHistory_Click(object sender, EventArgs e)
        {
            new RevHistoryForm().Show(null);
        }

        private void mnuDeployToCloud_Click(object sender, EventArgs e)
        {
            modelerGui.MenuProjectDeployToCloud();
        }

        private void mnuLaunchpad_Click(object sender, EventArgs e)
        {
            modelerGui.OpenLaunchpad();
        }

        private void mnuDeveloperPortal_Click(object sender, EventArgs e)
        {
            modelerGui.OpenDeveloperPortal();
        }

        private void mnuShowChangesOnDisk_Click(object sender, EventArgs e)
        {
            RevChangesOnDiskForm.ShowDialog();
        }

        private void mnuMxIDUserName_Click(object sender, EventArgs e)
        {
            ModelerGui.Instance.OpenProfile();
        }

        private void mnuAddDataSnapshot_Click(object sender, EventArgs e)
        {
            ModelerGui.Instance.MenuTeamAddDataSnapshot();
        }

        private void mnuGoToDocument_Click(object sender, EventArgs e)
        {
            modelerGui.MenuGotoDocument();
        }

        private void mnuOpenLogFileDirectory_Click(object sender, EventArgs e)
        {
            // Naive approach to find the log-file directory.
            var fileTarget = NLog.LogManager.Configuration.AllTargets.OfType<NLog.Targets.FileTarget>().FirstOrDefault();
            if (fileTarget == null)
                return;
            // The file-name layout is rendered with a blank LogEventInfo, so layout parts that
            // take values from a log event get no event data; if no directory can be taken from
            // the path, nothing is opened.
            var renderedLogFilePath = fileTarget.FileName.Render(new NLog.LogEventInfo());
            var directory = System.IO.Path.GetDirectoryName(renderedLogFilePath);
            if (directory != null)
                ProcessUtil.OpenOnDesktop(directory);
        }

        /// <summary>
        /// Opening and closing the drop-down only flips the flag and recomputes the text colour.
        /// </summary>
        private void runSplitButton_DropDownOpened(object sender, EventArgs e)
        {
            runSplitButtonDropDownOpen = true;
            UpdateRunSplitButtonForeColor();
        }

        private void runSplitButton_DropDownClosed(object sender, EventArgs e)
        {
            runSplitButtonDropDownOpen = false;
            UpdateRunSplitButtonForeColor();
        }

        /// <summary>
        /// Draws the rounded border only while the button is enabled, not hovered and its drop-down
        /// closed, so the hover highlight is not drawn over.
        /// </summary>
        private void runSplitButton_Paint(object sender, PaintEventArgs e)
        {
            base.OnPaint(e);

            if (runSplitButton.Enabled && !runSplitButton.Selected && !runSplitButtonDropDownOpen)
            {
                // Example: with a clip rectangle of 121x22 at (0, 0), the outer rectangle is (0,
                // 0, 120, 21) and the inner one is (1, 1, 118, 19), leaving a two-line border
                // inside the button.
                Rectangle outer = new Rectangle(e.ClipRectangle.Location, e.ClipRectangle.Size - new Size(1, 1));
                Rectangle inner = new Rectangle(e.ClipRectangle.Location + new Size(1, 1), e.ClipRectangle.Size - new Size(3, 3));

                GraphicsUtil.DrawRoundedRectangle(e.Graphics, innerBorderPen, inner, 1);
                GraphicsUtil.DrawRoundedRectangle(e.Graphics, outerBorderPen, outer, 1);
            }
        }

        /// <summary>
        /// Removes the background image and switches to the workspace colour while disabled;
        /// UpdateButtons sets the same colours.
        /// </summary>
        private void runSplitButton_EnabledChanged(object sender, EventArgs e)
        {
            runSplitButton.BackgroundImage = runSplitButton.Enabled ? blankImage : null;
            runSplitButton.BackColor = runSplitButton.Enabled ? Color.FromArgb(162, 204, 55) : SystemColors.AppWorkspace;
        }

        private void runSplitButton_MouseEnter(object sender, EventArgs e)
        {
            runSplitButtonSelected = true;
            UpdateRunSplitButtonForeColor();
        }

        private void runSplitButton_MouseLeave(object sender, EventArgs e)
        {
            runSplitButtonSelected = false;
            UpdateRunSplitButtonForeColor();
        }

        /// <summary>
        /// Black text while hovered, dropped open or disabled, and white text only when the button
        /// is idle on its enabled background.
        /// </summary>
        private void UpdateRunSplitButtonForeColor()
        {
            runSplitButton.ForeColor = runSplitButtonSelected || runSplitButtonDropDownOpen || !runSplitButton.Enabled ? Color.Black : Color.White;
        }
    }
}
