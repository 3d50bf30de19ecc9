/*
 * Builds the application's Windows Forms menu bar, hosts it in WPF through a WindowsFormsHost, and
 * sends each menu click to a resolved service or to the main form. The constructor resolves
 * services from the DI service locator and subscribes to project, settings, sign-in, run-mode and
 * editor events. Each of these events leads to DisenableItems, UpdateMxIDStatus,
 * UpdateRecentProjects or PopulateLanguagesDropdown, which recompute the enabled, visible and
 * checked states of the items from the current project and main form. Init must be called after
 * construction to attach the main form and insert plugged-in items into the Edit and View menus.
 * Until then mainForm is null, and DisenableItems keeps disabled every item whose handler calls
 * mainForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Main.Docking;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.ProjectHandling;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.ProjectHandling.Packages;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Helpdesk;
using Zenranix.Modeler.Utility.Processes;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Branches;
using Zenranix.Modeler.WorkingCopyConnector;
using Zenranix.Modeler.WindowsGui.Dashboard;
using NLog;
using NLog.Common;
using NLog.Targets;
using LogManager = NLog.LogManager;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.DockControls.Guidance;
using Zenranix.Modeler.OnlineServices;
using Zenranix.Modeler.Utility.Collections;

namespace Zenranix.Modeler.WindowsGui
{
	[Service]
	public class MenuBarControl : UserControl, IMenuBarControl
	{
		/// <summary>
		/// Menu ids accepted by AddMenuItem; a menu item view model with any other id makes
		/// AddMenuItem throw.
		/// </summary>
		internal const string EDIT_MENU = "Edit";
		internal const string VIEW_MENU = "View";

		/// <summary>
		/// Key looked up in the XAML resource dictionary that GetElement loads.
		/// </summary>
		private const string MENUBAR_STYLE_NAME = "MenuBarStyle";

		/// <summary>
		/// Services resolved in the constructor; they stay null when ModelerCore is not
		/// initialized, because the constructor returns before resolving them.
		/// </summary>
		readonly IModelerGui modelerGui;
		readonly IProjectCheckouterUI projectCheckouterUI;
		readonly IProjectUploaderUI projectUploaderUI;
		readonly IUpdaterUI updaterUI;
		readonly IRevMerger revMerger;
		readonly IRevCommitterFactory revCommitterFactory;
		readonly IProjectPackageExporterUI projectPackageExporterUI;
		readonly IProjectPackageImporterUI projectPackageImporterUI;
		readonly ISignInManager signInManager;
		readonly IFindAdvancedDialogManager findAdvancedDialogManager;
		readonly IProjectOpenerUI projectOpenerUI;
		readonly IGuiThreadExecutor guiThreadExecutor;
		readonly ITextContainerProvider textContainerProvider;
		readonly ILanguageOperationsDialog languageOperationsDialog;
		readonly IDashboardManager dashboardManager;
		readonly IProjectManager projectManager;
		readonly IRunProfileManager runProfileManager;
		readonly IModelerSettingsManager modelerSettingsManager;
		readonly IApplicationManager applicationManager;
		readonly IMenuBarViewModel menuBarViewModel;
		readonly IWorkingCopyMergeManagerUI workingCopyMergeManagerUI;
		readonly IRevSnapshotterUI revSnapshotterUI;
		readonly ILocalRunner localRunner;
		readonly ICloudDeployer cloudDeployer;
		readonly IProcessRunner processRunner;
		readonly IUrlOpener urlOpener;
		readonly IModelerVersionProvider modelerVersionProvider;
		readonly IDialogs dialogs;
		readonly IHelpPageOpener helpPageOpener;
		readonly IBranchManagerUI branchManagerUI;
		readonly IOnlineServicesManager onlineServicesManager;
		readonly ISprintrConnector sprintrConnector;
		readonly IAppDescriptionProvider appDescriptionProvider;
		readonly IDockControlManager dockControlManager;

		/// <summary>
		/// Assigned only by Init and may stay null; handlers that dereference it depend on
		/// DisenableItems having disabled their items while it is null.
		/// </summary>
		IMainForm mainForm;

		/// <summary>
		/// Editor whose UndoManager.IsModifiedChanged is currently subscribed, kept so
		/// OnActiveEditorChanged can unsubscribe it when the active editor switches.
		/// </summary>
		TabbedEditorControl previousEditor;
		IContainer components;
		MenuStripEx menuBar;
		ToolStripMenuItem fileMenu;
		ToolStripMenuItem mnuNew;
		ToolStripMenuItem mnuNewProject;
		ToolStripMenuItem mnuOpenProject;
		ToolStripMenuItem mnuRecentProjects;
		ToolStripSeparator toolStripSeparator13;
		ToolStripMenuItem mnuSave;
		ToolStripMenuItem mnuSaveAll;
		ToolStripMenuItem mnuClose;
		ToolStripMenuItem mnuCloseAll;
		ToolStripMenuItem mnuCloseProject;
		ToolStripSeparator toolStripSeparator2;
		ToolStripMenuItem mnuExportAsImage;
		ToolStripSeparator toolStripMenuItem2;
		ToolStripMenuItem mnuCreateProjectPackage;
		ToolStripMenuItem mnuImportProjectPackage;
		ToolStripSeparator toolStripSeparator1;
		ToolStripMenuItem mnuExit;
		ToolStripMenuItem editMenu;
		ToolStripMenuItem mnuFind;
		ToolStripMenuItem mnuFindAdvanced;
		ToolStripMenuItem mnuNextFindResult;
		ToolStripMenuItem mnuPreviousFindResult;
		ToolStripMenuItem mnuGoToDocument;
		ToolStripSeparator toolStripSeparator7;
		ToolStripSeparator toolStripMenuItem7;
		ToolStripMenuItem mnuPreferences;
		ToolStripMenuItem viewMenu;
		ToolStripMenuItem mnuViewChanges;
		ToolStripMenuItem mnuViewConnector;
		ToolStripMenuItem mnuViewConsole;
		ToolStripMenuItem mnuViewDocumentation;
		ToolStripMenuItem mnuViewFindResults1;
		ToolStripMenuItem mnuViewFindResults2;
		ToolStripMenuItem mnuViewProjectExplorer;
		ToolStripMenuItem mnuViewProperties;
		ToolStripMenuItem mnuViewToolbox;
		ToolStripSeparator toolStripMenuItem16;
		ToolStripMenuItem debuggerToolStripMenuItem;
		ToolStripMenuItem mnuViewBreakpoints;
		ToolStripMenuItem mnuViewDebugger;
		ToolStripMenuItem mnuViewVariables;
		ToolStripSeparator toolStripSeparator3;
		ToolStripMenuItem mnuFullscreen;
		ToolStripMenuItem mnuResetLayout;
		ToolStripMenuItem projectMenu;
		ToolStripMenuItem mnuSyncProjectDirectory;
		ToolStripMenuItem mnuShowProjectDirectoryInExplorer;
		ToolStripSeparator toolStripMenuItem3;
		ToolStripMenuItem mnuDeployProject;
		ToolStripMenuItem mnuCreateDeploymentArchive;
		ToolStripMenuItem mnuCleanDeploymentDirectory;
		ToolStripSeparator toolStripMenuItem8;
		ToolStripMenuItem mnuDeployToCloud;
		ToolStripMenuItem runMenu;
		ToolStripMenuItem helpMenu;
		ToolStripMenuItem mnuHelpHelp;
		ToolStripMenuItem mnuHelpContents;
		ToolStripSeparator toolStripMenuItem5;
		ToolStripMenuItem mnuAskAQuestion;
		ToolStripSeparator toolStripMenuItem15;
		ToolStripMenuItem mnuOpenLogFileDirectory;
		ToolStripSeparator toolStripMenuItem6;
		ToolStripMenuItem mnuAbout;
		ToolStripMenuItem signInMenuItem;
		ToolStripDropDownButton userMenu;
		ToolStripMenuItem projectDashboardMenuItem;
		ToolStripMenuItem mnuDeveloperPortal;
		ToolStripMenuItem mnuMyApps;
		ToolStripMenuItem mnuViewGuidance;
		ToolStripMenuItem mnuUserProfile;
		ToolStripMenuItem mnuSignOut;
		ToolStripMenuItem appStoreMenuItem;
		ToolStripMenuItem toolsMenu;
		private ToolStripMenuItem mnuTeamUpdate;
		private ToolStripMenuItem mnuTeamCommit;
		private ToolStripMenuItem mnuTeamShowChangesOnDisk;
		private ToolStripMenuItem teamMenu;
		private ToolStripMenuItem mnuTeamHistory;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem mnuTeamDownload;
		private ToolStripMenuItem mnuTeamUpload;
		private ToolStripSeparator toolStripMenuItem9;
		private ToolStripMenuItem mnuTeamBranchManager;
		private ToolStripMenuItem mnuTeamMerge;
		private ToolStripMenuItem mnuTeamReverseMerge;
		private ToolStripSeparator toolStripMenuItem13;
		private ToolStripMenuItem mnuSyncWithWebModeler;
		private ToolStripMenuItem mnuFinishSyncWithWebModeler;
		private ToolStripMenuItem mnuCancelSyncWithWebModeler;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem mnuAddDataSnapshot;
		private ToolStripSeparator toolStripSeparator8;
		private ToolStripMenuItem languageToolStripMenuItem;
		private ToolStripMenuItem mnuCurrentLanguage;
		private ToolStripMenuItem mnuLanguageSettings;
		private ToolStripSeparator toolStripSeparator9;
		private ToolStripMenuItem mnuBatchReplace;
		private ToolStripMenuItem mnuBatchTranslate;
		private ToolStripMenuItem mnuLanguageOperations;
		/// <summary>
		/// Items inserted by AddMenuItem; DisenableItems enables them together with the
		/// project-dependent items, so they are only enabled while a project is open.
		/// </summary>
		readonly IList<ToolStripItem> pluggedInMenuItems = new List<ToolStripItem>();

		#region Properties

		/// <summary>
		/// Exposes the inner MenuStripEx as a plain MenuStrip.
		/// </summary>
		public MenuStrip MenuStrip
		{
			get
			{
				return menuBar;
			}
		}
		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Builds the controls and sets the two icon items first, so an instance created while
		/// ModelerCore is uninitialized still has a full menu, but without services, event
		/// subscriptions or the initial state pass.
		/// </summary>
		public MenuBarControl()
		{
			InitializeComponent();
			
			appStoreMenuItem.Image = Icons.Cart;
			projectDashboardMenuItem.Image = Icons.Buzz;

			if (!ModelerCore.IsInitalized)
			{
				return;
			}

			modelerGui = DIContainer.ServiceLocator.Resolve<IModelerGui>();
			projectCheckouterUI = DIContainer.ServiceLocator.Resolve<IProjectCheckouterUI>();
			projectUploaderUI = DIContainer.ServiceLocator.Resolve<IProjectUploaderUI>();
			updaterUI = DIContainer.ServiceLocator.Resolve<IUpdaterUI>();
			revMerger = DIContainer.ServiceLocator.Resolve<IRevMerger>();
			revCommitterFactory = DIContainer.ServiceLocator.Resolve<IRevCommitterFactory>();
			projectPackageExporterUI = DIContainer.ServiceLocator.Resolve<IProjectPackageExporterUI>();
			projectPackageImporterUI = DIContainer.ServiceLocator.Resolve<IProjectPackageImporterUI>();
			signInManager = DIContainer.ServiceLocator.Resolve<ISignInManager>();
			findAdvancedDialogManager = DIContainer.ServiceLocator.Resolve<IFindAdvancedDialogManager>();
			projectOpenerUI = DIContainer.ServiceLocator.Resolve<IProjectOpenerUI>();
			guiThreadExecutor = DIContainer.ServiceLocator.Resolve<IGuiThreadExecutor>();
			textContainerProvider = DIContainer.ServiceLocator.Resolve<ITextContainerProvider>();
			languageOperationsDialog = DIContainer.ServiceLocator.Resolve<ILanguageOperationsDialog>();
			dashboardManager = DIContainer.ServiceLocator.Resolve<IDashboardManager>();
			projectManager = DIContainer.ServiceLocator.Resolve<IProjectManager>();
			runProfileManager = DIContainer.ServiceLocator.Resolve<IRunProfileManager>();
			modelerSettingsManager = DIContainer.ServiceLocator.Resolve<IModelerSettingsManager>();
			applicationManager = DIContainer.ServiceLocator.Resolve<IApplicationManager>();
			menuBarViewModel = DIContainer.ServiceLocator.Resolve<IMenuBarViewModel>();
			workingCopyMergeManagerUI = DIContainer.ServiceLocator.Resolve<IWorkingCopyMergeManagerUI>();
			revSnapshotterUI = DIContainer.ServiceLocator.Resolve<IRevSnapshotterUI>();
			localRunner = DIContainer.ServiceLocator.Resolve<ILocalRunner>();
			cloudDeployer = DIContainer.ServiceLocator.Resolve<ICloudDeployer>();
			// documentManager and sprintrProjectUpdater are only needed for their events, so they
			// are kept as locals instead of fields.
			var documentManager = DIContainer.ServiceLocator.Resolve<IDocumentManager>();
			var sprintrProjectUpdater = DIContainer.ServiceLocator.Resolve<ISprintrProjectUpdater>();
			processRunner = DIContainer.ServiceLocator.Resolve<IProcessRunner>();
			urlOpener = DIContainer.ServiceLocator.Resolve<IUrlOpener>();
			modelerVersionProvider = DIContainer.ServiceLocator.Resolve<IModelerVersionProvider>();
			dialogs = DIContainer.ServiceLocator.Resolve<IDialogs>();
			helpPageOpener = DIContainer.ServiceLocator.Resolve<IHelpPageOpener>();
			branchManagerUI = DIContainer.ServiceLocator.Resolve<IBranchManagerUI>();
			onlineServicesManager = DIContainer.ServiceLocator.Resolve<IOnlineServicesManager>();
			sprintrConnector = DIContainer.ServiceLocator.Resolve<ISprintrConnector>();
			appDescriptionProvider = DIContainer.ServiceLocator.Resolve<IAppDescriptionProvider>();
			dockControlManager = DIContainer.ServiceLocator.Resolve<IDockControlManager>();

			signInManager.UserSignedIn += UpdateMxIDStatus;
			signInManager.UserSignedOut += UpdateMxIDStatus;
			projectManager.ProjectOpened += OnProjectOpened;
			projectManager.ProjectDocumentContentsChanged += OnProjectDocumentContentsChanged;
			projectManager.ProjectStructureChanged += OnProjectStructureChanged;
			projectManager.ProjectClosed += OnProjectClosed;
			// These lambdas drop the event arguments because DisenableItems reads all the state it
			// needs by itself.
			runProfileManager.RunModeChanged += (runMode) => DisenableItems();
			modelerSettingsManager.Settings.RecentProjectsChanged += UpdateRecentProjects;
			modelerSettingsManager.SettingsSaved += DisenableItems;
			sprintrProjectUpdater.SprintrProjectUpdated += (s) => DisenableItems();
			documentManager.DocumentsSaved += DisenableItems;
			modelerGui.ActiveEditorChanged += OnActiveEditorChanged;
			// Initial pass so item states match the current project before any event fires;
			// mainForm is still null here, so tab and dock items start disabled.
			DisenableItems();
			UpdateMxIDStatus();
			UpdateRecentProjects();
			PopulateLanguagesDropdown();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Orders the plugged-in items by menu and then by position, so lower positions are
		/// inserted first within each menu. For example, Edit items at positions 0 and 2: item 0
		/// goes to index 0, then item 2 lands at index 2 of the grown list. The final
		/// DisenableItems applies the project state to the new items and turns on the items that
		/// need the main form.
		/// </summary>
		public void Init(IMainForm _mainForm = null)
		{
			mainForm = _mainForm;
			foreach (var itemViewModel in menuBarViewModel.MenuItemViewModels.OrderBy(vm => vm.Menu).ThenBy(vm => vm.Position))
			{
				AddMenuItem(itemViewModel.Menu, itemViewModel.Position, itemViewModel.Text, itemViewModel.ShortcutKey, itemViewModel.Icon, itemViewModel.Action);
			}
			DisenableItems();
		}

		/// <summary>
		/// Position is an index into the submenu's current DropDownItems, counting separators and
		/// items inserted earlier, so it depends on insertion order; ToolStripItemCollection.Insert
		/// throws when it exceeds the item count.
		/// </summary>
		void AddMenuItem(string menuId, int position, string text, Keys shortcutKey, Bitmap icon, Action action)
		{
			ToolStripMenuItem submenu;
			switch (menuId)
			{
				case EDIT_MENU:
					submenu = editMenu;
					break;
				case VIEW_MENU:
					submenu = viewMenu;
					break;
				default:
					throw new ArgumentOutOfRangeException("menuId", menuId, null);
			}
			// The click handler ignores sender and event args and only runs the view model's
			// action.
			var menuItem = new ToolStripMenuItem(text, icon, (s, e) => action(), shortcutKey);
			submenu.DropDownItems.Insert(position, menuItem);
			// Recorded so DisenableItems can tie these items to whether a project is open.
			pluggedInMenuItems.Add(menuItem);
		}

		/// <summary>
		/// Loads the style from the relative XAML resource on each call and wraps this control in a
		/// new WindowsFormsHost; the as-cast leaves the host unstyled when the resource is not a
		/// Style.
		/// </summary>
		public UIElement GetElement()
		{
			var menuBarStyle = ((ResourceDictionary)System.Windows.Application.LoadComponent(new Uri("MainWindow/MainWindowStyles.xaml", UriKind.Relative)))[MENUBAR_STYLE_NAME] as Style;

			return new WindowsFormsHost
			{
				Child = this,
				Style = menuBarStyle
			};
		}
		#endregion

		#region Event registration

		void OnProjectOpened(IProject project, bool isNewProject)
		{
			DisenableItems();
			PopulateLanguagesDropdown();
		}

		/// <summary>
		/// Rebuilds the language list only when the changed document is ProjectSettings; changes to
		/// other documents leave it untouched.
		/// </summary>
		private void OnProjectDocumentContentsChanged(IDocument document)
		{
			if (document is ProjectSettings)
			{
				PopulateLanguagesDropdown();
			}
		}

		private void OnProjectStructureChanged()
		{
			PopulateLanguagesDropdown();
		}

		/// <summary>
		/// The language submenu is cleared here because PopulateLanguagesDropdown returns early
		/// when there is no project and would otherwise leave the closed project's entries.
		/// </summary>
		void OnProjectClosed(IProject p, bool c)
		{
			DisenableItems();
			UpdateRecentProjects();

			mnuCurrentLanguage.DropDownItems.Clear();
		}

		/// <summary>
		/// Moves the IsModifiedChanged subscription from the previous editor to the new one, so
		/// only the active editor's modified flag triggers refreshes of Save. A null editor means
		/// no tab is active and leaves nothing subscribed.
		/// </summary>
		void OnActiveEditorChanged(TabbedEditorControl editor)
		{
			if (previousEditor != null)
			{
				previousEditor.Document.UndoManager.IsModifiedChanged -= OnIsModifiedChanged;
			}

			if (editor != null)
			{
				editor.Document.UndoManager.IsModifiedChanged += OnIsModifiedChanged;
			}

			previousEditor = editor;
			DisenableItems();
		}

		void OnIsModifiedChanged()
		{
			DisenableItems();
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Recomputes every state-dependent item. Events may arrive on other threads, so it first
		/// re-invokes itself synchronously on the menu bar's UI thread.
		/// </summary>
		void DisenableItems()
		{
			if (menuBar.InvokeRequired)
			{
				menuBar.Invoke(new Action(DisenableItems));
				return;
			}

			var project = projectManager.Project;

			// Project-dependent items and all plugged-in items are enabled exactly when a project
			// is open.
			new List<ToolStripItem>
				{
					mnuSyncProjectDirectory,
					mnuCloseProject,
					mnuCreateProjectPackage,
					mnuShowProjectDirectoryInExplorer,
					mnuDeployProject,
					mnuCleanDeploymentDirectory,
					mnuCreateDeploymentArchive,
					mnuNew,
					mnuFind,
					mnuGoToDocument,
					mnuNextFindResult,
					mnuPreviousFindResult,
					mnuFindAdvanced,
					mnuCurrentLanguage,
					mnuLanguageSettings,
					mnuBatchReplace,
					mnuBatchTranslate,
					mnuLanguageOperations,
					mnuViewBreakpoints,
					mnuViewChanges,
					mnuViewConnector,
					mnuViewConsole,
					mnuViewDebugger,
					mnuViewDocumentation,
					mnuViewFindResults1,
					mnuViewFindResults2,
					mnuViewProperties,
					mnuViewProjectExplorer,
					mnuViewToolbox,
					mnuViewVariables,
					mnuViewGuidance,
					mnuFullscreen,
					mnuResetLayout,
					mnuTeamUpload

				}.Concat(pluggedInMenuItems).
				ToList().ForEach(i => i.Enabled = project != null);

			// Versioning items need an open project that is under version control; with no project
			// the service is not queried and they are disabled.
			bool isProjectVersioned = project != null && onlineServicesManager.IsVersionControlled(project);

			new List<ToolStripMenuItem> { mnuTeamUpdate, mnuTeamCommit, mnuTeamShowChangesOnDisk, mnuTeamHistory, mnuAddDataSnapshot, mnuTeamReverseMerge, mnuTeamMerge }.
				ForEach(i => i.Enabled = isProjectVersioned);

			// project?.FilePath passes null when no project is open; the result decides whether
			// the web-modeler sync items are shown.
			var teamProject = sprintrConnector.GetSprintrProject(project?.FilePath);
			bool webModelerEnabled = teamProject != null && teamProject.IsWebModelerEnabled();

			// mergeIsActive is true when a non-empty merge branch name is stored in settings for
			// the project's file path.
			bool mergeIsActive = project != null && !string.IsNullOrEmpty(modelerSettingsManager.Settings.GetWebModelerMergeBranchName(project.FilePath));
			// Only for web-modeler projects does an active merge override the versioned check. For
			// example, versioned, web-modeler enabled and a stored branch name gives Commit, Merge
			// and Reverse Merge all disabled.
			if (webModelerEnabled)
			{
				mnuTeamCommit.Enabled = 
					mnuTeamReverseMerge.Enabled = 
					mnuTeamMerge.Enabled = !mergeIsActive;
			}

			// The three sync items and their separator are visible only for web-modeler projects;
			// their enabled states below are set even while they are hidden.
			mnuSyncWithWebModeler.Visible = 
				mnuFinishSyncWithWebModeler.Visible = 
				mnuCancelSyncWithWebModeler.Visible = 
				toolStripSeparator4.Visible = webModelerEnabled;

			// Start sync and Finish/Cancel are mutually exclusive on mergeIsActive, so exactly one
			// side is enabled at a time.
			mnuSyncWithWebModeler.Enabled = !mergeIsActive;
			mnuFinishSyncWithWebModeler.Enabled = 
				mnuCancelSyncWithWebModeler.Enabled = mergeIsActive;

			// Cloud deployment needs an open project and a run profile that is not a sandbox.
			mnuDeployToCloud.Enabled = project != null && !runProfileManager.IsSandbox;

			// Without a main form, the tab-based, dock and dashboard items stay disabled and the
			// full-screen check comes from the dock control manager. With one, both come from the
			// form.
			if (mainForm == null)
			{
				mnuFullscreen.Checked = dockControlManager.IsFullScreen;

				// Several of these items were enabled by the project list above; this block comes
				// after it on purpose so that false wins.
				new List<ToolStripItem>
					{
						mnuViewBreakpoints,
						mnuViewChanges,
						mnuViewConnector,
						mnuViewConsole,
						mnuViewDebugger,
						mnuViewDocumentation,
						mnuViewFindResults1,
						mnuViewFindResults2,
						mnuViewProperties,
						mnuViewProjectExplorer,
						mnuViewToolbox,
						mnuViewVariables,
						mnuViewGuidance,
						mnuNewProject,
						mnuMyApps,
						appStoreMenuItem,
						mnuExportAsImage,
						mnuClose,
						mnuCloseAll,
						mnuSaveAll,
						mnuSave
					}.
					ForEach(i => i.Enabled = false);
			}
			else
			{
				// Example: with two tabs, one modified, and an unmodified active tab, Close, Close
				// All and Save All are enabled and Save is disabled.
				var activeTab = mainForm.GetActiveTabbedEditorControl();
				var tabs = mainForm.GetTabbedEditorControls();

				mnuFullscreen.Checked = mainForm.IsFullScreen;
				mnuNewProject.Enabled = mnuMyApps.Enabled = appStoreMenuItem.Enabled = true;
				// The type test fails for a null active tab, so Export as Image is disabled when
				// no tab is active.
				mnuExportAsImage.Enabled = (activeTab is ICreateImage);
				mnuClose.Enabled = (activeTab != null);
				mnuCloseAll.Enabled = tabs.Any();
				mnuSaveAll.Enabled = tabs.Any(c => c.IsModified);
				mnuSave.Enabled = (activeTab != null) && activeTab.IsModified;
			}
		}

		/// <summary>
		/// Marshals to the UI thread like DisenableItems, then shows either the user drop-down or
		/// the sign-in item, never both.
		/// </summary>
		private void UpdateMxIDStatus()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(UpdateMxIDStatus));
				return;
			}

			if (signInManager.IsUserSignedIn)
			{
				// Replaces the designer text with the signed-in user's name.
				userMenu.Text = signInManager.SignedInUser.UserName;
				userMenu.Visible = true;
				signInMenuItem.Visible = false;
			}
			else
			{
				userMenu.Visible = false;
				signInMenuItem.Text = "Sign in";
				signInMenuItem.ToolTipText = "Sign in to the Zenranix App Platform";
				signInMenuItem.Visible = true;
			}
		}

		/// <summary>
		/// Rebuilds the Recent Projects submenu from scratch on every call: one item per stored
		/// path, labelled with the on-disk app caption, then a separator if any path exists, then a
		/// Clear item. With an empty list the submenu holds only a disabled Clear item.
		/// </summary>
		void UpdateRecentProjects()
		{
			mnuRecentProjects.
				DropDownItems.
				Clear();

			ModelerSettings modelerSettings = modelerSettingsManager.Settings;
			var recentProjectsList = modelerSettings.GetRecentProjects();

			foreach (var projectFilePath in recentProjectsList)
			{
				// Each click handler captures its own foreach variable, so every item opens its
				// own path.
				var menuItem = new ToolStripMenuItem(
					appDescriptionProvider.GetOnDiskAppDescription(projectFilePath).GetCaption(), 
					null, 
					(s, e) => projectOpenerUI.OpenRecentProject(projectFilePath));
				
				// Hovering an item shows its full path in the status text; leaving the item
				// empties the status text.
				menuItem.MouseEnter += (s, a) => applicationManager.StatusText = projectFilePath;
				menuItem.MouseLeave += (s, a) => applicationManager.StatusText = "";
				mnuRecentProjects.
					DropDownItems.
					Add(menuItem);
			}

			// The count is checked before the Clear item is added, so it only counts project
			// entries.
			if (mnuRecentProjects.
				DropDownItems.Count > 0)
			{
				mnuRecentProjects.
					DropDownItems.
					Add(new ToolStripSeparator());
			}

			// The Clear item only changes settings; the menu is rebuilt through the
			// RecentProjectsChanged subscription made in the constructor.
			var clearMenuItem = new ToolStripMenuItem("Clear menu", null, (s, e) => modelerSettings.ClearRecentProjects());
			clearMenuItem.Enabled = recentProjectsList.Count > 0;
			mnuRecentProjects.
				DropDownItems.
				Add(clearMenuItem);
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Click handler of the sign-in item on the right of the bar.
		/// </summary>
		void mnuMxID_Click(object sender, EventArgs e)
		{
			signInManager.SignIn();
		}
		void mnuSignOut_Click(object sender, EventArgs e)
		{
			signInManager.SignOut();
		}

		/// <summary>
		/// Each View handler activates one of the main form's dock controls; they are reachable
		/// only with a main form, because DisenableItems disables these items without one.
		/// </summary>
		void mnuViewConnector_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.ConnectorControl);
		}
		void mnuViewToolbox_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.ToolboxControl);
		}
		void mnuViewDocumentation_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.DocumentationControl);
		}
		void mnuViewFindResults1_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.FindResults1Control);
		}
		void mnuViewFindResults2_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.FindResults2Control);
		}
		void mnuViewBreakpoints_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.BreakpointsControl);
		}
		void mnuViewProperties_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.PropertiesControl);
		}
		void mnuViewProjectExplorer_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.ProjectExplorerControl);
		}
		void mnuViewConsole_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.ConsoleControl);
		}
		void mnuViewChanges_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.RevStatusControl);
		}
		void mnuViewDebugger_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.DebuggerControl);
		}
		void mnuViewVariables_Click(object sender, EventArgs e)
		{
			mainForm.ActivateDock(mainForm.VariablesControl);
		}
		void mnuViewGuidance_Click(object sender, EventArgs e)
		{
			mainForm.ActivateGuidanceDock();
		}

		/// <summary>
		/// Toggles through dockControlManager, then refreshes so the check mark follows the new
		/// state.
		/// </summary>
		void mnuFullScreen_Click(object sender, EventArgs e)
		{
			dockControlManager.ToggleFullScreen();
			DisenableItems();
		}
		
		/// <summary>
		/// Shows the dashboard before switching it to the template chooser.
		/// </summary>
		void mnuNewProject_Click(object sender, EventArgs e)
		{
			mainForm.ShowDashboard();
			dashboardManager.SwitchToTemplateChooser();
		}
		void mnuOpenProject_Click(object sender, EventArgs e)
		{
			projectOpenerUI.OpenProject();
		}
		void mnuCloseProject_Click(object sender, EventArgs e)
		{
			modelerGui.CloseProject(false);
		}
		void mnuNewDocument_Click(object sender, EventArgs e)
		{
			modelerGui.CreateNewDocument();
		}
		/// <summary>
		/// Acts on the main form's active tab at click time and does nothing when there is none.
		/// </summary>
		void mnuClose_Click(object sender, EventArgs e)
		{
			var tabbededitor = mainForm.GetActiveTabbedEditorControl();

			if (tabbededitor == null)
			{
				return;
			}

			mainForm.CloseTab(tabbededitor);
		}
		void mnuSave_Click(object sender, EventArgs e)
		{
			modelerGui.SaveActiveEditor();
		}
		void mnuSaveAll_Click(object sender, EventArgs e)
		{
			modelerGui.SaveAllDocuments();
		}
		void mnuCloseAll_Click(object sender, EventArgs e)
		{
			mainForm.CloseAllTabs();
		}
		void mnuFind_Click(object sender, EventArgs e)
		{
			FindDialog.Show();
		}
		void mnuFindAdvanced_Click(object sender, EventArgs e)
		{
			findAdvancedDialogManager.ShowDialog(null);
		}
		void mnuDeploy_Click(object sender, EventArgs e)
		{
			modelerGui.DeployLocally(true);
		}
		void mnuHelpContents_Click(object sender, EventArgs e)
		{
			helpPageOpener.OpenHelpPage("");
		}
		void mnuHelpHelp_Click(object sender, EventArgs e)
		{
			modelerGui.OpenContextSensitiveHelpPage();
		}
		void mnuAskAQuestion_Click(object sender, EventArgs e)
		{
			urlOpener.OpenUrlWithModelerQuery("https://forum.example/");
		}
		void mnuExportAsImage_Click(object sender, EventArgs e)
		{
			ImportExport.ExportAsImage(mainForm.GetActiveTabbedEditorControl());
		}
		void mnuExit_Click(object sender, EventArgs e)
		{
			applicationManager.Close();
		}
		void mnuAbout_Click(object sender, EventArgs e)
		{
			Dialogs.ShowAsModalDialog(new InfoWindow(new AboutWindowViewModel(modelerVersionProvider, urlOpener, dialogs)));
		}
		/// <summary>
		/// Goes through modelerGui.MainForm rather than the mainForm field, so it does not depend
		/// on Init; it always steps through the first find-results pane.
		/// </summary>
		void nextFindResultToolStripMenuItem_Click(object sender, EventArgs e)
		{
			modelerGui.MainForm.FindResults1Control.NextFindResult();
		}
		void previousFindResultToolStripMenuItem_Click(object sender, EventArgs e)
		{
			modelerGui.MainForm.FindResults1Control.PreviousFindResult();
		}
		void mnuAppStore_Click(object sender, EventArgs e)
		{
			mainForm.ShowAppStore();
		}
		/// <summary>
		/// Click handler of Synchronize Project Directory (F4).
		/// </summary>
		void mnuSyncPluginDirectory_Click(object sender, EventArgs e)
		{
			FileSystemPluginRegistry.Synchronize(modelerGui.Project);
		}
		void mnuCreateDeploymentArchive_Click(object sender, EventArgs e)
		{
			modelerGui.CreateDeploymentArchive();
		}
		/// <summary>
		/// Any exception from opening the folder is caught and shown in an error dialog with the
		/// exception text instead of leaving the click handler.
		/// </summary>
		void mnuShowProjectDirectoryInExplorer_Click(object sender, EventArgs e)
		{
			try
			{
				processRunner.OpenFolderInWindowsExplorer(modelerGui.Project.ProjectDir);
			}
			catch (Exception ex)
			{
				dialogs.Error("Unable to show the project directory.", ex.ToString());
			}
		}
		void mnuCleanDeploymentDirectory_Click(object sender, EventArgs e)
		{
			modelerGui.CleanDeploymentDirectory();
		}

		#region Multi language support

		/// <summary>
		/// The source and destination languages are chosen first; leaving that dialog without OK
		/// ends the command before a BatchForm is created. Both forms are disposed by their using
		/// blocks.
		/// </summary>
		void mnuBatchTranslate_Click(object sender, EventArgs e)
		{
			IProject project = modelerGui.Project;

			using (var chooseLanguagesForm = new ChooseLanguagesForm(project.Settings))
			{
				if (chooseLanguagesForm.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				using (var batchForm = new BatchForm(textContainerProvider, project, true, chooseLanguagesForm.SourceLanguage, chooseLanguagesForm.DestinationLanguage))
				{
					batchForm.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Batch replace reuses BatchForm with the flag set to false and the active language as
		/// both source and destination.
		/// </summary>
		void mnuBatchReplace_Click(object sender, EventArgs e)
		{
			IProject project = modelerGui.Project;

			Language language = project.Settings.LanguageSettings.ActiveLanguage;
			using (var batchForm = new BatchForm(textContainerProvider, project, false, language, language))
			{
				batchForm.ShowDialog();
			}
		}

		void mnuLanguageOperations_Click(object sender, EventArgs e)
		{
			languageOperationsDialog.Show();
		}
		#endregion
	
		void mnuPreferences_Click(object sender, EventArgs e)
		{
			FormSpecUtil.ShowDialog(new PreferencesForm());
		}

		void mnuCreateProjectPackage_Click(object sender, EventArgs e)
		{
			projectPackageExporterUI.Export(modelerGui.Project);
		}

		/// <summary>
		/// Resets only after the user confirms the warning, then refreshes the items that depend on
		/// layout.
		/// </summary>
		void mnuResetLayout_Click(object sender, EventArgs e)
		{
			if (!dialogs.AskWarning("Do you really want to reset the layout of the dockable windows to factory defaults?"))
			{
				return;
			}

			dockControlManager.ResetLayout();
		 	DisenableItems();
		}

		/// <summary>
		/// A null file name means nothing was chosen. For a chosen file such as pkgs\Shop.mpk, Shop
		/// is passed as the second argument.
		/// </summary>
		void mnuImportProjectPackage_Click(object sender, EventArgs e)
		{
			string fileName = Dialogs.OpenFile("Import Project Package", "Zenranix Package Files (*.mpk)|*.mpk|All Files (*.*)|*.*", null);
			if (fileName != null)
			{
				projectPackageImporterUI.Import(fileName, Path.GetFileNameWithoutExtension(fileName), false, "Import Project Package From File");
			}
		}

		void mnuTeamUpdate_Click(object sender, EventArgs e)
		{
			updaterUI.Update(modelerGui.Project);
		}

		void mnuTeamCommit_Click(object sender, EventArgs e)
		{
			revCommitterFactory.CreateRevCommitter(projectManager.Project).Commit(false, "", false);
		}

		/// <summary>
		/// Checkout and open are two steps; a null or empty path from Checkout ends the command
		/// without opening anything.
		/// </summary>
		void mnuTeamDownload_Click(object sender, EventArgs e)
		{
			string projectFilePath = projectCheckouterUI.Checkout(null);

			if (!string.IsNullOrEmpty(projectFilePath))
			{
				projectOpenerUI.OpenProject(projectFilePath);
			}
		}

		void mnuTeamUpload_Click(object sender, EventArgs e)
		{
			projectUploaderUI.UploadAndOpenExistingProject(projectManager.Project);
		}

		/// <summary>
		/// When the branch manager returns a working copy, it goes through the same
		/// checkout-and-open steps as mnuTeamDownload_Click, but with that working copy.
		/// </summary>
		void mnuTeamBranch_Click(object sender, EventArgs e)
		{
			IWorkingCopy workingCopy = branchManagerUI.OpenBranchManager(modelerGui.Project);
			if (workingCopy != null)
			{
				string projectFilePath = projectCheckouterUI.Checkout(workingCopy);

				if (!string.IsNullOrEmpty(projectFilePath))
				{
					projectOpenerUI.OpenProject(projectFilePath);
				}
			}
		}

		void mnuTeamMerge_Click(object sender, EventArgs e)
		{
			revMerger.Merge(modelerGui.Project, MergeType.Merge);
		}

		/// <summary>
		/// Click handler of Reverse Merge Changes, which merges with
		/// MergeType.RevertCommittedChanges.
		/// </summary>
		void mnuRevertCommittedChanges_Click(object sender, EventArgs e)
		{
			revMerger.Merge(modelerGui.Project, MergeType.RevertCommittedChanges);
		}

		/// <summary>
		/// The history form is shown modelessly and is not disposed here; it receives whether
		/// IsSprintrProject holds for the current project.
		/// </summary>
		void mnuTeamHistory_Click(object sender, EventArgs e)
		{
			var historyForm = new HistoryForm(onlineServicesManager.IsSprintrProject(projectManager.Project));
			historyForm.Show();
		}

		/// <summary>
		/// Start, Finish and Cancel of a web-modeler sync map to Merge, Commit and Cancel on the
		/// merge manager; DisenableItems enables Start only without a stored merge branch and the
		/// other two only with one.
		/// </summary>
		void mnuSyncWithWebModeler_Click(object sender, EventArgs e)
		{
			workingCopyMergeManagerUI.Merge();
		}

		void mnuFinishSyncWithWebModeler_Click(object sender, EventArgs e)
		{
			workingCopyMergeManagerUI.Commit();
		}

		void mnuCancelChangesFromWebModeler_Click(object sender, EventArgs e)
		{
			workingCopyMergeManagerUI.Cancel();
		}

		/// <summary>
		/// Stops the local runner before the cloud deployment starts.
		/// </summary>
		void mnuDeployToCloud_Click(object sender, EventArgs e)
		{
			localRunner.Stop();
			cloudDeployer.DeployToCloud(projectManager.Project);
		}

		void mnuMyApps_Click(object sender, EventArgs e)
		{
			mainForm.ShowDashboard();
		}

		void mnuDeveloperPortal_Click(object sender, EventArgs e)
		{
			urlOpener.OpenDeveloperPortal();
		}

		/// <summary>
		/// With no project open, a null file path is passed to the lookup, and the resulting ID is
		/// handed to the URL opener as it is.
		/// </summary>
		private void mnuProjectDashboard_Click(object sender, EventArgs e)
		{
			var sprintrProjectId = sprintrConnector.GetSprintrProjectID(projectManager.Project?.FilePath);
			urlOpener.OpenProjectDashboard(sprintrProjectId);
		}

		void mnuShowChangesOnDisk_Click(object sender, EventArgs e)
		{
			RevChangesOnDiskForm.ShowDialog();
		}

		void mnuUserProfile_Click(object sender, EventArgs e)
		{
			urlOpener.OpenProfile();
		}

		void mnuAddDataSnapshot_Click(object sender, EventArgs e)
		{
			revSnapshotterUI.CreateSnapshot(projectManager.Project);
		}

		void mnuGoToDocument_Click(object sender, EventArgs e)
		{
			using (var gotoDocumentForm = new GotoDocumentForm(modelerGui.Project, guiThreadExecutor))
			{
				gotoDocumentForm.ShowDialog();
			}
		}

		/// <summary>
		/// Takes the first NLog FileTarget and renders its FileName layout with an empty
		/// LogEventInfo to get a concrete path. It returns when no file target is configured and
		/// skips opening when GetDirectoryName returns null. A layout rendering to logs\modeler.log
		/// opens logs.
		/// </summary>
		void mnuOpenLogFileDirectory_Click(object sender, EventArgs e)
		{
			var fileTarget = (FileTarget)LogManager.Configuration.AllTargets.OfType<FileTarget>().FirstOrDefault();
			if (fileTarget == null)
			{
				return;
			}

			var logFileDirectory = Path.GetDirectoryName(fileTarget.FileName.Render(new LogEventInfo()));
			if (logFileDirectory != null)
			{
				processRunner.OpenFolderInWindowsExplorer(logFileDirectory);
			}
		}

		/// <summary>
		/// Rebuilds the Current Language entries from the project's language settings and checks
		/// the active one. Without a project it returns early and keeps any old entries, which
		/// OnProjectClosed clears. Each item's handler captures its own foreach variable.
		/// </summary>
		private void PopulateLanguagesDropdown()
		{
			ILanguageSettings languageSettings = projectManager.Project?.Settings.LanguageSettings;
			if (languageSettings == null)
			{
				return;
			}

			mnuCurrentLanguage.DropDownItems.Clear();
			foreach (Language language in languageSettings.Languages)
			{
				var item = new ToolStripMenuItem(language.DescriptionAndDefault, null, (s, e) => SelectedLanguageChanged(language));
				item.Checked = language == languageSettings.ActiveLanguage;
				mnuCurrentLanguage.DropDownItems.Add(item);
			}
		}

		/// <summary>
		/// Stores the chosen language code under the project's file path in modeler settings, then
		/// calls RaiseStructureChanged on the project; this dropdown is rebuilt whenever
		/// projectManager raises ProjectStructureChanged.
		/// </summary>
		private void SelectedLanguageChanged(Language language)
		{
			IProject project = projectManager.Project;
			if (project == null || language == null)
			{
				return;
			}

			modelerSettingsManager.Settings.SetCurrentLanguageCode(project.FilePath, language.Code);
			project.RaiseStructureChanged();
		}

		/// <summary>
		/// Navigates to the project's language settings document, and does nothing without a
		/// project.
		/// </summary>
		private void mnuLanguageSettings_Click(object sender, EventArgs e)
		{
			IProject project = projectManager.Project;
			if (project != null)
			{
				new DocumentLocation(project.Settings.LanguageSettings).GoTo();
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Disposes the component container only when disposing managed resources, then defers to
		/// UserControl.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer
		/// <summary>
		/// Creates every item, nests them into File, Edit, View, Project, Run, Language and Help
		/// plus the right-aligned sign-in, user, app store and dashboard items, and connects each
		/// Click to the handlers above. Run and Tools start empty here, and the three web-modeler
		/// sync items and their separator start hidden until DisenableItems shows them.
		/// </summary>
		void InitializeComponent()
		{
			this.menuBar = new Zenranix.Modeler.Utility.MenuStripEx();
			this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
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
			this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFind = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFindAdvanced = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNextFindResult = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreviousFindResult = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGoToDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuPreferences = new System.Windows.Forms.ToolStripMenuItem();
			this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewChanges = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewConnector = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewConsole = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewDocumentation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewFindResults1 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewFindResults2 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewGuidance = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewProjectExplorer = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewToolbox = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
			this.debuggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewBreakpoints = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewDebugger = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewVariables = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuFullscreen = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuResetLayout = new System.Windows.Forms.ToolStripMenuItem();
			this.projectMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTeamUpdate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTeamCommit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTeamShowChangesOnDisk = new System.Windows.Forms.ToolStripMenuItem();
			this.teamMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTeamHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuTeamDownload = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTeamUpload = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuTeamBranchManager = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTeamMerge = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTeamReverseMerge = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSyncWithWebModeler = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFinishSyncWithWebModeler = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCancelSyncWithWebModeler = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuAddDataSnapshot = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSyncProjectDirectory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowProjectDirectoryInExplorer = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeployProject = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCreateDeploymentArchive = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCleanDeploymentDirectory = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuDeployToCloud = new System.Windows.Forms.ToolStripMenuItem();
			this.runMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCurrentLanguage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLanguageSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuBatchReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBatchTranslate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLanguageOperations = new System.Windows.Forms.ToolStripMenuItem();
			this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpContents = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuAskAQuestion = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuOpenLogFileDirectory = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.signInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.userMenu = new System.Windows.Forms.ToolStripDropDownButton();
			this.mnuMyApps = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeveloperPortal = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUserProfile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSignOut = new System.Windows.Forms.ToolStripMenuItem();
			this.appStoreMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.projectDashboardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuBar
			// 
			this.menuBar.BackColor = System.Drawing.SystemColors.Control;
			this.menuBar.ClickThrough = true;
			this.menuBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.editMenu,
            this.viewMenu,
            this.projectMenu,
            this.runMenu,
            this.languageToolStripMenuItem,
            this.helpMenu,
            this.signInMenuItem,
            this.userMenu,
            this.appStoreMenuItem,
            this.projectDashboardMenuItem});
			this.menuBar.Location = new System.Drawing.Point(0, 0);
			this.menuBar.Name = "menuBar";
			this.menuBar.Padding = new System.Windows.Forms.Padding(0);
			this.menuBar.ShowItemToolTips = true;
			this.menuBar.Size = new System.Drawing.Size(1293, 45);
			this.menuBar.SuppressHighlighting = false;
			this.menuBar.TabIndex = 1;
			this.menuBar.Text = "menuStrip1";
			// 
			// fileMenu
			// 
			this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
			this.fileMenu.Name = "fileMenu";
			this.fileMenu.Size = new System.Drawing.Size(50, 45);
			this.fileMenu.Text = "&File";
			// 
			// mnuNew
			// 
			this.mnuNew.Name = "mnuNew";
			this.mnuNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.mnuNew.Size = new System.Drawing.Size(324, 30);
			this.mnuNew.Text = "&New Document...";
			this.mnuNew.Click += new System.EventHandler(this.mnuNewDocument_Click);
			// 
			// mnuNewProject
			// 
			this.mnuNewProject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuNewProject.Name = "mnuNewProject";
			this.mnuNewProject.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.N)));
			this.mnuNewProject.Size = new System.Drawing.Size(324, 30);
			this.mnuNewProject.Text = "New &Project...";
			this.mnuNewProject.Click += new System.EventHandler(this.mnuNewProject_Click);
			// 
			// mnuOpenProject
			// 
			this.mnuOpenProject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuOpenProject.Name = "mnuOpenProject";
			this.mnuOpenProject.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.O)));
			this.mnuOpenProject.Size = new System.Drawing.Size(324, 30);
			this.mnuOpenProject.Text = "&Open Project...";
			this.mnuOpenProject.Click += new System.EventHandler(this.mnuOpenProject_Click);
			// 
			// mnuRecentProjects
			// 
			this.mnuRecentProjects.Name = "mnuRecentProjects";
			this.mnuRecentProjects.Size = new System.Drawing.Size(324, 30);
			this.mnuRecentProjects.Text = "&Recent Projects";
			// 
			// toolStripSeparator13
			// 
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			this.toolStripSeparator13.Size = new System.Drawing.Size(321, 6);
			// 
			// mnuSave
			// 
			this.mnuSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuSave.Name = "mnuSave";
			this.mnuSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.mnuSave.Size = new System.Drawing.Size(324, 30);
			this.mnuSave.Text = "&Save";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			// 
			// mnuSaveAll
			// 
			this.mnuSaveAll.Name = "mnuSaveAll";
			this.mnuSaveAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.S)));
			this.mnuSaveAll.Size = new System.Drawing.Size(324, 30);
			this.mnuSaveAll.Text = "Save &All";
			this.mnuSaveAll.Click += new System.EventHandler(this.mnuSaveAll_Click);
			// 
			// mnuClose
			// 
			this.mnuClose.Name = "mnuClose";
			this.mnuClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
			this.mnuClose.Size = new System.Drawing.Size(324, 30);
			this.mnuClose.Text = "&Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// mnuCloseAll
			// 
			this.mnuCloseAll.Name = "mnuCloseAll";
			this.mnuCloseAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.W)));
			this.mnuCloseAll.Size = new System.Drawing.Size(324, 30);
			this.mnuCloseAll.Text = "Close A&ll";
			this.mnuCloseAll.Click += new System.EventHandler(this.mnuCloseAll_Click);
			// 
			// mnuCloseProject
			// 
			this.mnuCloseProject.Name = "mnuCloseProject";
			this.mnuCloseProject.Size = new System.Drawing.Size(324, 30);
			this.mnuCloseProject.Text = "Close Pro&ject";
			this.mnuCloseProject.Click += new System.EventHandler(this.mnuCloseProject_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(321, 6);
			// 
			// mnuExportAsImage
			// 
			this.mnuExportAsImage.Name = "mnuExportAsImage";
			this.mnuExportAsImage.Size = new System.Drawing.Size(324, 30);
			this.mnuExportAsImage.Text = "Export as Ima&ge...";
			this.mnuExportAsImage.Click += new System.EventHandler(this.mnuExportAsImage_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(321, 6);
			// 
			// mnuCreateProjectPackage
			// 
			this.mnuCreateProjectPackage.Name = "mnuCreateProjectPackage";
			this.mnuCreateProjectPackage.Size = new System.Drawing.Size(324, 30);
			this.mnuCreateProjectPackage.Text = "Export Project Pac&kage...";
			this.mnuCreateProjectPackage.Click += new System.EventHandler(this.mnuCreateProjectPackage_Click);
			// 
			// mnuImportProjectPackage
			// 
			this.mnuImportProjectPackage.Name = "mnuImportProjectPackage";
			this.mnuImportProjectPackage.Size = new System.Drawing.Size(324, 30);
			this.mnuImportProjectPackage.Text = "&Import Project Package...";
			this.mnuImportProjectPackage.Click += new System.EventHandler(this.mnuImportProjectPackage_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(321, 6);
			// 
			// mnuExit
			// 
			this.mnuExit.Name = "mnuExit";
			this.mnuExit.Size = new System.Drawing.Size(324, 30);
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// editMenu
			// 
			this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFind,
            this.mnuFindAdvanced,
            this.mnuNextFindResult,
            this.mnuPreviousFindResult,
            this.mnuGoToDocument,
            this.toolStripSeparator7,
            this.toolStripMenuItem7,
            this.mnuPreferences});
			this.editMenu.Name = "editMenu";
			this.editMenu.Size = new System.Drawing.Size(54, 45);
			this.editMenu.Text = "&Edit";
			// 
			// mnuFind
			// 
			this.mnuFind.Name = "mnuFind";
			this.mnuFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.mnuFind.Size = new System.Drawing.Size(334, 30);
			this.mnuFind.Text = "&Find...";
			this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
			// 
			// mnuFindAdvanced
			// 
			this.mnuFindAdvanced.Name = "mnuFindAdvanced";
			this.mnuFindAdvanced.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.F)));
			this.mnuFindAdvanced.Size = new System.Drawing.Size(334, 30);
			this.mnuFindAdvanced.Text = "Find &Advanced...";
			this.mnuFindAdvanced.Click += new System.EventHandler(this.mnuFindAdvanced_Click);
			// 
			// mnuNextFindResult
			// 
			this.mnuNextFindResult.Name = "mnuNextFindResult";
			this.mnuNextFindResult.ShortcutKeyDisplayString = "F3";
			this.mnuNextFindResult.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.mnuNextFindResult.Size = new System.Drawing.Size(334, 30);
			this.mnuNextFindResult.Text = "&Next Find Result";
			this.mnuNextFindResult.Click += new System.EventHandler(this.nextFindResultToolStripMenuItem_Click);
			// 
			// mnuPreviousFindResult
			// 
			this.mnuPreviousFindResult.Name = "mnuPreviousFindResult";
			this.mnuPreviousFindResult.ShortcutKeyDisplayString = "Shift+F3";
			this.mnuPreviousFindResult.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift)));
			this.mnuPreviousFindResult.Size = new System.Drawing.Size(334, 30);
			this.mnuPreviousFindResult.Text = "&Previous Find Result";
			this.mnuPreviousFindResult.Click += new System.EventHandler(this.previousFindResultToolStripMenuItem_Click);
			// 
			// mnuGoToDocument
			// 
			this.mnuGoToDocument.Name = "mnuGoToDocument";
			this.mnuGoToDocument.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
			this.mnuGoToDocument.Size = new System.Drawing.Size(334, 30);
			this.mnuGoToDocument.Text = "&Go to...";
			this.mnuGoToDocument.Click += new System.EventHandler(this.mnuGoToDocument_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(331, 6);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(331, 6);
			// 
			// mnuPreferences
			// 
			this.mnuPreferences.Name = "mnuPreferences";
			this.mnuPreferences.Size = new System.Drawing.Size(334, 30);
			this.mnuPreferences.Text = "Pr&eferences...";
			this.mnuPreferences.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// viewMenu
			// 
			this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewChanges,
            this.mnuViewConnector,
            this.mnuViewConsole,
            this.mnuViewDocumentation,
            this.mnuViewFindResults1,
            this.mnuViewFindResults2,
            this.mnuViewGuidance,
            this.mnuViewProjectExplorer,
            this.mnuViewProperties,
            this.mnuViewToolbox,
            this.toolStripMenuItem16,
            this.debuggerToolStripMenuItem,
            this.toolStripSeparator3,
            this.mnuFullscreen,
            this.mnuResetLayout});
			this.viewMenu.Name = "viewMenu";
			this.viewMenu.Size = new System.Drawing.Size(61, 45);
			this.viewMenu.Text = "&View";
			// 
			// mnuViewChanges
			// 
			this.mnuViewChanges.Name = "mnuViewChanges";
			this.mnuViewChanges.Size = new System.Drawing.Size(229, 30);
			this.mnuViewChanges.Text = "C&hanges";
			this.mnuViewChanges.Click += new System.EventHandler(this.mnuViewChanges_Click);
			// 
			// mnuViewConnector
			// 
			this.mnuViewConnector.Name = "mnuViewConnector";
			this.mnuViewConnector.Size = new System.Drawing.Size(229, 30);
			this.mnuViewConnector.Text = "&Connector";
			this.mnuViewConnector.Click += new System.EventHandler(this.mnuViewConnector_Click);
			// 
			// mnuViewConsole
			// 
			this.mnuViewConsole.Name = "mnuViewConsole";
			this.mnuViewConsole.Size = new System.Drawing.Size(229, 30);
			this.mnuViewConsole.Text = "C&onsole";
			this.mnuViewConsole.Click += new System.EventHandler(this.mnuViewConsole_Click);
			// 
			// mnuViewDocumentation
			// 
			this.mnuViewDocumentation.Name = "mnuViewDocumentation";
			this.mnuViewDocumentation.Size = new System.Drawing.Size(229, 30);
			this.mnuViewDocumentation.Text = "&Documentation";
			this.mnuViewDocumentation.Click += new System.EventHandler(this.mnuViewDocumentation_Click);
			// 
			// mnuViewFindResults1
			// 
			this.mnuViewFindResults1.Name = "mnuViewFindResults1";
			this.mnuViewFindResults1.Size = new System.Drawing.Size(229, 30);
			this.mnuViewFindResults1.Text = "&Find Results 1";
			this.mnuViewFindResults1.Click += new System.EventHandler(this.mnuViewFindResults1_Click);
			// 
			// mnuViewFindResults2
			// 
			this.mnuViewFindResults2.Name = "mnuViewFindResults2";
			this.mnuViewFindResults2.Size = new System.Drawing.Size(229, 30);
			this.mnuViewFindResults2.Text = "F&ind Results 2";
			this.mnuViewFindResults2.Click += new System.EventHandler(this.mnuViewFindResults2_Click);
			// 
			// mnuViewGuidance
			// 
			this.mnuViewGuidance.Name = "mnuViewGuidance";
			this.mnuViewGuidance.Size = new System.Drawing.Size(229, 30);
			this.mnuViewGuidance.Text = "&Get Started";
			this.mnuViewGuidance.Click += new System.EventHandler(this.mnuViewGuidance_Click);
			// 
			// mnuViewProjectExplorer
			// 
			this.mnuViewProjectExplorer.Name = "mnuViewProjectExplorer";
			this.mnuViewProjectExplorer.Size = new System.Drawing.Size(229, 30);
			this.mnuViewProjectExplorer.Text = "P&roject Explorer";
			this.mnuViewProjectExplorer.Click += new System.EventHandler(this.mnuViewProjectExplorer_Click);
			// 
			// mnuViewProperties
			// 
			this.mnuViewProperties.Name = "mnuViewProperties";
			this.mnuViewProperties.Size = new System.Drawing.Size(229, 30);
			this.mnuViewProperties.Text = "&Properties";
			this.mnuViewProperties.Click += new System.EventHandler(this.mnuViewProperties_Click);
			// 
			// mnuViewToolbox
			// 
			this.mnuViewToolbox.Name = "mnuViewToolbox";
			this.mnuViewToolbox.Size = new System.Drawing.Size(229, 30);
			this.mnuViewToolbox.Text = "&Toolbox";
			this.mnuViewToolbox.Click += new System.EventHandler(this.mnuViewToolbox_Click);
			// 
			// toolStripMenuItem16
			// 
			this.toolStripMenuItem16.Name = "toolStripMenuItem16";
			this.toolStripMenuItem16.Size = new System.Drawing.Size(226, 6);
			// 
			// debuggerToolStripMenuItem
			// 
			this.debuggerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewBreakpoints,
            this.mnuViewDebugger,
            this.mnuViewVariables});
			this.debuggerToolStripMenuItem.Name = "debuggerToolStripMenuItem";
			this.debuggerToolStripMenuItem.Size = new System.Drawing.Size(229, 30);
			this.debuggerToolStripMenuItem.Text = "Debug &Windows";
			// 
			// mnuViewBreakpoints
			// 
			this.mnuViewBreakpoints.Name = "mnuViewBreakpoints";
			this.mnuViewBreakpoints.Size = new System.Drawing.Size(210, 30);
			this.mnuViewBreakpoints.Text = "&Breakpoints";
			this.mnuViewBreakpoints.Click += new System.EventHandler(this.mnuViewBreakpoints_Click);
			// 
			// mnuViewDebugger
			// 
			this.mnuViewDebugger.Name = "mnuViewDebugger";
			this.mnuViewDebugger.Size = new System.Drawing.Size(210, 30);
			this.mnuViewDebugger.Text = "Debu&gger";
			this.mnuViewDebugger.Click += new System.EventHandler(this.mnuViewDebugger_Click);
			// 
			// mnuViewVariables
			// 
			this.mnuViewVariables.Name = "mnuViewVariables";
			this.mnuViewVariables.Size = new System.Drawing.Size(210, 30);
			this.mnuViewVariables.Text = "&Variables";
			this.mnuViewVariables.Click += new System.EventHandler(this.mnuViewVariables_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(226, 6);
			// 
			// mnuFullscreen
			// 
			this.mnuFullscreen.Name = "mnuFullscreen";
			this.mnuFullscreen.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F11));
			this.mnuFullscreen.Size = new System.Drawing.Size(229, 30);
			this.mnuFullscreen.Text = "F&ull Screen";
			this.mnuFullscreen.Click += new System.EventHandler(this.mnuFullScreen_Click);
			// 
			// mnuResetLayout
			// 
			this.mnuResetLayout.Name = "mnuResetLayout";
			this.mnuResetLayout.Size = new System.Drawing.Size(229, 30);
			this.mnuResetLayout.Text = "Reset &Layout...";
			this.mnuResetLayout.Click += new System.EventHandler(this.mnuResetLayout_Click);
			// 
			// projectMenu
			// 
			this.projectMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTeamUpdate,
            this.mnuTeamCommit,
            this.mnuTeamShowChangesOnDisk,
            this.teamMenu,
            this.toolStripMenuItem3,
            this.toolsMenu,
            this.toolStripSeparator8,
            this.mnuSyncProjectDirectory,
            this.mnuShowProjectDirectoryInExplorer,
            this.mnuDeployProject,
            this.mnuCreateDeploymentArchive,
            this.mnuCleanDeploymentDirectory,
            this.toolStripMenuItem8,
            this.mnuDeployToCloud});
			this.projectMenu.Name = "projectMenu";
			this.projectMenu.Size = new System.Drawing.Size(78, 45);
			this.projectMenu.Text = "&Project";
			// 
			// mnuTeamUpdate
			// 
			this.mnuTeamUpdate.Name = "mnuTeamUpdate";
			this.mnuTeamUpdate.Size = new System.Drawing.Size(418, 30);
			this.mnuTeamUpdate.Text = "&Update";
			this.mnuTeamUpdate.Click += new System.EventHandler(this.mnuTeamUpdate_Click);
			// 
			// mnuTeamCommit
			// 
			this.mnuTeamCommit.Name = "mnuTeamCommit";
			this.mnuTeamCommit.Size = new System.Drawing.Size(418, 30);
			this.mnuTeamCommit.Text = "C&ommit...";
			this.mnuTeamCommit.Click += new System.EventHandler(this.mnuTeamCommit_Click);
			// 
			// mnuTeamShowChangesOnDisk
			// 
			this.mnuTeamShowChangesOnDisk.Name = "mnuTeamShowChangesOnDisk";
			this.mnuTeamShowChangesOnDisk.Size = new System.Drawing.Size(418, 30);
			this.mnuTeamShowChangesOnDisk.Text = "Show Changes on D&isk";
			this.mnuTeamShowChangesOnDisk.Click += new System.EventHandler(this.mnuShowChangesOnDisk_Click);
			// 
			// teamMenu
			// 
			this.teamMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTeamHistory,
            this.toolStripMenuItem1,
            this.mnuTeamDownload,
            this.mnuTeamUpload,
            this.toolStripMenuItem9,
            this.mnuTeamBranchManager,
            this.mnuTeamMerge,
            this.mnuTeamReverseMerge,
            this.toolStripMenuItem13,
            this.mnuSyncWithWebModeler,
            this.mnuFinishSyncWithWebModeler,
            this.mnuCancelSyncWithWebModeler,
            this.toolStripSeparator4,
            this.mnuAddDataSnapshot});
			this.teamMenu.Name = "teamMenu";
			this.teamMenu.Size = new System.Drawing.Size(418, 30);
			this.teamMenu.Text = "&More Versioning";
			// 
			// mnuTeamHistory
			// 
			this.mnuTeamHistory.Name = "mnuTeamHistory";
			this.mnuTeamHistory.Size = new System.Drawing.Size(415, 30);
			this.mnuTeamHistory.Text = "&History...";
			this.mnuTeamHistory.Click += new System.EventHandler(this.mnuTeamHistory_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(412, 6);
			// 
			// mnuTeamDownload
			// 
			this.mnuTeamDownload.Name = "mnuTeamDownload";
			this.mnuTeamDownload.Size = new System.Drawing.Size(415, 30);
			this.mnuTeamDownload.Text = "&Download from Version Control Server...";
			this.mnuTeamDownload.Click += new System.EventHandler(this.mnuTeamDownload_Click);
			// 
			// mnuTeamUpload
			// 
			this.mnuTeamUpload.Name = "mnuTeamUpload";
			this.mnuTeamUpload.Size = new System.Drawing.Size(415, 30);
			this.mnuTeamUpload.Text = "U&pload to Version Control Server...";
			this.mnuTeamUpload.Click += new System.EventHandler(this.mnuTeamUpload_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(412, 6);
			// 
			// mnuTeamBranchManager
			// 
			this.mnuTeamBranchManager.Name = "mnuTeamBranchManager";
			this.mnuTeamBranchManager.Size = new System.Drawing.Size(415, 30);
			this.mnuTeamBranchManager.Text = "Manage &Branch Lines...";
			this.mnuTeamBranchManager.Click += new System.EventHandler(this.mnuTeamBranch_Click);
			// 
			// mnuTeamMerge
			// 
			this.mnuTeamMerge.Name = "mnuTeamMerge";
			this.mnuTeamMerge.Size = new System.Drawing.Size(415, 30);
			this.mnuTeamMerge.Text = "&Merge Changes Here...";
			this.mnuTeamMerge.Click += new System.EventHandler(this.mnuTeamMerge_Click);
			// 
			// mnuTeamReverseMerge
			// 
			this.mnuTeamReverseMerge.Name = "mnuTeamReverseMerge";
			this.mnuTeamReverseMerge.Size = new System.Drawing.Size(415, 30);
			this.mnuTeamReverseMerge.Text = "&Reverse Merge Changes...";
			this.mnuTeamReverseMerge.Click += new System.EventHandler(this.mnuRevertCommittedChanges_Click);
			// 
			// toolStripMenuItem13
			// 
			this.toolStripMenuItem13.Name = "toolStripMenuItem13";
			this.toolStripMenuItem13.Size = new System.Drawing.Size(412, 6);
			// 
			// mnuSyncWithWebModeler
			// 
			this.mnuSyncWithWebModeler.Name = "mnuSyncWithWebModeler";
			this.mnuSyncWithWebModeler.Size = new System.Drawing.Size(415, 30);
			this.mnuSyncWithWebModeler.Text = "&Sync with Web Modeler";
			this.mnuSyncWithWebModeler.Visible = false;
			this.mnuSyncWithWebModeler.Click += new System.EventHandler(this.mnuSyncWithWebModeler_Click);
			// 
			// mnuFinishSyncWithWebModeler
			// 
			this.mnuFinishSyncWithWebModeler.Name = "mnuFinishSyncWithWebModeler";
			this.mnuFinishSyncWithWebModeler.Size = new System.Drawing.Size(415, 30);
			this.mnuFinishSyncWithWebModeler.Text = "&Finish Sync with  Web Modeler";
			this.mnuFinishSyncWithWebModeler.Visible = false;
			this.mnuFinishSyncWithWebModeler.Click += new System.EventHandler(this.mnuFinishSyncWithWebModeler_Click);
			// 
			// mnuCancelSyncWithWebModeler
			// 
			this.mnuCancelSyncWithWebModeler.Name = "mnuCancelSyncWithWebModeler";
			this.mnuCancelSyncWithWebModeler.Size = new System.Drawing.Size(415, 30);
			this.mnuCancelSyncWithWebModeler.Text = "&Cancel Sync/Unlock Web Modeler";
			this.mnuCancelSyncWithWebModeler.Visible = false;
			this.mnuCancelSyncWithWebModeler.Click += new System.EventHandler(this.mnuCancelChangesFromWebModeler_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(412, 6);
			this.toolStripSeparator4.Visible = false;
			// 
			// mnuAddDataSnapshot
			// 
			this.mnuAddDataSnapshot.Name = "mnuAddDataSnapshot";
			this.mnuAddDataSnapshot.Size = new System.Drawing.Size(415, 30);
			this.mnuAddDataSnapshot.Text = "&Add Snapshot of Data";
			this.mnuAddDataSnapshot.Click += new System.EventHandler(this.mnuAddDataSnapshot_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(415, 6);
			// 
			// toolsMenu
			// 
			this.toolsMenu.Name = "toolsMenu";
			this.toolsMenu.Size = new System.Drawing.Size(418, 30);
			this.toolsMenu.Text = "&Tools";
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(415, 6);
			// 
			// mnuSyncProjectDirectory
			// 
			this.mnuSyncProjectDirectory.Name = "mnuSyncProjectDirectory";
			this.mnuSyncProjectDirectory.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.mnuSyncProjectDirectory.Size = new System.Drawing.Size(418, 30);
			this.mnuSyncProjectDirectory.Text = "Synchronize &Project Directory";
			this.mnuSyncProjectDirectory.Click += new System.EventHandler(this.mnuSyncPluginDirectory_Click);
			// 
			// mnuShowProjectDirectoryInExplorer
			// 
			this.mnuShowProjectDirectoryInExplorer.Name = "mnuShowProjectDirectoryInExplorer";
			this.mnuShowProjectDirectoryInExplorer.Size = new System.Drawing.Size(418, 30);
			this.mnuShowProjectDirectoryInExplorer.Text = "Show Project Directory in &Explorer";
			this.mnuShowProjectDirectoryInExplorer.Click += new System.EventHandler(this.mnuShowProjectDirectoryInExplorer_Click);
			// 
			// mnuDeployProject
			// 
			this.mnuDeployProject.Name = "mnuDeployProject";
			this.mnuDeployProject.ShortcutKeys = System.Windows.Forms.Keys.F6;
			this.mnuDeployProject.Size = new System.Drawing.Size(418, 30);
			this.mnuDeployProject.Text = "&Deploy for Eclipse";
			this.mnuDeployProject.Click += new System.EventHandler(this.mnuDeploy_Click);
			// 
			// mnuCreateDeploymentArchive
			// 
			this.mnuCreateDeploymentArchive.Name = "mnuCreateDeploymentArchive";
			this.mnuCreateDeploymentArchive.ShortcutKeys = System.Windows.Forms.Keys.F7;
			this.mnuCreateDeploymentArchive.Size = new System.Drawing.Size(418, 30);
			this.mnuCreateDeploymentArchive.Text = "Create Deployment P&ackage...";
			this.mnuCreateDeploymentArchive.Click += new System.EventHandler(this.mnuCreateDeploymentArchive_Click);
			// 
			// mnuCleanDeploymentDirectory
			// 
			this.mnuCleanDeploymentDirectory.Name = "mnuCleanDeploymentDirectory";
			this.mnuCleanDeploymentDirectory.Size = new System.Drawing.Size(418, 30);
			this.mnuCleanDeploymentDirectory.Text = "&Clean Deployment Directory";
			this.mnuCleanDeploymentDirectory.Click += new System.EventHandler(this.mnuCleanDeploymentDirectory_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(415, 6);
			// 
			// mnuDeployToCloud
			// 
			this.mnuDeployToCloud.Name = "mnuDeployToCloud";
			this.mnuDeployToCloud.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5)));
			this.mnuDeployToCloud.Size = new System.Drawing.Size(418, 30);
			this.mnuDeployToCloud.Text = "Deploy to Licensed C&loud Node";
			this.mnuDeployToCloud.Click += new System.EventHandler(this.mnuDeployToCloud_Click);
			// 
			// runMenu
			// 
			this.runMenu.Name = "runMenu";
			this.runMenu.Size = new System.Drawing.Size(55, 45);
			this.runMenu.Text = "&Run";
			// 
			// languageToolStripMenuItem
			// 
			this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCurrentLanguage,
            this.mnuLanguageSettings,
            this.toolStripSeparator9,
            this.mnuBatchReplace,
            this.mnuBatchTranslate,
            this.mnuLanguageOperations});
			this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
			this.languageToolStripMenuItem.Size = new System.Drawing.Size(101, 45);
			this.languageToolStripMenuItem.Text = "&Language";
			// 
			// mnuCurrentLanguage
			// 
			this.mnuCurrentLanguage.Name = "mnuCurrentLanguage";
			this.mnuCurrentLanguage.Size = new System.Drawing.Size(278, 30);
			this.mnuCurrentLanguage.Text = "&Current Language";
			// 
			// mnuLanguageSettings
			// 
			this.mnuLanguageSettings.Name = "mnuLanguageSettings";
			this.mnuLanguageSettings.Size = new System.Drawing.Size(278, 30);
			this.mnuLanguageSettings.Text = "Language &Settings...";
			this.mnuLanguageSettings.Click += new System.EventHandler(this.mnuLanguageSettings_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(275, 6);
			// 
			// mnuBatchReplace
			// 
			this.mnuBatchReplace.Name = "mnuBatchReplace";
			this.mnuBatchReplace.Size = new System.Drawing.Size(278, 30);
			this.mnuBatchReplace.Text = "Batc&h Replace...";
			this.mnuBatchReplace.Click += new System.EventHandler(this.mnuBatchReplace_Click);
			// 
			// mnuBatchTranslate
			// 
			this.mnuBatchTranslate.Name = "mnuBatchTranslate";
			this.mnuBatchTranslate.Size = new System.Drawing.Size(278, 30);
			this.mnuBatchTranslate.Text = "&Batch Translate...";
			this.mnuBatchTranslate.Click += new System.EventHandler(this.mnuBatchTranslate_Click);
			// 
			// mnuLanguageOperations
			// 
			this.mnuLanguageOperations.Name = "mnuLanguageOperations";
			this.mnuLanguageOperations.Size = new System.Drawing.Size(278, 30);
			this.mnuLanguageOperations.Text = "Language &Operations...";
			this.mnuLanguageOperations.Click += new System.EventHandler(this.mnuLanguageOperations_Click);
			// 
			// helpMenu
			// 
			this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpHelp,
            this.mnuHelpContents,
            this.toolStripMenuItem5,
            this.mnuAskAQuestion,
            this.toolStripMenuItem15,
            this.mnuOpenLogFileDirectory,
            this.toolStripMenuItem6,
            this.mnuAbout});
			this.helpMenu.Name = "helpMenu";
			this.helpMenu.Size = new System.Drawing.Size(61, 45);
			this.helpMenu.Text = "&Help";
			// 
			// mnuHelpHelp
			// 
			this.mnuHelpHelp.Name = "mnuHelpHelp";
			this.mnuHelpHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.mnuHelpHelp.Size = new System.Drawing.Size(283, 30);
			this.mnuHelpHelp.Text = "&Help";
			this.mnuHelpHelp.Click += new System.EventHandler(this.mnuHelpHelp_Click);
			// 
			// mnuHelpContents
			// 
			this.mnuHelpContents.Name = "mnuHelpContents";
			this.mnuHelpContents.Size = new System.Drawing.Size(283, 30);
			this.mnuHelpContents.Text = "Help &Contents";
			this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(280, 6);
			// 
			// mnuAskAQuestion
			// 
			this.mnuAskAQuestion.Name = "mnuAskAQuestion";
			this.mnuAskAQuestion.Size = new System.Drawing.Size(283, 30);
			this.mnuAskAQuestion.Text = "Ask a &Question";
			this.mnuAskAQuestion.Click += new System.EventHandler(this.mnuAskAQuestion_Click);
			// 
			// toolStripMenuItem15
			// 
			this.toolStripMenuItem15.Name = "toolStripMenuItem15";
			this.toolStripMenuItem15.Size = new System.Drawing.Size(280, 6);
			// 
			// mnuOpenLogFileDirectory
			// 
			this.mnuOpenLogFileDirectory.Name = "mnuOpenLogFileDirectory";
			this.mnuOpenLogFileDirectory.Size = new System.Drawing.Size(283, 30);
			this.mnuOpenLogFileDirectory.Text = "Open &Log File Directory";
			this.mnuOpenLogFileDirectory.Click += new System.EventHandler(this.mnuOpenLogFileDirectory_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(280, 6);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Name = "mnuAbout";
			this.mnuAbout.Size = new System.Drawing.Size(283, 30);
			this.mnuAbout.Text = "&About Zenranix Modeler";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// signInMenuItem
			// 
			this.signInMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.signInMenuItem.Name = "signInMenuItem";
			this.signInMenuItem.Size = new System.Drawing.Size(147, 45);
			this.signInMenuItem.Text = "Sign in to &MxID";
			this.signInMenuItem.Click += new System.EventHandler(this.mnuMxID_Click);
			// 
			// userMenu
			// 
			this.userMenu.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.userMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMyApps,
            this.mnuDeveloperPortal,
            this.mnuUserProfile,
            this.mnuSignOut});
			this.userMenu.Margin = new System.Windows.Forms.Padding(0);
			this.userMenu.Name = "userMenu";
			this.userMenu.Size = new System.Drawing.Size(202, 45);
			this.userMenu.Text = "username@account.example";
			// 
			// mnuMyApps
			// 
			this.mnuMyApps.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.mnuMyApps.Name = "mnuMyApps";
			this.mnuMyApps.Size = new System.Drawing.Size(227, 30);
			this.mnuMyApps.Text = "My Apps";
			this.mnuMyApps.Click += new System.EventHandler(this.mnuMyApps_Click);
			// 
			// mnuDeveloperPortal
			// 
			this.mnuDeveloperPortal.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.mnuDeveloperPortal.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.mnuDeveloperPortal.Name = "mnuDeveloperPortal";
			this.mnuDeveloperPortal.Size = new System.Drawing.Size(227, 30);
			this.mnuDeveloperPortal.Text = "Developer Portal";
			this.mnuDeveloperPortal.Click += new System.EventHandler(this.mnuDeveloperPortal_Click);
			// 
			// mnuUserProfile
			// 
			this.mnuUserProfile.Name = "mnuUserProfile";
			this.mnuUserProfile.Size = new System.Drawing.Size(227, 30);
			this.mnuUserProfile.Text = "My Profile";
			this.mnuUserProfile.ToolTipText = "Open the user profile on the Zenranix App Platform";
			this.mnuUserProfile.Click += new System.EventHandler(this.mnuUserProfile_Click);
			// 
			// mnuSignOut
			// 
			this.mnuSignOut.Name = "mnuSignOut";
			this.mnuSignOut.Size = new System.Drawing.Size(227, 30);
			this.mnuSignOut.Text = "Sign out";
			this.mnuSignOut.Click += new System.EventHandler(this.mnuSignOut_Click);
			// 
			// appStoreMenuItem
			// 
			this.appStoreMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.appStoreMenuItem.Name = "appStoreMenuItem";
			this.appStoreMenuItem.Size = new System.Drawing.Size(12, 45);
			this.appStoreMenuItem.ToolTipText = "App Store";
			this.appStoreMenuItem.Click += new System.EventHandler(this.mnuAppStore_Click);
			// 
			// projectDashboardMenuItem
			// 
			this.projectDashboardMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.projectDashboardMenuItem.Name = "projectDashboardMenuItem";
			this.projectDashboardMenuItem.Size = new System.Drawing.Size(12, 45);
			this.projectDashboardMenuItem.ToolTipText = "Project Dashboard";
			this.projectDashboardMenuItem.Click += new System.EventHandler(this.mnuProjectDashboard_Click);
			// 
			// MenuBarControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.menuBar);
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.Name = "MenuBarControl";
			this.Size = new System.Drawing.Size(1293, 45);
			this.menuBar.ResumeLayout(false);
			this.menuBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
