/*
 * Builds the application's main menu bar and toolbar and keeps their items in step with the
 * modeler's state. The constructor resolves its services from the service locator and subscribes
 * to project, sign-in, run-mode, settings and active-editor events. Each of those handlers leads
 * into a few refresh routines: DisenableItems for enabled and checked states, UpdateMxIDStatus for
 * the sign-in items, UpdateRecentProjects for the recent-project submenu and
 * UpdateLanguageSelector for the language combo box. Most click handlers forward to a service or
 * to the main form, which is available only after Init has been called. The toolbar's find box
 * uses its text color to tell placeholder text from typed text.
 */
namespace Zenranix.Modeler.WindowsGui {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using Zenranix.Modeler.AppStoreConnector;
    using Zenranix.Modeler.AppStoreConnector.Proxies;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Core.Gui;
    using Zenranix.Modeler.Deployment;
    using Zenranix.Modeler.Main;
    using Zenranix.Modeler.Main.FileSystems;
    using Zenranix.Modeler.Packages;
    using Zenranix.Modeler.ProjectHandling.Packages;
    using Zenranix.Modeler.Runners;
    using Zenranix.Modeler.Settings;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Texts;
    using Zenranix.Modeler.UserManagement;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.VersionControl;
    using Zenranix.Modeler.VersionControl.Branches;
    using Zenranix.Modeler.WindowsGui.Dashboard;
    using Zenranix.Modeler.WindowsGui.ProjectManagement;
    using Zenranix.Modeler.UIFramework;
    using NLog;

    /// <summary>
    /// User control that stacks a menu strip and a tool strip; every use of the main form goes
    /// through the mainForm field, so the handlers that use it need Init to have run first.
    /// </summary>
    public class MainMenuStrip : UserControl {

        private readonly IModelerGui modelerGui;
        private readonly IRevCheckouter revCheckouter;
        private readonly IRevUploader revUploader;
        private readonly IRevUpdater revUpdater;
        private readonly IRevMerger revMerger;
        private readonly IProjectPackageExporter projectPackageExporter;
        private readonly IProjectPackageImporter projectPackageImporter;
        private readonly ISignInManager signInManager;
        private readonly IFindAdvancedDialogManager findAdvancedDialogManager;
        private readonly IProjectOpenerUI projectOpenerUI;
        private readonly IGuiThreadExecutor guiThreadExecutor;
        private readonly ITextContainerProvider textContainerProvider;
        private readonly ILanguageOperationsDialog languageOperationsDialog;
        private readonly IDashboardManager dashboardManager;
        private readonly IProjectManager projectManager;
        private readonly IRunProfileManager runProfileManager;
        private readonly IModelerSettingsManager modelerSettingsManager;
        private readonly IApplicationManager applicationManager;
        /// <summary>
        /// Placeholder text read from the designer-set txtFind.Text in the constructor;
        /// txtFind_Leave puts it back when the box is left empty.
        /// </summary>
        private readonly string txtFindOriginalText;

        /// <summary>
        /// Set by Init and null until then; DisenableItems treats null as having no editors and
        /// disables every editor-dependent item.
        /// </summary>
        private IMainForm mainForm;

        /// <summary>
        /// Name of the only property SetBackgroundColor reacts to; calls for any other property
        /// return at once.
        /// </summary>
        public const string BACKGROUND_COLOR_PROPERTY_NAME = "Background";

        /// <summary>
        /// Editor whose undo manager currently has OnIsModifiedChanged attached, kept so the
        /// subscription can be removed when another editor becomes active.
        /// </summary>
        private TabbedEditorControl previousEditor;

        /// <summary>
        /// The text in the find field is displayed with this color when the field contains no focus.
        /// </summary>
        private readonly Color txtFindGrayedColor = Color.LightGray;

        public MainMenuStrip() {
            // Must run first, because the subscriptions and state updates below touch txtFind,
            // cmbLanguage and the menu items it creates.
            InitializeComponent();

            // Each service is resolved once here and held for the control's lifetime.
            this.modelerGui = DIContainer.ServiceLocator.Resolve<IModelerGui>();
            this.revCheckouter = DIContainer.ServiceLocator.Resolve<IRevCheckouter>();
            this.revUploader = DIContainer.ServiceLocator.Resolve<IRevUploader>();
            this.revUpdater = DIContainer.ServiceLocator.Resolve<IRevUpdater>();
            this.revMerger = DIContainer.ServiceLocator.Resolve<IRevMerger>();
            this.projectPackageExporter = DIContainer.ServiceLocator.Resolve<IProjectPackageExporter>();
            this.projectPackageImporter = DIContainer.ServiceLocator.Resolve<IProjectPackageImporter>();
            this.signInManager = DIContainer.ServiceLocator.Resolve<ISignInManager>();
            this.findAdvancedDialogManager = DIContainer.ServiceLocator.Resolve<IFindAdvancedDialogManager>();
            this.projectOpenerUI = DIContainer.ServiceLocator.Resolve<IProjectOpenerUI>();
            this.guiThreadExecutor = DIContainer.ServiceLocator.Resolve<IGuiThreadExecutor>();
            this.textContainerProvider = DIContainer.ServiceLocator.Resolve<ITextContainerProvider>();
            this.languageOperationsDialog = DIContainer.ServiceLocator.Resolve<ILanguageOperationsDialog>();
            this.dashboardManager = DIContainer.ServiceLocator.Resolve<IDashboardManager>();
            this.projectManager = DIContainer.ServiceLocator.Resolve<IProjectManager>();
            this.runProfileManager = DIContainer.ServiceLocator.Resolve<IRunProfileManager>();
            this.modelerSettingsManager = DIContainer.ServiceLocator.Resolve<IModelerSettingsManager>();
            this.applicationManager = DIContainer.ServiceLocator.Resolve<IApplicationManager>();

            // Both sign-in events share one handler, because it rereads IsUserSignedIn instead of
            // relying on which event fired.
            this.signInManager.UserSignedIn += UpdateMxIDStatus;
            this.signInManager.UserSignedOut += UpdateMxIDStatus;
            this.projectManager.ProjectOpened += OnProjectOpened;
            this.projectManager.ProjectDocumentContentsChanged += OnProjectDocumentContentsChanged;
            this.projectManager.ProjectStructureChanged += OnProjectStructureChanged;
            this.projectManager.ProjectClosed += OnProjectClosed;
            // A change of run mode can change IsSandbox, which decides whether Deploy to cloud is
            // enabled, so all enabled states are recomputed.
            this.runProfileManager.RunModeChanged += delegate(ProjectRunMode runMode) {
                this.DisenableItems();
            };
            // The recent-project submenu is rebuilt from settings whenever that list changes.
            this.modelerSettingsManager.Settings.RecentProjectsChanged += UpdateRecentProjects;
            this.modelerGui.ActiveEditorChanged += OnActiveEditorChanged;

            // Read before anything edits the box, so it holds the designer's placeholder text.
            this.txtFindOriginalText = this.txtFind.Text;
            // The grayed color also marks that the box is showing the placeholder; txtFind_Enter
            // tests for exactly this color.
            this.txtFind.ForeColor = this.txtFindGrayedColor;

            // UpdateLanguageSelector adds Language objects, and this setting makes the combo box
            // show their DescriptionAndDefault property instead of ToString.
            this.cmbLanguage.ComboBox.DisplayMember = "DescriptionAndDefault";

            // Initial refresh while mainForm is still null, so the editor-dependent items start
            // disabled until Init runs.
            this.DisenableItems();
            this.UpdateMxIDStatus();
            this.UpdateRecentProjects();
        }

        /// <summary>
        /// Read-only access to the designer-created menu strip; SetBackgroundColor styles it
        /// through this property.
        /// </summary>
        public MenuStrip MenuStrip {
            get { return this.menuStrip; }
        }

        public ToolStripEx ToolStrip {
            get { return this.toolStrip; }
        }

        /// <summary>
        /// Supplies the main form that the view, tab and dock commands act on, applies the custom
        /// toolbar renderer, and refreshes the item states now that editor information is
        /// available.
        /// </summary>
        public void Init(IMainForm _mainForm) {
            this.mainForm = _mainForm;
            ToolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);

            DisenableItems();
        }

        /// <summary>
        /// Property-change callback that handles only the Background property; its value must be a
        /// WPF SolidColorBrush, because the cast throws InvalidCastException for any other type.
        /// </summary>
        public void SetBackgroundColor(object host, string propertyname, object value) {
            if (propertyname != BACKGROUND_COLOR_PROPERTY_NAME) {
                return;
            }

            System.Windows.Media.Color color = ((System.Windows.Media.SolidColorBrush) value).Color;
            // Copies the alpha, red, green and blue channels one by one from the WPF color into a
            // WinForms color; for example A=255, R=30, G=30, B=30 gives an opaque dark gray.
            Color drawingColor = Color.FromArgb(color.A, color.R, color.G, color.B);

            MenuStrip.BackColor = drawingColor;
            ToolStrip.BackColor = drawingColor;

            // Padding is set together with the color, so each Background call also resets the
            // spacing of both strips.
            MenuStrip.Padding = new Padding(2, 2, 2, 2);
            ToolStrip.Padding = new Padding(8, 0, 8, 1);
        }

        /// <summary>
        /// Opening a project enables the project items and loads that project's languages into the
        /// selector.
        /// </summary>
        private void OnProjectOpened(Zenranix.Modeler.Core.IProject project, bool isNewProject)
        {
            this.DisenableItems();
            UpdateLanguageSelector();
        }

        private void OnProjectDocumentContentsChanged(IDocument document)
        {
            // Only edits to a ProjectSettings document rebuild the language selector; changes to
            // any other document leave it alone.
            if (document is ProjectSettings)
                UpdateLanguageSelector();
        }

        private void OnProjectStructureChanged()
        {
            // A structure change rebuilds the selector, which also reapplies the stored language
            // choice through GetActiveLanguage.
            UpdateLanguageSelector();
        }

        /// <summary>
        /// After a close the project items are disabled and the recent list is rebuilt.
        /// </summary>
        private void OnProjectClosed(Zenranix.Modeler.Core.IProject p, bool c)
        {
            this.DisenableItems();
            UpdateRecentProjects();
            // The combo box is emptied while its handler stays attached; this is harmless because
            // the handler ignores a null selection.
            cmbLanguage.Items.Clear();
        }

        /// <summary>
        /// Moves the IsModifiedChanged subscription from the previous editor to the new one, so
        /// only the active document's modified flag drives the Save items.
        /// </summary>
        private void OnActiveEditorChanged(TabbedEditorControl editor) {
            if (this.previousEditor != null) {
                // Detaching from the old editor stops its modified-state changes from refreshing
                // the strip once it is no longer active.
                this.previousEditor.Document.UndoManager.IsModifiedChanged -= OnIsModifiedChanged;
            }

            // A null editor means no tab is active: nothing is attached, and the refresh below
            // disables the single-editor items.
            if (editor != null) {
                editor.Document.UndoManager.IsModifiedChanged += OnIsModifiedChanged;
            }

            this.previousEditor = editor;

            this.DisenableItems();
        }

        /// <summary>
        /// Editing or saving toggles the active document's modified flag, which enables or disables
        /// Save and Save All.
        /// </summary>
        private void OnIsModifiedChanged() {
            this.DisenableItems();
        }

        /// <summary>
        /// Recomputes the Enabled and Checked state of every managed item from the current project,
        /// run profile and main form; it only sets properties, so any event can call it again
        /// without side effects.
        /// </summary>
        private void DisenableItems() {
            // Callers such as event handlers may run on another thread; Invoke reruns this method
            // on the thread that owns the menu strip and waits for it to finish.
            if(this.menuStrip.InvokeRequired) {
                this.menuStrip.Invoke(new Action(DisenableItems));
                return;
            }

            // Read once, so every group below is judged against the same project.
            Zenranix.Modeler.Core.IProject project = this.projectManager.Project;

            var projectItems = new List<ToolStripItem>() {
                this.mnuSyncProjectDirectory,
                this.mnuCloseProject,
                this.mnuCreateProjectPackage,
                this.mnuShowProjectDirectoryInExplorer,
                this.mnuDeployProject,
                this.mnuCleanDeploymentDirectory,
                this.mnuCreateDeploymentArchive,
                this.mnuBatchReplace,
                this.mnuBatchTranslate,
                this.mnuLanguageOperations,
                this.mnuNew,
                this.mnuFind,
                this.mnuGoToDocument,
                this.mnuNextFindResult,
                this.mnuPreviousFindResult,
                this.mnuNextError,
                this.mnuPreviousError,
                this.mnuFindAdvanced,
                this.mnuViewBreakpoints,
                this.mnuViewChanges,
                this.mnuViewConnector,
                this.mnuViewConsole,
                this.mnuViewDebugger,
                this.mnuViewDocumentation,
                this.mnuViewErrorList,
                this.mnuViewFindResults1,
                this.mnuViewFindResults2,
                this.mnuViewProperties,
                this.mnuViewProjectExplorer,
                this.mnuViewStories,
                this.mnuViewToolbox,
                this.mnuViewVariables,
                this.mnuViewGuidance,
                this.mnuFullscreen,
                this.mnuResetLayout,
                this.mnuTeamImport,
                this.btnNewDocument,
                this.btnFind,
                this.cmbLanguage,
                this.txtFind
            };
            // Every item in this list depends only on whether a project is open.
            projectItems.ForEach((i) => { i.Enabled = (project != null); });

            var teamItems = new List<ToolStripMenuItem>() {
                this.mnuTeamUpdate,
                this.mnuTeamCommit,
                this.mnuTeamShowChangesOnDisk,
                this.mnuTeamHistory,
                mnuAddDataSnapshot,
                this.mnuTeamReverseMerge,
                this.mnuTeamMerge
            };
            // Version-control items also need a versioned project; with no project, the null check
            // short-circuits before IsVersioned is read.
            teamItems.ForEach((i) => { i.Enabled = (project != null && project.IsVersioned); });

            // Cloud deployment is offered only for an open project that is not running in sandbox
            // mode.
            this.mnuDeployToCloud.Enabled = (project != null && !this.runProfileManager.IsSandbox);

            // Before Init there is no main form to ask about editors, so the editor-dependent
            // items are switched off and the method stops here.
            if (this.mainForm == null) {
                this.mnuFullscreen.Checked = false;

                var editorItems = new List<ToolStripItem>() {
                    this.mnuExportAsImage,
                    this.btnExportAsImage,
                    this.mnuClose,
                    this.mnuCloseAll,
                    this.mnuSaveAll,
                    this.btnSaveAll,
                    this.mnuSave,
                    this.btnSave
                };
                editorItems.ForEach((i) => { i.Enabled = false; });
                return;
            }

            TabbedEditorControl editor = this.mainForm.GetActiveTabbedEditorControl();
            List<TabbedEditorControl> editors = this.mainForm.GetTabbedEditorControls();

            this.mnuFullscreen.Checked = this.mainForm.IsFullScreen;

            // Export as image needs an editor that implements ICreateImage; an is-test on null is
            // false, so having no active editor also disables it.
            this.mnuExportAsImage.Enabled = (editor is ICreateImage);
            this.mnuClose.Enabled = (editor != null);
            // Example: two open tabs, one of them modified, with the unmodified one active, gives
            // Close and Close All enabled, Save disabled and Save All enabled.
            this.mnuCloseAll.Enabled = editors.Any();
            this.mnuSaveAll.Enabled = editors.Any(c => c.IsModified);
            this.mnuSave.Enabled = (editor != null && editor.IsModified);

            // The toolbar buttons use the same conditions as their menu counterparts.
            this.btnExportAsImage.Enabled = (editor is ICreateImage);
            this.btnSave.Enabled = (editor != null && editor.IsModified);
            this.btnSaveAll.Enabled = editors.Any(c => c.IsModified);
        }

        /// <summary>
        /// Switches the sign-in item between its sign-in and sign-out texts and shows or hides the
        /// user-name item.
        /// </summary>
        private void UpdateMxIDStatus() {
            // When called from a thread other than the control's own, the update is passed to the
            // UI thread with Invoke.
            if (this.InvokeRequired) {
                this.Invoke(new Action(this.UpdateMxIDStatus));
                return;
            }

            if (this.signInManager.IsUserSignedIn) {
                this.mnuMxIDUserName.Text = this.signInManager.SignedInUser.UserName;
                this.mnuMxIDUserName.Visible = true;
                this.mnuMxID.Text = "Sign out";
                this.mnuMxID.ToolTipText = "Sign out of the Zenranix App Platform";
            }
            else {
                // When signed out, the user-name item is hidden rather than cleared, so its old
                // text stays until the next sign-in replaces it.
                this.mnuMxIDUserName.Visible = false;
                this.mnuMxID.Text = "Sign in";
                this.mnuMxID.ToolTipText = "Sign in to the Zenranix App Platform";
            }
        }

        /// <summary>
        /// Rebuilds the submenu from scratch on each call, so items never pile up across calls.
        /// </summary>
        private void UpdateRecentProjects() {
            this.mnuRecentProjects.DropDownItems.Clear();

            ModelerSettings modelerSettings = this.modelerSettingsManager.Settings;
            ReadOnlyList<string> recentProjects = modelerSettings.GetRecentProjects();

            // Recent project items, in order of appearance in the list of recent projects.
            foreach (string recentProject in recentProjects) {
                // Each handler captures its own recentProject value, because a foreach variable is
                // fresh on every iteration; each item therefore opens the project it was made for.
                var mnuItem = new ToolStripMenuItem(ModelerGui.GetRecentProjectText(recentProject), null, delegate(object s, EventArgs e)
                {
                    this.projectOpenerUI.OpenRecentProject(recentProject);
                });

                // While the pointer is over an item, the status bar shows the raw recent-project
                // entry behind the display text from GetRecentProjectText; leaving the item clears
                // it.
                mnuItem.MouseEnter += delegate(object s, EventArgs e)
                {
                    this.applicationManager.StatusText = recentProject;
                };
                mnuItem.MouseLeave += delegate(object s, EventArgs e)
                {
                    this.applicationManager.StatusText = "";
                };

                this.mnuRecentProjects.DropDownItems.Add(mnuItem);
            }

            // The separator is added only when at least one project item exists; three projects
            // give three items, a separator and the Clear item, while none gives only the Clear
            // item.
            if (this.mnuRecentProjects.DropDownItems.Count > 0)
                this.mnuRecentProjects.DropDownItems.Add(new ToolStripSeparator());

            var clearMenu = new ToolStripMenuItem("Clear menu", null, delegate(object s, EventArgs e)
            {
                // Uses the settings object read above rather than reading it again at click time.
                modelerSettings.ClearRecentProjects();
            });
            // Clear menu is disabled when there is nothing to clear.
            clearMenu.Enabled = recentProjects.Count > 0;
            this.mnuRecentProjects.DropDownItems.Add(clearMenu);
        }

        #region MenuStrip events

        #region File menu
        /// <summary>
        /// One item toggles between the two actions; its text and tooltip, set by UpdateMxIDStatus,
        /// show which action a click will take.
        /// </summary>
        private void mnuMxID_Click(object sender, EventArgs e) {
            if (this.signInManager.IsUserSignedIn) {
                this.signInManager.SignOut();
            } else {
                this.signInManager.SignIn();
            }
        }

        #region Connector
        /// <summary>
        /// Each View command brings its docked panel to the front through the main form's
        /// ActivateDock.
        /// </summary>
        private void mnuViewConnector_Click(object sender, EventArgs e)
        {
            this.mainForm.ActivateDock(this.mainForm.ConnectorControl);
        }
        #endregion

        #region Toolbox
        private void mnuViewToolbox_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.ToolboxControl);
        }
        #endregion

        #region Stories
        private void mnuViewStories_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.StoriesControl);
        }
        #endregion

        #region Documentation
        private void mnuViewDocumentation_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.DocumentationControl);
        }
        #endregion

        #region Error list
        private void mnuViewErrorList_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.ErrorListControl);
        }
        #endregion

        #region Find Results1
        private void mnuViewFindResults1_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.FindResults1Control);
        }
        #endregion

        #region Find Results2
        private void mnuViewFindResults2_Click(object sender, EventArgs e)
        {
            this.mainForm.ActivateDock(this.mainForm.FindResults2Control);
        }
        #endregion

        #region Breakpoints
        private void mnuViewBreakpoints_Click(object sender, EventArgs e)
        {
            this.mainForm.ActivateDock(this.mainForm.BreakpointsControl);
        }
        #endregion

        #region Properties
        private void mnuViewProperties_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.PropertiesControl);
        }
        #endregion

        #region Project explorer
        private void mnuViewProjectExplorer_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.ProjectExplorerControl);
        }
        #endregion

        #region Console
        private void mnuViewConsole_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.ConsoleControl);
        }
        #endregion

        #region Changes
        private void mnuViewChanges_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.RevStatusControl);
        }
        #endregion

        #region Debugger
        private void mnuViewDebugger_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.DebuggerControl);
        }
        #endregion

        #region Variables
        private void mnuViewVariables_Click(object sender, EventArgs e) {
            this.mainForm.ActivateDock(this.mainForm.VariablesControl);
        }
        #endregion

        #region Guidance
        /// <summary>
        /// The guidance panel has its own activation method rather than a control passed to
        /// ActivateDock.
        /// </summary>
        private void mnuViewGuidance_Click(object sender, EventArgs e) {
            this.mainForm.ActivateGuidanceDock();
        }
        #endregion

        #region Full screen
        /// <summary>
        /// After the toggle, DisenableItems reads IsFullScreen back, so the menu check mark matches
        /// the new state.
        /// </summary>
        private void mnuFullScreen_Click(object sender, EventArgs e) {
            this.mainForm.ToggleFullScreen();
            DisenableItems();
        }
        #endregion
        #endregion

        #region New project
        /// <summary>
        /// New Project opens the dashboard and switches it to the template chooser.
        /// </summary>
        private void mnuNewProject_Click(object sender, EventArgs e) {
            this.mainForm.ShowDashboard();
            this.dashboardManager.SwitchToTemplateChooser();
        }
        #endregion

        #region Open project
        private void mnuOpenProject_Click(object sender, EventArgs e) {
            this.projectOpenerUI.OpenProject(null);
        }
        #endregion

        #region Close project
        private void mnuCloseProject_Click(object sender, EventArgs e) {
            this.modelerGui.CloseProject(false);
        }
        #endregion

        #region New document
        private void mnuNewDocument_Click(object sender, EventArgs e) {
            this.modelerGui.CreateNewDocument();
        }
        #endregion

        #region Close
        /// <summary>
        /// Reads the active tab at click time and does nothing when no tab is active.
        /// </summary>
        private void mnuClose_Click(object sender, EventArgs e) {
            TabbedEditorControl editor = this.mainForm.GetActiveTabbedEditorControl();
            if (editor != null) {
                this.mainForm.CloseTab(editor);
            }
        }
        #endregion

        #region Save
        private void mnuSave_Click(object sender, EventArgs e) {
            this.modelerGui.SaveActiveEditor();
        }
        #endregion

        #region Save All
        private void mnuSaveAll_Click(object sender, EventArgs e) {
            this.modelerGui.SaveAllDocuments();
        }
        #endregion

        #region Close All
        private void mnuCloseAll_Click(object sender, EventArgs e) {
            this.mainForm.CloseAllTabs();
        }
        #endregion

        #region Find
        private void mnuFind_Click(object sender, EventArgs e) {
            FindDialog.Show();
        }
        #endregion

        #region Advanced Find
        private void mnuFindAdvanced_Click(object sender, EventArgs e) {
            this.findAdvancedDialogManager.ShowDialog();
        }
        #endregion

        #region Go To
        private void mnuGoToDocument_Click(object sender, EventArgs e) {
            // The using block disposes the form once its modal dialog closes.
            using (var f = new GotoDocumentForm(this.modelerGui.Project, this.guiThreadExecutor)) {
                f.ShowDialog();
            }
        }
        #endregion

        #region Deploy
        private void mnuDeploy_Click(object sender, EventArgs e) {
            this.modelerGui.DeployLocally(true);
        }
        #endregion

        #region Show help
        private void mnuHelpContents_Click(object sender, EventArgs e) {
            HelpUtil.OpenHelpPage("");
        }
        private void mnuHelpHelp_Click(object sender, EventArgs e)
        {
            this.modelerGui.OpenContextSensitiveHelpPage();
        }
        #endregion

        #region Ask A Question
        private void mnuAskAQuestion_Click(object sender, EventArgs e) {
            BrowserUtil.OpenUrlWithModelerQuery("https://forum.example/");
        }
        #endregion

        #region Export as Image
        private void mnuExportAsImage_Click(object sender, EventArgs e) {
            // Passes whatever tab is active; the menu item and the button are enabled only when
            // that tab implements ICreateImage.
            ImportExport.ExportAsImage(this.mainForm.GetActiveTabbedEditorControl());
        }
        #endregion

        #region Exit
        private void mnuExit_Click(object sender, EventArgs e) {
            this.applicationManager.Close();
        }
        #endregion

        #region About
        private void mnuAbout_Click(object sender, EventArgs e) {
            // Shows the About window modally with the display version string.
            Dialogs.ShowAsModalDialog(
                new InfoWindow(InfoWindowMode.About, ModelerVersion.GetDisplayVersion()));
        }
        #endregion

        #region Next error
        private void mnuNextError_Click(object sender, EventArgs e) {
            // Moves through the error list panel; InitializeComponent binds F8 and Shift+F8 to
            // these items.
            this.mainForm.ErrorListControl.NextError();
        }
        #endregion

        #region Previous error
        private void mnuPreviousError_Click(object sender, EventArgs e) {
            this.mainForm.ErrorListControl.PreviousError();
        }
        #endregion

        #region Next and Previous Find Results
        private void nextFindResultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both find-result commands act on the first find-results panel only, and reach it
            // through modelerGui.MainForm rather than the mainForm field.
            this.modelerGui.MainForm.FindResults1Control.NextFindResult();
        }

        private void previousFindResultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.modelerGui.MainForm.FindResults1Control.PreviousFindResult();
        }
        #endregion
        #region Show App Store
        private void mnuAppStore_Click(object sender, EventArgs e)
        {
            this.mainForm.ShowAppStore();
        }
        #endregion

        #region Synchronize project folder on disk with the project structure
        private void mnuSyncPluginDirectory_Click(object sender, EventArgs e) {
            // Bound to the Synchronize Project Directory item (F4) despite the handler's name.
            FileSystemPluginRegistry.Synchronize(this.modelerGui.Project);
        }
        #endregion

        #region Create deployment archive
        private void mnuCreateDeploymentArchive_Click(object sender, EventArgs e) {
            this.modelerGui.CreateDeploymentArchive();
        }
        #endregion

        #region Show project directory in Explorer
        private void mnuShowProjectDirectoryInExplorer_Click(object sender, EventArgs e) {
            // Process.Start on a directory path opens it in the shell's file browser; any failure,
            // such as a missing directory, is shown in an error dialog with the full exception
            // text instead of being thrown.
            try {
                Process.Start(this.modelerGui.Project.ProjectDir);
            } catch (Exception ex) {
                Dialogs.Error("Unable to show the project directory.", ex.ToString());
            }
        }
        #endregion

        #region Clean deployment directory
        private void mnuCleanDeploymentDirectory_Click(object sender, EventArgs e) {
            this.modelerGui.CleanDeploymentDirectory();
        }
        #endregion

        #region Batch translate
        private void mnuBatchTranslate_Click(object sender, EventArgs e) {
            IProject project = this.modelerGui.Project;

            // The language chooser is built from the project's settings, and cancelling it ends
            // the command without opening the batch form.
            using (var languagesForm = new ChooseLanguagesForm(project.Settings)) {
                if (languagesForm.ShowDialog() != DialogResult.OK) {
                    return;
                }

                // The true flag selects translate mode with the chosen source and destination
                // languages; both forms are disposed by their using blocks.
                using (var batchForm = new BatchForm(this.textContainerProvider, project, true,
                    languagesForm.SourceLanguageCode, languagesForm.DestinationLanguageCode)) {

                    batchForm.ShowDialog();
                }
            }
        }
        #endregion

        #region Batch replace
        private void mnuBatchReplace_Click(object sender, EventArgs e) {
            // Replace works inside one language, so the current language code serves as both
            // source and destination, with the mode flag false.
            string languageCode = this.modelerGui.CurrentLanguageCode;

            using (var batchForm = new BatchForm(this.textContainerProvider, this.modelerGui.Project, false, languageCode, languageCode)) {
                batchForm.ShowDialog();
            }
        }
        #endregion

        #region Language operations
        private void mnuLanguageOperations_Click(object sender, EventArgs e) {
            this.languageOperationsDialog.Show();
        }
        #endregion

        #region Show the Preferences form
        private void mnuPreferences_Click(object sender, EventArgs e) {
            FormSpecUtil.ShowDialog(new PreferencesForm());
        }
        #endregion

        #region Create project package
        private void mnuCreateProjectPackage_Click(object sender, EventArgs e) {
            this.projectPackageExporter.Export(this.modelerGui.Project);
        }
        #endregion

        #region Reset Layout
        private void mnuResetLayout_Click(object sender, EventArgs e) {
            this.mainForm.ResetLayout();
        }
        #endregion

        #region Import Project Package
        private void mnuImportProjectPackage_Click(object sender, EventArgs e) {
            // Dialogs.OpenFile returns null when the user cancels, and the command then ends.
            string path = Dialogs.OpenFile("Import Project Package", "Zenranix Package Files (*.mpk)|*.mpk|All Files (*.*)|*.*", null);
            if (path == null) {
                return;
            }

            // The project name comes from the file name without its extension, so Shop.mpk becomes
            // Shop.
            this.projectPackageImporter.ImportProject(path, Path.GetFileNameWithoutExtension(path), false,
                "Import Project Package From File");
        }
        #endregion

        #region Team menu
        #region Team Update
        private void mnuTeamUpdate_Click(object sender, EventArgs e) {
            this.revUpdater.Update(this.modelerGui.Project);
        }
        #endregion
        #region Team Commit
        private void mnuTeamCommit_Click(object sender, EventArgs e) {
            // A new committer is created for each commit and bound to the current project.
            new RevCommitter(this.modelerGui.Project).Commit();
        }
        #endregion
        #region Team Checkout
        private void mnuTeamCheckout_Click(object sender, EventArgs e) {
            // Checkout starts without a project argument, so it does not need an open project;
            // this item is in none of the enable lists in DisenableItems.
            this.revCheckouter.Checkout(null);
        }
        #endregion
        #region Team Import
        private void mnuTeamImport_Click(object sender, EventArgs e) {
            this.revUploader.UploadCurrentProject();
        }
        #endregion
        #region Team Branch
        private void mnuTeamBranch_Click(object sender, EventArgs e) {
            BranchManagerForm.ShowDialog(this.modelerGui.Project, this.signInManager);
        }
        #endregion
        #region Team Merge
        private void mnuTeamMerge_Click(object sender, EventArgs e) {
            // Merge and reverse merge use the same merger and differ only in the MergeType they
            // pass.
            this.revMerger.Merge(this.modelerGui.Project, MergeType.Default);
        }
        #endregion
        #region Revert committed changes
        private void mnuRevertCommittedChanges_Click(object sender, EventArgs e) {
            this.revMerger.Merge(this.modelerGui.Project, MergeType.ReverseMerge);
        }
        #endregion
        #region Team History
        private void mnuTeamHistory_Click(object sender, EventArgs e) {
            new RevHistoryForm().Show(null);
        }
        #endregion
        #endregion

        #region Edit menu
        #region Deploy to cloud
        private void mnuDeployToCloud_Click(object sender, EventArgs e) {
            this.modelerGui.DeployToCloud();
        }
        #endregion

        #region App Store
        private void mnuMyApps_Click(object sender, EventArgs e)
        {
            this.mainForm.ShowDashboard();
        }

        private void mnuDeveloperPortal_Click(object sender, EventArgs e) {
            this.modelerGui.OpenDeveloperPortal();
        }


        private void mnuProjectDashboard_Click(object sender, EventArgs e) {
            this.modelerGui.OpenProjectDashboard();
        }

        #endregion
        #endregion

        #region Team menu
        #region Show changes on disk
        private void mnuShowChangesOnDisk_Click(object sender, EventArgs e) {
            RevChangesOnDiskForm.ShowDialog();
        }
        #endregion
        #endregion

        #region Help menu
        #region Open user profile
        private void mnuMxIDUserName_Click(object sender, EventArgs e) {
            this.modelerGui.OpenProfile();
        }
        #endregion
        #region Add data snapshot
        private void mnuAddDataSnapshot_Click(object sender, EventArgs e) {
            RevSnapshotter.Run(this.modelerGui.Project);
        }
        #endregion
        #region Open log file directory
        private void mnuOpenLogFileDirectory_Click(object sender, EventArgs e) {
            // Takes the first NLog file target in the active configuration; if there is none, the
            // command does nothing.
            var fileTarget = LogManager.Configuration.AllTargets.OfType<NLog.Targets.FileTarget>().FirstOrDefault();
            if (fileTarget == null) {
                return;
            }

            // FileName is a layout, so it is rendered with an empty LogEventInfo to get a concrete
            // path; logs\modeler.log, for example, gives the directory logs. GetDirectoryName
            // returns null for a root path, which skips the launch.
            string logFileDirectory = Path.GetDirectoryName(fileTarget.FileName.Render(new LogEventInfo()));
            if (logFileDirectory != null) {
                Process.Start(logFileDirectory);
            }
        }
        #endregion
        #endregion
        #endregion

        #region ToolStrip events
        private void toolbarFind_Click(object sender, EventArgs e) {
            FindDialog.Show();
        }

        private void txtFind_KeyPress(object sender, KeyPressEventArgs e) {
            // only search if project is open and enter was pressed
            if (this.modelerGui.Project == null || e.KeyChar != '\r') {
                return;
            }

            // Enter on an empty box shows a hint instead of starting a search.
            if (String.IsNullOrEmpty(this.txtFind.Text)) {
                Dialogs.Info("Type the text that you want to find in this box and then press enter.");
            } else {
                FindDialog.PerformSearch(this.txtFind.Text, false, false);
                // Focus returns to the box after the search, and marking the key handled stops the
                // text box from processing the Enter character further.
                this.txtFind.Focus();
                e.Handled = true;
            }
        }

        private void txtFind_Leave(object sender, EventArgs e) {
            // when focus on control is lost and the text is empty, fill
            // it again with the original text
            if (String.IsNullOrEmpty(this.txtFind.Text)) {
                this.txtFind.ForeColor = this.txtFindGrayedColor;
                this.txtFind.Text = this.txtFindOriginalText;
            }
        }

        private void txtFind_Enter(object sender, EventArgs e) {
            // Reports the inner text box to the main form as the active control before the
            // placeholder check.
            this.mainForm.RaiseActiveControlChanged(this.txtFind.Control);

            // when focus on control is obtained and the text has not been
            // entered yet, reset the color and delete the text.
            if(this.txtFind.ForeColor.Equals(this.txtFindGrayedColor)) {
                this.txtFind.ForeColor = Color.Black;
                this.txtFind.Text = "";
            }
        }

        /// <summary>
        /// A null selection, as after Items.Clear, is ignored.
        /// </summary>
        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e) {
            var selectedLanguage = this.cmbLanguage.SelectedItem as Language;
            if (selectedLanguage != null) {
                // The choice is stored in the modeler settings under the project's file path,
                // which GetActiveLanguage checks first; the project is then told its structure
                // changed.
                this.modelerGui.Settings.SetCurrentLanguageCode(this.modelerGui.Project.FilePath, selectedLanguage.Code);
                this.modelerGui.Project.RaiseStructureChanged();
            }
        }
        #endregion
        #region Language Selector
        private void UpdateLanguageSelector() {
            // The handler is detached while the list is refilled and the selection set, because
            // those steps raise SelectedIndexChanged and would otherwise store the language again
            // and raise another structure change.
            this.cmbLanguage.SelectedIndexChanged -= cmbLanguage_SelectedIndexChanged;

            this.cmbLanguage.Items.Clear();
            // Needs an open project; it is called only from the project-opened, structure-changed
            // and settings-document events.
            foreach (Language languageSetting in this.modelerGui.Project.Settings.LanguageSettings.Languages) {
                this.cmbLanguage.Items.Add(languageSetting);
            }

            Language selectedLanguage = this.GetActiveLanguage();
            this.cmbLanguage.SelectedItem = selectedLanguage;
            // Writes the resolved language back as the project's active language, so the project
            // and the combo box agree even when a fallback was chosen.
            this.modelerGui.Project.Settings.LanguageSettings.ActiveLanguage = selectedLanguage;

            this.cmbLanguage.SelectedIndexChanged += cmbLanguage_SelectedIndexChanged;
        }

        /// <summary>
        /// Picks the language in three steps: the code stored for this project file, then the
        /// project's default code, then the first language. With languages en_US and nl_NL, no
        /// stored code and default nl_NL, the result is nl_NL; if the default matched nothing it
        /// would be en_US, and an empty list gives null.
        /// </summary>
        private Language GetActiveLanguage() {
            IList<Language> languages = this.modelerGui.Project.Settings.LanguageSettings.Languages;

            // selected language by user
            return languages.FirstOrDefault(l =>
                    l.Code == this.modelerGui.Settings.GetCurrentLanguageCode(this.modelerGui.Project.FilePath))
                // default language of the project
                ?? languages.FirstOrDefault(l =>
                    l.Code == this.modelerGui.Project.Settings.LanguageSettings.DefaultLanguageCode)
                // first language
                ?? languages.FirstOrDefault();
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Container for designer components, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuNew;
        private System.Windows.Forms.ToolStripMenuItem mnuNewProject;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenProject;
        /// <summary>
        /// Its drop-down is filled at runtime by UpdateRecentProjects, not by the designer.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mnuRecentProjects;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem mnuSave;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAll;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.ToolStripMenuItem mnuCloseAll;
        private System.Windows.Forms.ToolStripMenuItem mnuCloseProject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuExportAsImage;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuCreateProjectPackage;
        private System.Windows.Forms.ToolStripMenuItem mnuImportProjectPackage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuFind;
        private System.Windows.Forms.ToolStripMenuItem mnuFindAdvanced;
        private System.Windows.Forms.ToolStripMenuItem mnuNextFindResult;
        private System.Windows.Forms.ToolStripMenuItem mnuPreviousFindResult;
        private System.Windows.Forms.ToolStripMenuItem mnuGoToDocument;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem mnuNextError;
        private System.Windows.Forms.ToolStripMenuItem mnuPreviousError;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem mnuPreferences;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewChanges;
        private System.Windows.Forms.ToolStripMenuItem mnuViewConnector;
        private System.Windows.Forms.ToolStripMenuItem mnuViewConsole;
        private System.Windows.Forms.ToolStripMenuItem mnuViewDocumentation;
        private System.Windows.Forms.ToolStripMenuItem mnuViewErrorList;
        private System.Windows.Forms.ToolStripMenuItem mnuViewFindResults1;
        private System.Windows.Forms.ToolStripMenuItem mnuViewFindResults2;
        private System.Windows.Forms.ToolStripMenuItem mnuViewProjectExplorer;
        private System.Windows.Forms.ToolStripMenuItem mnuViewProperties;
        private System.Windows.Forms.ToolStripMenuItem mnuViewStories;
        private System.Windows.Forms.ToolStripMenuItem mnuViewToolbox;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem debuggerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuViewBreakpoints;
        private System.Windows.Forms.ToolStripMenuItem mnuViewDebugger;
        private System.Windows.Forms.ToolStripMenuItem mnuViewVariables;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuFullscreen;
        private System.Windows.Forms.ToolStripMenuItem mnuResetLayout;
        private System.Windows.Forms.ToolStripMenuItem mnuProject;
        private System.Windows.Forms.ToolStripMenuItem mnuSyncProjectDirectory;
        private System.Windows.Forms.ToolStripMenuItem mnuShowProjectDirectoryInExplorer;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mnuDeployProject;
        private System.Windows.Forms.ToolStripMenuItem mnuCreateDeploymentArchive;
        private System.Windows.Forms.ToolStripMenuItem mnuCleanDeploymentDirectory;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem mnuDeployToCloud;
        private System.Windows.Forms.ToolStripMenuItem runMenu;
        private System.Windows.Forms.ToolStripMenuItem versionControlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamUpdate;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamCommit;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamShowChangesOnDisk;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamHistory;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamCheckout;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamImport;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamBranchManager;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamMerge;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamReverseMerge;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem mnuAddDataSnapshot;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuBatchReplace;
        private System.Windows.Forms.ToolStripMenuItem mnuBatchTranslate;
        private System.Windows.Forms.ToolStripMenuItem mnuLanguageOperations;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpContents;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem mnuAskAQuestion;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenLogFileDirectory;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.ToolStripMenuItem mnuMxID;
        private System.Windows.Forms.ToolStripMenuItem mnuMxIDUserName;
        private System.Windows.Forms.ToolStripMenuItem mnuProjectDashboard;
        private System.Windows.Forms.ToolStripMenuItem mnuDeveloperPortal;
        private System.Windows.Forms.ToolStripMenuItem mnuAppStore;
        private System.Windows.Forms.ToolStripMenuItem mnuMyApps;
        private System.Windows.Forms.ToolStripMenuItem mnuViewGuidance;
        private ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton btnNewProject;
        private System.Windows.Forms.ToolStripButton btnOpenProject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripButton btnNewDocument;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnSaveAll;
        private System.Windows.Forms.ToolStripButton btnExportAsImage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton btnFind;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        /// <summary>
        /// Holds Language objects; the DropDownList style limits the user to picking from them.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox cmbLanguage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        /// <summary>
        /// Search box that shows placeholder text; the constructor replaces its designer text color
        /// with the grayed color.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox txtFind;
        private System.Windows.Forms.ToolStripButton btnHelp;

        /// <summary>
        /// Disposes the designer components when disposing is true, then lets the base class
        /// release the control itself.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout that creates every item, groups them under their menus, sets shortcuts
        /// and wires click handlers; several toolbar buttons reuse menu handlers, such as btnSave
        /// with mnuSave_Click.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainMenuStrip));
            this.menuStrip = new MenuStripEx();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewProject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenProject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecentProjects = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCloseProject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExportAsImage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCreateProjectPackage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportProjectPackage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFind = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindAdvanced = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNextFindResult = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPreviousFindResult = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGoToDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuNextError = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPreviousError = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewChanges = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewConnector = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewConsole = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewDocumentation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewErrorList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFindResults1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFindResults2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewGuidance = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewProjectExplorer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewStories = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewToolbox = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.debuggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewBreakpoints = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewDebugger = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewVariables = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFullscreen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResetLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyncProjectDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowProjectDirectoryInExplorer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDeployProject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCreateDeploymentArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCleanDeploymentDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDeployToCloud = new System.Windows.Forms.ToolStripMenuItem();
            this.runMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.versionControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTeamUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTeamCommit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTeamShowChangesOnDisk = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTeamHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTeamCheckout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTeamImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTeamBranchManager = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTeamMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTeamReverseMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAddDataSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBatchReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBatchTranslate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLanguageOperations = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpContents = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAskAQuestion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOpenLogFileDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMxID = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMxIDUserName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProjectDashboard = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeveloperPortal = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAppStore = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMyApps = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new ToolStripEx();
            this.btnNewProject = new System.Windows.Forms.ToolStripButton();
            this.btnOpenProject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.btnNewDocument = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnSaveAll = new System.Windows.Forms.ToolStripButton();
            this.btnExportAsImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFind = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.cmbLanguage = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.txtFind = new System.Windows.Forms.ToolStripTextBox();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip.ClickThrough = true;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView,
            this.mnuProject,
            this.runMenu,
            this.versionControlToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.mnuHelp,
            this.mnuMxID,
            this.mnuMxIDUserName,
            this.mnuProjectDashboard,
            this.mnuDeveloperPortal,
            this.mnuAppStore,
            this.mnuMyApps});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.ShowItemToolTips = true;
            this.menuStrip.Size = new System.Drawing.Size(950, 24);
            this.menuStrip.SuppressHighlighting = false;
            this.menuStrip.TabIndex = 1;
            this.menuStrip.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNew,
            this.mnuNewProject,
            this.mnuOpenProject,
            this.mnuRecentProjects,
            this.toolStripSeparator13,
            this.mnuSave,
            this.mnuSaveAll,
            this.mnuClose,
            this.mnuCloseAll,
            this.mnuCloseProject,
            this.toolStripSeparator2,
            this.mnuExportAsImage,
            this.toolStripMenuItem2,
            this.mnuCreateProjectPackage,
            this.mnuImportProjectPackage,
            this.toolStripSeparator1,
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = "&File";
            // 
            // mnuNew
            // 
            this.mnuNew.Image = ((System.Drawing.Image)(resources.GetObject("mnuNew.Image")));
            this.mnuNew.Name = "mnuNew";
            this.mnuNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.mnuNew.Size = new System.Drawing.Size(227, 22);
            this.mnuNew.Text = "&New Document...";
            this.mnuNew.Click += new System.EventHandler(this.mnuNewDocument_Click);
            // 
            // mnuNewProject
            // 
            this.mnuNewProject.Image = ((System.Drawing.Image)(resources.GetObject("mnuNewProject.Image")));
            this.mnuNewProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuNewProject.Name = "mnuNewProject";
            this.mnuNewProject.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.N)));
            this.mnuNewProject.Size = new System.Drawing.Size(227, 22);
            this.mnuNewProject.Text = "New &Project...";
            this.mnuNewProject.Click += new System.EventHandler(this.mnuNewProject_Click);
            // 
            // mnuOpenProject
            // 
            this.mnuOpenProject.Image = ((System.Drawing.Image)(resources.GetObject("mnuOpenProject.Image")));
            this.mnuOpenProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuOpenProject.Name = "mnuOpenProject";
            this.mnuOpenProject.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.O)));
            this.mnuOpenProject.Size = new System.Drawing.Size(227, 22);
            this.mnuOpenProject.Text = "&Open Project...";
            this.mnuOpenProject.Click += new System.EventHandler(this.mnuOpenProject_Click);
            // 
            // mnuRecentProjects
            // 
            this.mnuRecentProjects.Name = "mnuRecentProjects";
            this.mnuRecentProjects.Size = new System.Drawing.Size(227, 22);
            this.mnuRecentProjects.Text = "Recent Projects";
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(224, 6);
            // 
            // mnuSave
            // 
            this.mnuSave.Image = ((System.Drawing.Image)(resources.GetObject("mnuSave.Image")));
            this.mnuSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnuSave.Size = new System.Drawing.Size(227, 22);
            this.mnuSave.Text = "&Save";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // mnuSaveAll
            // 
            this.mnuSaveAll.Image = ((System.Drawing.Image)(resources.GetObject("mnuSaveAll.Image")));
            this.mnuSaveAll.Name = "mnuSaveAll";
            this.mnuSaveAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.S)));
            this.mnuSaveAll.Size = new System.Drawing.Size(227, 22);
            this.mnuSaveAll.Text = "Save &All";
            this.mnuSaveAll.Click += new System.EventHandler(this.mnuSaveAll_Click);
            // 
            // mnuClose
            // 
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.mnuClose.Size = new System.Drawing.Size(227, 22);
            this.mnuClose.Text = "&Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // mnuCloseAll
            // 
            this.mnuCloseAll.Name = "mnuCloseAll";
            this.mnuCloseAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.W)));
            this.mnuCloseAll.Size = new System.Drawing.Size(227, 22);
            this.mnuCloseAll.Text = "Close All";
            this.mnuCloseAll.Click += new System.EventHandler(this.mnuCloseAll_Click);
            // 
            // mnuCloseProject
            // 
            this.mnuCloseProject.Name = "mnuCloseProject";
            this.mnuCloseProject.Size = new System.Drawing.Size(227, 22);
            this.mnuCloseProject.Text = "Close Project";
            this.mnuCloseProject.Click += new System.EventHandler(this.mnuCloseProject_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(224, 6);
            // 
            // mnuExportAsImage
            // 
            this.mnuExportAsImage.Image = ((System.Drawing.Image)(resources.GetObject("mnuExportAsImage.Image")));
            this.mnuExportAsImage.Name = "mnuExportAsImage";
            this.mnuExportAsImage.Size = new System.Drawing.Size(227, 22);
            this.mnuExportAsImage.Text = "Export as Image...";
            this.mnuExportAsImage.Click += new System.EventHandler(this.mnuExportAsImage_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(224, 6);
            // 
            // mnuCreateProjectPackage
            // 
            this.mnuCreateProjectPackage.Name = "mnuCreateProjectPackage";
            this.mnuCreateProjectPackage.Size = new System.Drawing.Size(227, 22);
            this.mnuCreateProjectPackage.Text = "Export Project Package...";
            this.mnuCreateProjectPackage.Click += new System.EventHandler(this.mnuCreateProjectPackage_Click);
            // 
            // mnuImportProjectPackage
            // 
            this.mnuImportProjectPackage.Name = "mnuImportProjectPackage";
            this.mnuImportProjectPackage.Size = new System.Drawing.Size(227, 22);
            this.mnuImportProjectPackage.Text = "Import Project Package...";
            this.mnuImportProjectPackage.Click += new System.EventHandler(this.mnuImportProjectPackage_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(224, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(227, 22);
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFind,
            this.mnuFindAdvanced,
            this.mnuNextFindResult,
            this.mnuPreviousFindResult,
            this.mnuGoToDocument,
            this.toolStripSeparator7,
            this.mnuNextError,
            this.mnuPreviousError,
            this.toolStripMenuItem7,
            this.mnuPreferences});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(39, 20);
            this.mnuEdit.Text = "&Edit";
            // 
            // mnuFind
            // 
            this.mnuFind.Image = ((System.Drawing.Image)(resources.GetObject("mnuFind.Image")));
            this.mnuFind.Name = "mnuFind";
            this.mnuFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.mnuFind.Size = new System.Drawing.Size(234, 22);
            this.mnuFind.Text = "&Find...";
            this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
            // 
            // mnuFindAdvanced
            // 
            this.mnuFindAdvanced.Name = "mnuFindAdvanced";
            this.mnuFindAdvanced.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.F)));
            this.mnuFindAdvanced.Size = new System.Drawing.Size(234, 22);
            this.mnuFindAdvanced.Text = "Find &Advanced...";
            this.mnuFindAdvanced.Click += new System.EventHandler(this.mnuFindAdvanced_Click);
            // 
            // mnuNextFindResult
            // 
            this.mnuNextFindResult.Name = "mnuNextFindResult";
            this.mnuNextFindResult.ShortcutKeyDisplayString = "F3";
            this.mnuNextFindResult.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.mnuNextFindResult.Size = new System.Drawing.Size(234, 22);
            this.mnuNextFindResult.Text = "Next Find Result";
            this.mnuNextFindResult.Click += new System.EventHandler(this.nextFindResultToolStripMenuItem_Click);
            // 
            // mnuPreviousFindResult
            // 
            this.mnuPreviousFindResult.Name = "mnuPreviousFindResult";
            this.mnuPreviousFindResult.ShortcutKeyDisplayString = "Shift+F3";
            this.mnuPreviousFindResult.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
            this.mnuPreviousFindResult.Size = new System.Drawing.Size(234, 22);
            this.mnuPreviousFindResult.Text = "Previous Find Result";
            this.mnuPreviousFindResult.Click += new System.EventHandler(this.previousFindResultToolStripMenuItem_Click);
            // 
            // mnuGoToDocument
            // 
            this.mnuGoToDocument.Name = "mnuGoToDocument";
            this.mnuGoToDocument.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.mnuGoToDocument.Size = new System.Drawing.Size(234, 22);
            this.mnuGoToDocument.Text = "Go to...";
            this.mnuGoToDocument.Click += new System.EventHandler(this.mnuGoToDocument_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(231, 6);
            // 
            // mnuNextError
            // 
            this.mnuNextError.Name = "mnuNextError";
            this.mnuNextError.ShortcutKeys = System.Windows.Forms.Keys.F8;
            this.mnuNextError.Size = new System.Drawing.Size(234, 22);
            this.mnuNextError.Text = "Next Error";
            this.mnuNextError.Click += new System.EventHandler(this.mnuNextError_Click);
            // 
            // mnuPreviousError
            // 
            this.mnuPreviousError.Name = "mnuPreviousError";
            this.mnuPreviousError.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F8)));
            this.mnuPreviousError.Size = new System.Drawing.Size(234, 22);
            this.mnuPreviousError.Text = "Previous Error";
            this.mnuPreviousError.Click += new System.EventHandler(this.mnuPreviousError_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(231, 6);
            // 
            // mnuPreferences
            // 
            this.mnuPreferences.Name = "mnuPreferences";
            this.mnuPreferences.Size = new System.Drawing.Size(234, 22);
            this.mnuPreferences.Text = "Pr&eferences...";
            this.mnuPreferences.Click += new System.EventHandler(this.mnuPreferences_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewChanges,
            this.mnuViewConnector,
            this.mnuViewConsole,
            this.mnuViewDocumentation,
            this.mnuViewErrorList,
            this.mnuViewFindResults1,
            this.mnuViewFindResults2,
            this.mnuViewGuidance,
            this.mnuViewProjectExplorer,
            this.mnuViewProperties,
            this.mnuViewStories,
            this.mnuViewToolbox,
            this.toolStripMenuItem16,
            this.debuggerToolStripMenuItem,
            this.toolStripSeparator3,
            this.mnuFullscreen,
            this.mnuResetLayout});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(44, 20);
            this.mnuView.Text = "&View";
            // 
            // mnuViewChanges
            // 
            this.mnuViewChanges.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewChanges.Image")));
            this.mnuViewChanges.Name = "mnuViewChanges";
            this.mnuViewChanges.Size = new System.Drawing.Size(161, 22);
            this.mnuViewChanges.Text = "C&hanges";
            this.mnuViewChanges.Click += new System.EventHandler(this.mnuViewChanges_Click);
            // 
            // mnuViewConnector
            // 
            this.mnuViewConnector.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewConnector.Image")));
            this.mnuViewConnector.Name = "mnuViewConnector";
            this.mnuViewConnector.Size = new System.Drawing.Size(161, 22);
            this.mnuViewConnector.Text = "&Connector";
            this.mnuViewConnector.Click += new System.EventHandler(this.mnuViewConnector_Click);
            // 
            // mnuViewConsole
            // 
            this.mnuViewConsole.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewConsole.Image")));
            this.mnuViewConsole.Name = "mnuViewConsole";
            this.mnuViewConsole.Size = new System.Drawing.Size(161, 22);
            this.mnuViewConsole.Text = "C&onsole";
            this.mnuViewConsole.Click += new System.EventHandler(this.mnuViewConsole_Click);
            // 
            // mnuViewDocumentation
            // 
            this.mnuViewDocumentation.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewDocumentation.Image")));
            this.mnuViewDocumentation.Name = "mnuViewDocumentation";
            this.mnuViewDocumentation.Size = new System.Drawing.Size(161, 22);
            this.mnuViewDocumentation.Text = "&Documentation";
            this.mnuViewDocumentation.Click += new System.EventHandler(this.mnuViewDocumentation_Click);
            // 
            // mnuViewErrorList
            // 
            this.mnuViewErrorList.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewErrorList.Image")));
            this.mnuViewErrorList.Name = "mnuViewErrorList";
            this.mnuViewErrorList.Size = new System.Drawing.Size(161, 22);
            this.mnuViewErrorList.Text = "&Error List";
            this.mnuViewErrorList.Click += new System.EventHandler(this.mnuViewErrorList_Click);
            // 
            // mnuViewFindResults1
            // 
            this.mnuViewFindResults1.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewFindResults1.Image")));
            this.mnuViewFindResults1.Name = "mnuViewFindResults1";
            this.mnuViewFindResults1.Size = new System.Drawing.Size(161, 22);
            this.mnuViewFindResults1.Text = "&Find Results 1";
            this.mnuViewFindResults1.Click += new System.EventHandler(this.mnuViewFindResults1_Click);
            // 
            // mnuViewFindResults2
            // 
            this.mnuViewFindResults2.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewFindResults2.Image")));
            this.mnuViewFindResults2.Name = "mnuViewFindResults2";
            this.mnuViewFindResults2.Size = new System.Drawing.Size(161, 22);
            this.mnuViewFindResults2.Text = "F&ind Results 2";
            this.mnuViewFindResults2.Click += new System.EventHandler(this.mnuViewFindResults2_Click);
            // 
            // mnuViewGuidance
            // 
            this.mnuViewGuidance.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewGuidance.Image")));
            this.mnuViewGuidance.Name = "mnuViewGuidance";
            this.mnuViewGuidance.Size = new System.Drawing.Size(161, 22);
            this.mnuViewGuidance.Text = "Get Started";
            this.mnuViewGuidance.Click += new System.EventHandler(this.mnuViewGuidance_Click);
            // 
            // mnuViewProjectExplorer
            // 
            this.mnuViewProjectExplorer.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewProjectExplorer.Image")));
            this.mnuViewProjectExplorer.Name = "mnuViewProjectExplorer";
            this.mnuViewProjectExplorer.Size = new System.Drawing.Size(161, 22);
            this.mnuViewProjectExplorer.Text = "P&roject Explorer";
            this.mnuViewProjectExplorer.Click += new System.EventHandler(this.mnuViewProjectExplorer_Click);
            // 
            // mnuViewProperties
            // 
            this.mnuViewProperties.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewProperties.Image")));
            this.mnuViewProperties.Name = "mnuViewProperties";
            this.mnuViewProperties.Size = new System.Drawing.Size(161, 22);
            this.mnuViewProperties.Text = "&Properties";
            this.mnuViewProperties.Click += new System.EventHandler(this.mnuViewProperties_Click);
            // 
            // mnuViewStories
            // 
            this.mnuViewStories.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewStories.Image")));
            this.mnuViewStories.Name = "mnuViewStories";
            this.mnuViewStories.Size = new System.Drawing.Size(161, 22);
            this.mnuViewStories.Text = "Sto&ries";
            this.mnuViewStories.Click += new System.EventHandler(this.mnuViewStories_Click);
            // 
            // mnuViewToolbox
            // 
            this.mnuViewToolbox.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewToolbox.Image")));
            this.mnuViewToolbox.Name = "mnuViewToolbox";
            this.mnuViewToolbox.Size = new System.Drawing.Size(161, 22);
            this.mnuViewToolbox.Text = "&Toolbox";
            this.mnuViewToolbox.Click += new System.EventHandler(this.mnuViewToolbox_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(158, 6);
            // 
            // debuggerToolStripMenuItem
            // 
            this.debuggerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewBreakpoints,
            this.mnuViewDebugger,
            this.mnuViewVariables});
            this.debuggerToolStripMenuItem.Name = "debuggerToolStripMenuItem";
            this.debuggerToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.debuggerToolStripMenuItem.Text = "Debug Windows";
            // 
            // mnuViewBreakpoints
            // 
            this.mnuViewBreakpoints.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewBreakpoints.Image")));
            this.mnuViewBreakpoints.Name = "mnuViewBreakpoints";
            this.mnuViewBreakpoints.Size = new System.Drawing.Size(136, 22);
            this.mnuViewBreakpoints.Text = "&Breakpoints";
            this.mnuViewBreakpoints.Click += new System.EventHandler(this.mnuViewBreakpoints_Click);
            // 
            // mnuViewDebugger
            // 
            this.mnuViewDebugger.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewDebugger.Image")));
            this.mnuViewDebugger.Name = "mnuViewDebugger";
            this.mnuViewDebugger.Size = new System.Drawing.Size(136, 22);
            this.mnuViewDebugger.Text = "Debu&gger";
            this.mnuViewDebugger.Click += new System.EventHandler(this.mnuViewDebugger_Click);
            // 
            // mnuViewVariables
            // 
            this.mnuViewVariables.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewVariables.Image")));
            this.mnuViewVariables.Name = "mnuViewVariables";
            this.mnuViewVariables.Size = new System.Drawing.Size(136, 22);
            this.mnuViewVariables.Text = "&Variables";
            this.mnuViewVariables.Click += new System.EventHandler(this.mnuViewVariables_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(158, 6);
            // 
            // mnuFullscreen
            // 
            this.mnuFullscreen.Image = ((System.Drawing.Image)(resources.GetObject("mnuFullscreen.Image")));
            this.mnuFullscreen.Name = "mnuFullscreen";
            this.mnuFullscreen.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.mnuFullscreen.Size = new System.Drawing.Size(161, 22);
            this.mnuFullscreen.Text = "F&ull Screen";
            this.mnuFullscreen.Click += new System.EventHandler(this.mnuFullScreen_Click);
            // 
            // mnuResetLayout
            // 
            this.mnuResetLayout.Name = "mnuResetLayout";
            this.mnuResetLayout.Size = new System.Drawing.Size(161, 22);
            this.mnuResetLayout.Text = "Reset Layout...";
            this.mnuResetLayout.Click += new System.EventHandler(this.mnuResetLayout_Click);
            // 
            // mnuProject
            // 
            this.mnuProject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSyncProjectDirectory,
            this.mnuShowProjectDirectoryInExplorer,
            this.toolStripMenuItem3,
            this.mnuDeployProject,
            this.mnuCreateDeploymentArchive,
            this.mnuCleanDeploymentDirectory,
            this.toolStripMenuItem8,
            this.mnuDeployToCloud});
            this.mnuProject.Name = "mnuProject";
            this.mnuProject.Size = new System.Drawing.Size(56, 20);
            this.mnuProject.Text = "&Project";
            // 
            // mnuSyncProjectDirectory
            // 
            this.mnuSyncProjectDirectory.Image = ((System.Drawing.Image)(resources.GetObject("mnuSyncProjectDirectory.Image")));
            this.mnuSyncProjectDirectory.Name = "mnuSyncProjectDirectory";
            this.mnuSyncProjectDirectory.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.mnuSyncProjectDirectory.Size = new System.Drawing.Size(280, 22);
            this.mnuSyncProjectDirectory.Text = "Synchronize &Project Directory";
            this.mnuSyncProjectDirectory.Click += new System.EventHandler(this.mnuSyncPluginDirectory_Click);
            // 
            // mnuShowProjectDirectoryInExplorer
            // 
            this.mnuShowProjectDirectoryInExplorer.Image = ((System.Drawing.Image)(resources.GetObject("mnuShowProjectDirectoryInExplorer.Image")));
            this.mnuShowProjectDirectoryInExplorer.Name = "mnuShowProjectDirectoryInExplorer";
            this.mnuShowProjectDirectoryInExplorer.Size = new System.Drawing.Size(280, 22);
            this.mnuShowProjectDirectoryInExplorer.Text = "Show Project Directory in &Explorer";
            this.mnuShowProjectDirectoryInExplorer.Click += new System.EventHandler(this.mnuShowProjectDirectoryInExplorer_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(277, 6);
            // 
            // mnuDeployProject
            // 
            this.mnuDeployProject.Image = ((System.Drawing.Image)(resources.GetObject("mnuDeployProject.Image")));
            this.mnuDeployProject.Name = "mnuDeployProject";
            this.mnuDeployProject.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.mnuDeployProject.Size = new System.Drawing.Size(280, 22);
            this.mnuDeployProject.Text = "&Deploy for Eclipse";
            this.mnuDeployProject.Click += new System.EventHandler(this.mnuDeploy_Click);
            // 
            // mnuCreateDeploymentArchive
            // 
            this.mnuCreateDeploymentArchive.Image = ((System.Drawing.Image)(resources.GetObject("mnuCreateDeploymentArchive.Image")));
            this.mnuCreateDeploymentArchive.Name = "mnuCreateDeploymentArchive";
            this.mnuCreateDeploymentArchive.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.mnuCreateDeploymentArchive.Size = new System.Drawing.Size(280, 22);
            this.mnuCreateDeploymentArchive.Text = "Create Deployment P&ackage...";
            this.mnuCreateDeploymentArchive.Click += new System.EventHandler(this.mnuCreateDeploymentArchive_Click);
            // 
            // mnuCleanDeploymentDirectory
            // 
            this.mnuCleanDeploymentDirectory.Image = ((System.Drawing.Image)(resources.GetObject("mnuCleanDeploymentDirectory.Image")));
            this.mnuCleanDeploymentDirectory.Name = "mnuCleanDeploymentDirectory";
            this.mnuCleanDeploymentDirectory.Size = new System.Drawing.Size(280, 22);
            this.mnuCleanDeploymentDirectory.Text = "&Clean Deployment Directory";
            this.mnuCleanDeploymentDirectory.Click += new System.EventHandler(this.mnuCleanDeploymentDirectory_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(277, 6);
            // 
            // mnuDeployToCloud
            // 
            this.mnuDeployToCloud.Image = ((System.Drawing.Image)(resources.GetObject("mnuDeployToCloud.Image")));
            this.mnuDeployToCloud.Name = "mnuDeployToCloud";
            this.mnuDeployToCloud.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5)));
            this.mnuDeployToCloud.Size = new System.Drawing.Size(280, 22);
            this.mnuDeployToCloud.Text = "Deploy to licensed c&loud node";
            this.mnuDeployToCloud.Click += new System.EventHandler(this.mnuDeployToCloud_Click);
            // 
            // runMenu
            // 
            this.runMenu.Name = "runMenu";
            this.runMenu.Size = new System.Drawing.Size(40, 20);
            this.runMenu.Text = "&Run";
            // 
            // versionControlToolStripMenuItem
            // 
            this.versionControlToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTeamUpdate,
            this.mnuTeamCommit,
            this.mnuTeamShowChangesOnDisk,
            this.toolStripMenuItem10,
            this.mnuTeamHistory,
            this.toolStripMenuItem1,
            this.mnuTeamCheckout,
            this.mnuTeamImport,
            this.toolStripMenuItem9,
            this.mnuTeamBranchManager,
            this.mnuTeamMerge,
            this.mnuTeamReverseMerge,
            this.toolStripMenuItem13,
            this.mnuAddDataSnapshot});
            this.versionControlToolStripMenuItem.Name = "versionControlToolStripMenuItem";
            this.versionControlToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
            this.versionControlToolStripMenuItem.Text = "Tea&m";
            // 
            // mnuTeamUpdate
            // 
            this.mnuTeamUpdate.Image = ((System.Drawing.Image)(resources.GetObject("mnuTeamUpdate.Image")));
            this.mnuTeamUpdate.Name = "mnuTeamUpdate";
            this.mnuTeamUpdate.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamUpdate.Text = "&Update";
            this.mnuTeamUpdate.Click += new System.EventHandler(this.mnuTeamUpdate_Click);
            // 
            // mnuTeamCommit
            // 
            this.mnuTeamCommit.Image = ((System.Drawing.Image)(resources.GetObject("mnuTeamCommit.Image")));
            this.mnuTeamCommit.Name = "mnuTeamCommit";
            this.mnuTeamCommit.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamCommit.Text = "&Commit...";
            this.mnuTeamCommit.Click += new System.EventHandler(this.mnuTeamCommit_Click);
            // 
            // mnuTeamShowChangesOnDisk
            // 
            this.mnuTeamShowChangesOnDisk.Image = ((System.Drawing.Image)(resources.GetObject("mnuTeamShowChangesOnDisk.Image")));
            this.mnuTeamShowChangesOnDisk.Name = "mnuTeamShowChangesOnDisk";
            this.mnuTeamShowChangesOnDisk.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamShowChangesOnDisk.Text = "Show changes on d&isk";
            this.mnuTeamShowChangesOnDisk.Click += new System.EventHandler(this.mnuShowChangesOnDisk_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(231, 6);
            // 
            // mnuTeamHistory
            // 
            this.mnuTeamHistory.Image = ((System.Drawing.Image)(resources.GetObject("mnuTeamHistory.Image")));
            this.mnuTeamHistory.Name = "mnuTeamHistory";
            this.mnuTeamHistory.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamHistory.Text = "&History";
            this.mnuTeamHistory.Click += new System.EventHandler(this.mnuTeamHistory_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(231, 6);
            // 
            // mnuTeamCheckout
            // 
            this.mnuTeamCheckout.Name = "mnuTeamCheckout";
            this.mnuTeamCheckout.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamCheckout.Text = "&Download from Team Server...";
            this.mnuTeamCheckout.Click += new System.EventHandler(this.mnuTeamCheckout_Click);
            // 
            // mnuTeamImport
            // 
            this.mnuTeamImport.Name = "mnuTeamImport";
            this.mnuTeamImport.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamImport.Text = "U&pload to Team Server...";
            this.mnuTeamImport.Click += new System.EventHandler(this.mnuTeamImport_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(231, 6);
            // 
            // mnuTeamBranchManager
            // 
            this.mnuTeamBranchManager.Image = ((System.Drawing.Image)(resources.GetObject("mnuTeamBranchManager.Image")));
            this.mnuTeamBranchManager.Name = "mnuTeamBranchManager";
            this.mnuTeamBranchManager.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamBranchManager.Text = "Manage &branch lines...";
            this.mnuTeamBranchManager.Click += new System.EventHandler(this.mnuTeamBranch_Click);
            // 
            // mnuTeamMerge
            // 
            this.mnuTeamMerge.Image = ((System.Drawing.Image)(resources.GetObject("mnuTeamMerge.Image")));
            this.mnuTeamMerge.Name = "mnuTeamMerge";
            this.mnuTeamMerge.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamMerge.Text = "&Merge changes here...";
            this.mnuTeamMerge.Click += new System.EventHandler(this.mnuTeamMerge_Click);
            // 
            // mnuTeamReverseMerge
            // 
            this.mnuTeamReverseMerge.Name = "mnuTeamReverseMerge";
            this.mnuTeamReverseMerge.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamReverseMerge.Text = "Reverse merge changes...";
            this.mnuTeamReverseMerge.Click += new System.EventHandler(this.mnuRevertCommittedChanges_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(231, 6);
            // 
            // mnuAddDataSnapshot
            // 
            this.mnuAddDataSnapshot.Name = "mnuAddDataSnapshot";
            this.mnuAddDataSnapshot.Size = new System.Drawing.Size(234, 22);
            this.mnuAddDataSnapshot.Text = "Add snapshot of data";
            this.mnuAddDataSnapshot.Click += new System.EventHandler(this.mnuAddDataSnapshot_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBatchReplace,
            this.mnuBatchTranslate,
            this.mnuLanguageOperations});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // mnuBatchReplace
            // 
            this.mnuBatchReplace.Image = ((System.Drawing.Image)(resources.GetObject("mnuBatchReplace.Image")));
            this.mnuBatchReplace.Name = "mnuBatchReplace";
            this.mnuBatchReplace.Size = new System.Drawing.Size(196, 22);
            this.mnuBatchReplace.Text = "Batc&h Replace...";
            this.mnuBatchReplace.Click += new System.EventHandler(this.mnuBatchReplace_Click);
            // 
            // mnuBatchTranslate
            // 
            this.mnuBatchTranslate.Image = ((System.Drawing.Image)(resources.GetObject("mnuBatchTranslate.Image")));
            this.mnuBatchTranslate.Name = "mnuBatchTranslate";
            this.mnuBatchTranslate.Size = new System.Drawing.Size(196, 22);
            this.mnuBatchTranslate.Text = "&Batch Translate...";
            this.mnuBatchTranslate.Click += new System.EventHandler(this.mnuBatchTranslate_Click);
            // 
            // mnuLanguageOperations
            // 
            this.mnuLanguageOperations.Name = "mnuLanguageOperations";
            this.mnuLanguageOperations.Size = new System.Drawing.Size(196, 22);
            this.mnuLanguageOperations.Text = "Language Operations...";
            this.mnuLanguageOperations.Click += new System.EventHandler(this.mnuLanguageOperations_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpHelp,
            this.mnuHelpContents,
            this.toolStripMenuItem5,
            this.mnuAskAQuestion,
            this.toolStripMenuItem15,
            this.mnuOpenLogFileDirectory,
            this.toolStripMenuItem6,
            this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpHelp
            // 
            this.mnuHelpHelp.Name = "mnuHelpHelp";
            this.mnuHelpHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.mnuHelpHelp.Size = new System.Drawing.Size(244, 22);
            this.mnuHelpHelp.Text = "&Help";
            this.mnuHelpHelp.Click += new System.EventHandler(this.mnuHelpHelp_Click);
            // 
            // mnuHelpContents
            // 
            this.mnuHelpContents.Name = "mnuHelpContents";
            this.mnuHelpContents.Size = new System.Drawing.Size(244, 22);
            this.mnuHelpContents.Text = "Help &Contents";
            this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(241, 6);
            // 
            // mnuAskAQuestion
            // 
            this.mnuAskAQuestion.Name = "mnuAskAQuestion";
            this.mnuAskAQuestion.Size = new System.Drawing.Size(244, 22);
            this.mnuAskAQuestion.Text = "Ask a &Question";
            this.mnuAskAQuestion.Click += new System.EventHandler(this.mnuAskAQuestion_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(241, 6);
            // 
            // mnuOpenLogFileDirectory
            // 
            this.mnuOpenLogFileDirectory.Name = "mnuOpenLogFileDirectory";
            this.mnuOpenLogFileDirectory.Size = new System.Drawing.Size(244, 22);
            this.mnuOpenLogFileDirectory.Text = "Open log file directory";
            this.mnuOpenLogFileDirectory.Click += new System.EventHandler(this.mnuOpenLogFileDirectory_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(241, 6);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(244, 22);
            this.mnuAbout.Text = "&About Zenranix Business Modeler";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // mnuMxID
            // 
            this.mnuMxID.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuMxID.Name = "mnuMxID";
            this.mnuMxID.Size = new System.Drawing.Size(99, 20);
            this.mnuMxID.Text = "Sign in to &MxID";
            this.mnuMxID.Click += new System.EventHandler(this.mnuMxID_Click);
            // 
            // mnuMxIDUserName
            // 
            this.mnuMxIDUserName.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuMxIDUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.mnuMxIDUserName.Name = "mnuMxIDUserName";
            this.mnuMxIDUserName.Size = new System.Drawing.Size(141, 20);
            this.mnuMxIDUserName.Text = "username@accounts.example";
            this.mnuMxIDUserName.ToolTipText = "Open the user profile on the Zenranix App Platform";
            this.mnuMxIDUserName.Click += new System.EventHandler(this.mnuMxIDUserName_Click);
            // 
            // mnuProjectDashboard
            // 
            this.mnuProjectDashboard.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuProjectDashboard.Name = "mnuProjectDashboard";
            this.mnuProjectDashboard.Size = new System.Drawing.Size(116, 20);
            this.mnuProjectDashboard.Text = "Project Dashboard";
            this.mnuProjectDashboard.Click += new System.EventHandler(this.mnuProjectDashboard_Click);
            // 
            // mnuDeveloperPortal
            // 
            this.mnuDeveloperPortal.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuDeveloperPortal.Name = "mnuDeveloperPortal";
            this.mnuDeveloperPortal.Size = new System.Drawing.Size(106, 20);
            this.mnuDeveloperPortal.Text = "Developer Portal";
            this.mnuDeveloperPortal.Click += new System.EventHandler(this.mnuDeveloperPortal_Click);
            // 
            // mnuAppStore
            // 
            this.mnuAppStore.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuAppStore.Name = "mnuAppStore";
            this.mnuAppStore.Size = new System.Drawing.Size(71, 20);
            this.mnuAppStore.Text = "App Store";
            this.mnuAppStore.Click += new System.EventHandler(this.mnuAppStore_Click);
            // 
            // mnuMyApps
            // 
            this.mnuMyApps.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuMyApps.Name = "mnuMyApps";
            this.mnuMyApps.Size = new System.Drawing.Size(66, 20);
            this.mnuMyApps.Text = "My Apps";
            this.mnuMyApps.Click += new System.EventHandler(this.mnuMyApps_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewProject,
            this.btnOpenProject,
            this.toolStripSeparator12,
            this.btnNewDocument,
            this.btnSave,
            this.btnSaveAll,
            this.btnExportAsImage,
            this.toolStripSeparator6,
            this.btnFind,
            this.toolStripSeparator11,
            this.toolStripSeparator10,
            this.cmbLanguage,
            this.toolStripSeparator15,
            this.txtFind,
            this.btnHelp});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(950, 25);
            this.toolStrip.SuppressHighlighting = false;
            this.toolStrip.TabIndex = 2;
            // 
            // btnNewProject
            // 
            this.btnNewProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewProject.Image = ((System.Drawing.Image)(resources.GetObject("btnNewProject.Image")));
            this.btnNewProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewProject.Name = "btnNewProject";
            this.btnNewProject.Size = new System.Drawing.Size(23, 22);
            this.btnNewProject.Text = "New Project (Ctrl+Shift+N)";
            this.btnNewProject.Click += new System.EventHandler(this.mnuNewProject_Click);
            // 
            // btnOpenProject
            // 
            this.btnOpenProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenProject.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenProject.Image")));
            this.btnOpenProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpenProject.Name = "btnOpenProject";
            this.btnOpenProject.Size = new System.Drawing.Size(23, 22);
            this.btnOpenProject.Text = "Open Project (Ctrl+Shift+O)";
            this.btnOpenProject.Click += new System.EventHandler(this.mnuOpenProject_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            // 
            // btnNewDocument
            // 
            this.btnNewDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewDocument.Image = ((System.Drawing.Image)(resources.GetObject("btnNewDocument.Image")));
            this.btnNewDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewDocument.Name = "btnNewDocument";
            this.btnNewDocument.Size = new System.Drawing.Size(23, 22);
            this.btnNewDocument.Text = "New (Ctrl+N)";
            this.btnNewDocument.Click += new System.EventHandler(this.mnuNewDocument_Click);
            // 
            // btnSave
            // 
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(23, 22);
            this.btnSave.Text = "Save Document";
            this.btnSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // btnSaveAll
            // 
            this.btnSaveAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveAll.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveAll.Image")));
            this.btnSaveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveAll.Name = "btnSaveAll";
            this.btnSaveAll.Size = new System.Drawing.Size(23, 22);
            this.btnSaveAll.Text = "Save All";
            this.btnSaveAll.Click += new System.EventHandler(this.mnuSaveAll_Click);
            // 
            // btnExportAsImage
            // 
            this.btnExportAsImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExportAsImage.Image = ((System.Drawing.Image)(resources.GetObject("btnExportAsImage.Image")));
            this.btnExportAsImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExportAsImage.Name = "btnExportAsImage";
            this.btnExportAsImage.Size = new System.Drawing.Size(23, 22);
            this.btnExportAsImage.Text = "Export As Image";
            this.btnExportAsImage.Click += new System.EventHandler(this.mnuExportAsImage_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // btnFind
            // 
            this.btnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFind.Image = ((System.Drawing.Image)(resources.GetObject("btnFind.Image")));
            this.btnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(23, 22);
            this.btnFind.Text = "Find";
            this.btnFind.ToolTipText = "Find (Ctrl+F)";
            this.btnFind.Click += new System.EventHandler(this.toolbarFind_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.AccessibleName = "";
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.MaxDropDownItems = 100;
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(200, 25);
            this.cmbLanguage.ToolTipText = "Language";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // txtFind
            // 
            this.txtFind.AccessibleDescription = "";
            this.txtFind.AccessibleName = "";
            this.txtFind.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.txtFind.ForeColor = System.Drawing.SystemColors.GrayText;
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(200, 25);
            this.txtFind.Text = "Find";
            this.txtFind.ToolTipText = "Find (Ctrl+F)";
            this.txtFind.Enter += new System.EventHandler(this.txtFind_Enter);
            this.txtFind.Leave += new System.EventHandler(this.txtFind_Leave);
            this.txtFind.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFind_KeyPress);
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(23, 22);
            this.btnHelp.Text = "Help (F1)";
            this.btnHelp.Click += new System.EventHandler(this.mnuHelpHelp_Click);
            // 
            // MainMenuStrip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Name = "MainMenuStrip";
            this.Size = new System.Drawing.Size(950, 49);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
