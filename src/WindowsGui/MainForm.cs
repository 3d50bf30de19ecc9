/*
 * Builds and runs the main window: a WinForms form whose panels and editor tabs are hosted by a
 * SandDock docking manager, with injected services for settings, sign-in, the dashboard, the App
 * Store and the window's title and status. The constructor sets up the menus, the panels and the
 * default dock layout, then subscribes to sign-in, project and application events. After that, the
 * form turns docking-manager events (activation, closing, context menus, the active-files list)
 * into calls on modelerGui. It keeps shared state in activeEditorTab, previousDockControl,
 * preFullScreenDockLayout and dontDoSaveOrDiscardDuringCloseEvent. Dock layouts are stored as
 * strings in the settings when a project closes and restored when a project changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TD.SandDock;
using System.Windows.Forms.Integration;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Guidance;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.WindowsGui.Dashboard;

using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Microflows.Debugger;

namespace Zenranix.Modeler.WindowsGui
{
	[Service]
	public partial class MainForm : Form, IMainForm, IDispatcher, IDockControlContainer
	{
		/// <summary>
		/// Held as the concrete ModelerGui: the constructor casts the injected IModelerGui, so any
		/// other implementation fails with InvalidCastException at construction.
		/// </summary>
		private readonly ModelerGui modelerGui;
		private readonly IGuiPluginManager guiPluginManager;
		private readonly IDocumentControlManager documentControlManager;
		private readonly IModelerSettingsManager modelerSettingsManager;
		private readonly IDashboardManager dashboardManager;
		private readonly ISignInManager signInManager;
		private readonly IApplicationManager applicationManager;
		private readonly IMenuBarViewModel menuBarViewModel;
		private readonly IEnumerable<IDockableWindowProvider> dockableWindowProviders;
		private readonly IUrlOpener urlOpener;

		/// <summary>
		/// The editor tab most recently activated; it is replaced only when a TabbedDocument
		/// activates, and cleared when that tab closes. GetActiveTabbedEditorControl reads it.
		/// </summary>
		private EditorTab activeEditorTab;
		/// <summary>
		/// The dock activated just before the current one, compared against propertiesDock in the
		/// activation handler.
		/// </summary>
		private DockControl previousDockControl;
		/// <summary>
		/// Layout captured by InitDockLayout after the optional panels are closed; ResetLayout goes
		/// back to it.
		/// </summary>
		private string defaultDockLayout;

		private DashboardTab dashboardTab;
		private AppStore.AppStoreTab appStoreTab;
		/// <summary>
		/// Non-null exactly while in full screen, holding the layout to restore; IsFullScreen is
		/// derived from it.
		/// </summary>
		private string preFullScreenDockLayout;
		/// <summary>
		/// True only inside CloseAllTabsBut, so the closing handler skips its per-tab save prompt
		/// after the one combined prompt.
		/// </summary>
		private bool dontDoSaveOrDiscardDuringCloseEvent;

		private IContainer components;
		private SandDockManager sandDockManager;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel statusLabel;
		private ModelerDock propertiesDock;
		private PropertiesControl propertiesControl;
		private DockableWindow connectorDock;
		private ConnectorControl connectorControl;
		private DockContainer dockContainer3;
		private ModelerDock projectExplorerDock;
		private ProjectExplorerControl projectExplorerControl;
		private GuidanceControl guidanceControl;
		private DockableWindow errorsDock;
		private ErrorListControl errorListControl;
		private DockableWindow findResults1Dock;
		private FindResultsControl findResults1Control;
		private DockableWindow documentationDock;
		private DocumentationControl documentationControl;
		private DockableWindow consoleDock;
		private ConsoleControl consoleControl;
		private ToolTip toolTip1;
		private DockContainer dockContainer2;
		private DockableWindow toolboxDock;
		private ToolboxControl toolboxControl;
		private DockableWindow breakPointsDock;
		private BreakpointsControl breakpointsControl;
		private ToolStripProgressBar progressBar;
		private DockableWindow findResults2Dock;
		private FindResultsControl findResults2Control;
		private DockableWindow changesDock;
		private RevStatusControl revStatusControl;
		private DockableWindow storiesDock;
		private StoriesControl storiesControl;
		private DockableWindow debuggerDock;
		private DebuggerControl debuggerControl;
		private DockableWindow variablesDock;
		private VariablesControl variablesControl;
		private DockableWindow guidanceDock;
		private MenuBarControl mainMenuBar;
		private DockContainer dockContainer1;

		/// <summary>
		/// Order matters: controls exist only after InitializeComponent, the View and Edit menu
		/// items are added to the view model before the menu bar is initialised with this form, and
		/// the dock layout is captured before settings and project events can change it.
		/// </summary>
		public MainForm(
			[NotNull] IModelerGui _modelerGui,
			[NotNull] IGuiPluginManager guiPluginManager,
			[NotNull] IDocumentControlManager documentControlManager,
			[NotNull] IModelerSettingsManager modelerSettingsManager,
			[NotNull] IDashboardManager dashboardManager,
			[NotNull] ISignInManager signInManager,
			[NotNull] IApplicationManager applicationManager,
			[NotNull] IMenuBarViewModel menuBarViewModel,
			[NotNull] IEnumerable<IDockableWindowProvider> dockableWindowProviders,
			[NotNull] IUrlOpener urlOpener)
		{
			modelerGui = (ModelerGui)_modelerGui;
			this.guiPluginManager = guiPluginManager ?? throw new ArgumentNullException("guiPluginManager");
			this.documentControlManager = documentControlManager ?? throw new ArgumentNullException("documentControlManager");
			this.modelerSettingsManager = modelerSettingsManager ?? throw new ArgumentNullException("modelerSettingsManager");
			this.dashboardManager = dashboardManager ?? throw new ArgumentNullException("dashboardManager");
			this.signInManager = signInManager ?? throw new ArgumentNullException("signInManager");
			this.applicationManager = applicationManager ?? throw new ArgumentNullException("applicationManager");
			this.menuBarViewModel = menuBarViewModel ?? throw new ArgumentNullException("menuBarViewModel");
			this.dockableWindowProviders = dockableWindowProviders ?? throw new ArgumentNullException("dockableWindowProviders");
			this.urlOpener = urlOpener ?? throw new ArgumentNullException("urlOpener");

			InitializeComponent();
			
			InitMenuItems();
			
			mainMenuBar.Init(this);
			mainMenuBar.MenuStrip.BackColor = Color.Empty;
			mainMenuBar.MenuStrip.Renderer = new ZenranixToolStripRenderer();
			MainMenuStrip = mainMenuBar.MenuStrip;

			Icon = LoadIcon();

			// The activation handler returns early while this is false; CloseAllDocks turns it off
			// temporarily.
			documentControlManager.RaiseTabChangedEvents = true;
			modelerGui.Init(this);
			guiPluginManager.Init();

			sandDockManager.Renderer = new ZenranixSandDockRenderer();
			InitDockLayout();

			// Both sign-in and sign-out copy the window geometry into the settings and then have
			// the settings manager save them.
			signInManager.UserSignedIn += () =>
			{
				SaveSettings();
				modelerSettingsManager.SaveSettings();
			};
			signInManager.UserSignedOut += delegate() {
				SaveSettings();
				modelerSettingsManager.SaveSettings();
			};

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
			guidanceControl.Init(this);

			errorListControl.DockTitleChanged += () => SetDockTitle(errorListControl, errorListControl.DockTitle);
			errorListControl.TabTitleChanged += () => SetDockTabText(errorListControl, errorListControl.TabTitle);
			errorListControl.ActivationRequest += () => ActivateDock(errorListControl);

			// Applies the saved window position, size and maximised state. The saved position is
			// moved back on screen if it is off every screen.
			LoadSettings();

			// On project close the layout is saved. In full screen the saved pre-full-screen
			// layout is stored, so the reduced full-screen layout is never persisted. Unless the
			// whole modeler is closing, full-screen state is dropped and InitGUI closes the panels
			// and shows the dashboard.
			modelerGui.ProjectClosed += (project, modelerIsClosing) => {
				ModelerGui.Instance.Settings.DockLayout = preFullScreenDockLayout ?? sandDockManager.GetLayout();
				if (!modelerIsClosing) {
					preFullScreenDockLayout = null;
					InitGUI();
				}
			};
			((ModelerCore)modelerGui).ProjectChanged += delegate(IProject project) {
				CloseAllTabs();
				sandDockManager.SetLayout(ModelerGui.Instance.Settings.DockLayout);
				modelerGui.UpdateTabs();
			};

			InitMenuStripPlugins();

			InitGUI();

			sandDockManager.DockSystemContainer.BackColor = Color.FromArgb(169, 169, 169);
			// A value of DpiUtil.DpiAware(1) below 2 selects the 1x background image; any higher
			// value selects the 2x image.
			sandDockManager.DockSystemContainer.BackgroundImage = DpiUtil.DpiAware(1) < 2 ? Resources.DockControlBackground_1x : Resources.DockControlBackground_2x;
			sandDockManager.DockSystemContainer.BackgroundImageLayout = ImageLayout.Zoom;
			// Uses reflection to replace DockControl's private static Image field with
			// Icons.ExpandTab. Single throws if the type has no such field or more than one.
			typeof (DockControl).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
				.Single(info => info.FieldType == typeof (Image)).SetValue(typeof (DockControl), Icons.ExpandTab);
			applicationManager.TitleChanged += (title) => { Text = title; };
			applicationManager.StatusChanged += () =>
			{
				statusLabel.Text = applicationManager.StatusText;
				progressBar.Visible = applicationManager.IsBusy;
			};
			// The application manager can ask the form to flash its taskbar entry or to close;
			// Close runs the normal FormClosing path.
			applicationManager.RequestFlashWindow += Flash;
			applicationManager.RequestClose += Close;
		}

		/// <summary>
		/// Adds one View menu item per dockable-window provider except "TestButtons". Because
		/// GetMenuItemAction throws for unknown ids, a provider with any other id makes
		/// construction fail. It also adds Next/Previous Error to the Edit menu on F8 and Shift+F8.
		/// </summary>
		private void InitMenuItems()
		{
			foreach (var menuItemsFromProvider in dockableWindowProviders.Where(p => p.Id != "TestButtons"))
			{
				var menuItemViewModel = new MenuItemViewModel
				{
					Menu = "View",
					Position = menuItemsFromProvider.MenuItemPosition,
					Text = menuItemsFromProvider.MenuItemTitle,
					Icon = menuItemsFromProvider.Icon,
					Action = GetMenuItemAction(menuItemsFromProvider.Id)
				};
				menuBarViewModel.AddMenuItem(menuItemViewModel);
			}
			
			var nextErrorMenuItemViewModel = new MenuItemViewModel()
			{
				Menu = "Edit", 
				Position = 6,
				Text = "Next Error", 
				ShortcutKey = Keys.F8,
				Action = () => errorListControl.NextError()
			};
			menuBarViewModel.AddMenuItem(nextErrorMenuItemViewModel);
		
			var previousErrorMenuItemViewModel = new MenuItemViewModel()
			{
				Menu = "Edit",
				Position = 7,
				Text = "Previous Error", 
				ShortcutKey = Keys.F8 | Keys.Shift,
				Action = () => errorListControl.PreviousError()
			};
			menuBarViewModel.AddMenuItem(previousErrorMenuItemViewModel);
		}

		/// <summary>
		/// Maps a provider id to the action that brings its panel forward; only "ErrorList" and
		/// "Stories" are recognised.
		/// </summary>
		private Action GetMenuItemAction(string providerId)
		{
			switch (providerId)
			{
				case "ErrorList":
					return () => ActivateDock(errorListControl);
				case "Stories":
					return () => ActivateDock(storiesControl);
				default:
					throw new ArgumentOutOfRangeException("providerId", providerId, null);
			}
		}

		/// <summary>
		/// Reads the icon from a WPF pack-URI resource; if the lookup returns null, the form keeps
		/// no custom icon.
		/// </summary>
		private static Icon LoadIcon()
		{
			var info = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/Modeler;component/Resources/Zenranix.ico"));
			if (info != null) {
				return new Icon(info.Stream);
			}
			return null;
		}

		/// <summary>
		/// Raised with the first child control of each activated dock, and by external callers
		/// through RaiseActiveControlChanged.
		/// </summary>
		public event Action<Control> ActiveControlChanged;

		private void InitMenuStripPlugins()
		{
			guiPluginManager.InitUI(mainMenuBar.MenuStrip);
		}

		/// <summary>
		/// The optional panels are closed before the layout is captured, so the default layout
		/// shows only the remaining panels. An empty saved layout is seeded with this default.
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

			defaultDockLayout = sandDockManager.GetLayout();
			if (String.IsNullOrEmpty(ModelerGui.Instance.Settings.DockLayout)) {
				ModelerGui.Instance.Settings.DockLayout = defaultDockLayout;
			}
		}

		/// <summary>
		/// Started is raised only once the form has been shown for the first time.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			applicationManager.RaiseStarted();
		}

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

		public IDebuggerControl DebuggerControl
		{
			get { return debuggerControl; }
		}

		public RevStatusControl RevStatusControl
		{
			get { return revStatusControl; }
		}

		public VariablesControl VariablesControl
		{
			get { return variablesControl; }
		}

		/// <summary>
		/// Resets the window to its no-project state: every panel closed, the dashboard shown, tabs
		/// refreshed and the title taken from the application manager.
		/// </summary>
		private void InitGUI()
		{
			CloseAllDocks();
			ShowDashboard();
			modelerGui.UpdateTabs();
			Text = applicationManager.Title;
		}

		/// <summary>
		/// The cast makes this call Control.Invoke(Delegate) and not this overload again, so the
		/// action runs on the UI thread.
		/// </summary>
		public void Invoke(Action action)
		{
			Invoke((Delegate)action);
		}

		/// <summary>
		/// Restores the layout captured at start-up, ignoring the one saved in the settings.
		/// </summary>
		public void ResetLayout()
		{
			sandDockManager.SetLayout(defaultDockLayout);
		}

		private IEnumerable<EditorTab> GetEditorTabs()
		{
			return sandDockManager.GetDockControls(DockSituation.Document).OfType<EditorTab>();
		}

		/// <summary>
		/// Only EditorTab documents set activeEditorTab; another TabbedDocument sets it to null,
		/// and non-document docks leave it alone. Example: with editor A active, clicking the
		/// properties dock calls UpdateForActiveTab(false), and clicking A again passes false too,
		/// because the previous dock was propertiesDock and the tab did not change. The
		/// editor-changed event fires only when the tab really changed.
		/// </summary>
		private void sandDockManager_DockControlActivated(object sender, DockControlEventArgs e)
		{
			if (!documentControlManager.RaiseTabChangedEvents)
				return;
			var beforeActiveEditorTab = activeEditorTab;
			if (e.DockControl is TabbedDocument)
			{
				activeEditorTab = e.DockControl as EditorTab;
			}
			if (e.DockControl is UserTabbedDocument) {
				modelerGui.UpdateForActiveTab(previousDockControl != propertiesDock || beforeActiveEditorTab != activeEditorTab);
				if (beforeActiveEditorTab != activeEditorTab)
					modelerGui.RaiseActiveEditorTabChanged(activeEditorTab.Apply(t => t.EditorControl));
			}
			else {
				modelerGui.UpdateForActiveTab(false);
			}
			previousDockControl = e.DockControl;

			// Assumes every activated dock has at least one child control; Controls[0] throws
			// otherwise.
			RaiseActiveControlChanged(e.DockControl.Controls[0]);
		}

		/// <summary>
		/// Callers may invoke this directly to announce a focused control outside the docking
		/// events.
		/// </summary>
		public void RaiseActiveControlChanged(Control control)
		{
			if (ActiveControlChanged != null) 
				ActiveControlChanged(control);
		}

		/// <summary>
		/// A panel's ModelerDockControl may cancel its own closing first. For editor tabs, the
		/// editor must save or discard its changes unless a bulk close has already asked; refusing
		/// cancels the close. activeEditorTab is cleared only when the close goes ahead.
		/// </summary>
		private void sandDockManager_DockControlClosing(object sender, DockControlClosingEventArgs e)
		{
			var dockableWindow = e.DockControl as DockableWindow;
			ModelerDockControl dockControl = dockableWindow == null ? null : dockableWindow.Controls.OfType<ModelerDockControl>().FirstOrDefault();
			if (dockControl != null) {
				var eventArgs = new CancelEventArgs();
				dockControl.RaiseDockClosing(eventArgs);
				e.Cancel = eventArgs.Cancel;
			}
			var editorTab = e.DockControl as EditorTab;
			if (editorTab == null)
				return;
			if (!dontDoSaveOrDiscardDuringCloseEvent && !editorTab.EditorControl.SaveOrDiscardChanges()) {
				e.Cancel = true;
				return;
			}
			if (editorTab == activeEditorTab) 
				activeEditorTab = null;
		}

		/// <summary>
		/// Docks that are neither a ModelerTab nor a DockableWindow get no context menu.
		/// </summary>
		private void sandDockManager_ShowControlContextMenu(object sender, ShowControlContextMenuEventArgs e)
		{
			var menu = CreateContextMenuStrip(e.DockControl);
			if (menu != null)
				menu.Show(e.DockControl, e.Position);
		}

		private void WindowsGUI_Shown(object sender, EventArgs e)
		{
			Activate();
		}

		/// <summary>
		/// Window settings are saved before the project is asked to close, so they are kept even
		/// when the close is then cancelled. The true argument tells project-closed handlers that
		/// the modeler itself is closing.
		/// </summary>
		private void MainGUI_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveSettings();
			if (!modelerGui.CloseProject(true))
				e.Cancel = true;
		}

		private static void ActivateDock(DockControl dock)
		{
			dock.Open(WindowOpenMethod.OnScreenActivate);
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
		/// The variables panel is opened first and the debugger second, so the debugger ends up in
		/// front.
		/// </summary>
		public void ActivateDebuggerDock()
		{
			ActivateDock(variablesDock);
			ActivateDock(debuggerDock);
		}

		public void ActivateGuidanceDock()
		{
			ActivateDock(guidanceDock);
		}

		/// <summary>
		/// A title is the editor's TabTitle plus "*" when modified, for example "Home" becomes
		/// "Home*". Text is assigned only when it differs.
		/// </summary>
		public void UpdateTabTitles()
		{
			foreach (var tab in GetEditorTabs()) {
				var tabTitle = tab.EditorControl.TabTitle + (tab.EditorControl.IsModified ? "*" : "");
				if (tab.Text != tabTitle)
					tab.Text = tabTitle;
			}
		}

		/// <summary>
		/// ModelerTab is checked before DockableWindow, so a tab gets the tab menu even if it
		/// matches both.
		/// </summary>
		private ContextMenuStrip CreateContextMenuStrip(DockControl dockControl)
		{
			var tab = dockControl as ModelerTab;
			if (tab != null) {
				return CreateTabMenuStrip(tab);
			}
			var dock = dockControl as DockableWindow;
			if (dock != null) {
				return CreateDockMenuStrip(dock);
			}
			return null;
		}

		/// <summary>
		/// Each placement item is checked when it matches the dock's current DockSituation. Auto
		/// Hide collapses the dock and Close closes it.
		/// </summary>
		private static ContextMenuStrip CreateDockMenuStrip(DockableWindow modelerDock)
		{
			var menuStrip = new SingleUseContextMenuStrip();
			var menuItem1 = new ToolStripMenuItem("Floating", null, (s, e) => modelerDock.OpenFloating()) {
				Checked = modelerDock.DockSituation == DockSituation.Floating
			};
			menuStrip.Items.Add(menuItem1);
			var menuItem2 = new ToolStripMenuItem("Dockable", null, (s, e) => modelerDock.OpenDocked()) {
				Checked = modelerDock.DockSituation == DockSituation.Docked
			};
			menuStrip.Items.Add(menuItem2);
			var menuItem3 = new ToolStripMenuItem("Tabbed Document", null, (s, e) => modelerDock.OpenDocument(WindowOpenMethod.OnScreenActivate)) {
				Checked = modelerDock.DockSituation == DockSituation.Document
			};
			menuStrip.Items.Add(menuItem3);
			menuStrip.Items.Add(new ToolStripSeparator());
			menuStrip.Items.Add("Auto Hide", null, (s, e) => modelerDock.Collapsed = true);
			menuStrip.Items.Add("Close", null, (s, e) => modelerDock.Close());
			return menuStrip;
		}

		/// <summary>
		/// The Save item appears only for editor tabs and is enabled only while the editor is
		/// modified. Close All passes null, so no tab is kept.
		/// </summary>
		private ContextMenuStrip CreateTabMenuStrip(ModelerTab modelerTab)
		{
			var menuStrip = new SingleUseContextMenuStrip();
			var editorControl = (modelerTab as EditorTab).Apply(t => t.EditorControl);
			if (editorControl != null) {
				var item = new ToolStripMenuItem("Save " + editorControl.TabTitle, null, (a, b) => editorControl.Save()) {
					Enabled = editorControl.IsModified
				};
				menuStrip.Items.Add(item);
			}
			menuStrip.Items.Add(new ToolStripMenuItem("Close", null, (sender, args) => modelerTab.Close()));
			menuStrip.Items.Add(new ToolStripMenuItem("Close All But This", null, (sender, args) => CloseAllTabsBut(modelerTab)));
			menuStrip.Items.Add(new ToolStripMenuItem("Close All", null, (sender, args) => CloseAllTabsBut(null)));
			return menuStrip;
		}

		public bool IsFullScreen
		{
			get { return preFullScreenDockLayout != null; }
		}

		/// <summary>
		/// Entering full screen saves the current layout and closes every panel, leaving only the
		/// documents. Leaving it restores that layout and clears the field, which ends full screen.
		/// </summary>
		public void ToggleFullScreen()
		{
			if (!IsFullScreen) {
				preFullScreenDockLayout = sandDockManager.GetLayout();
				CloseAllDocks();
			} else {
				sandDockManager.SetLayout(preFullScreenDockLayout);
				preFullScreenDockLayout = null;
			}
		}

		/// <summary>
		/// Tab-change events are suppressed while the panels close, and are turned back on in
		/// finally even if a Close throws.
		/// </summary>
		private void CloseAllDocks()
		{
			try {
				documentControlManager.RaiseTabChangedEvents = false;
				
				projectExplorerDock.Close();
				guidanceDock.Close();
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
			finally {
				documentControlManager.RaiseTabChangedEvents = true;
			}
		}

		/// <summary>
		/// One entry per open editor tab, taken from the documents the docking manager reports.
		/// </summary>
		public List<TabbedEditorControl> GetTabbedEditorControls()
		{
			return GetEditorTabs().Select(tab => tab.EditorControl).ToList();
		}

		/// <summary>
		/// Null when no editor tab is active.
		/// </summary>
		public TabbedEditorControl GetActiveTabbedEditorControl()
		{
			return activeEditorTab?.EditorControl;
		}

		/// <summary>
		/// The window is kept only if a 20×20 square at its top-left corner lies in some screen's
		/// working area. Example: a saved X of 5000 on a single 1920-wide screen moves the window
		/// to the primary screen's origin.
		/// </summary>
		private void LoadSettings()
		{
			var settings = ModelerGui.Instance.Settings;

			Location = new Point((int)settings.MainFormLocation.X, (int)settings.MainFormLocation.Y);
			Size = new Size((int)settings.MainFormSize.Width, (int)settings.MainFormSize.Height);
			WindowState = settings.MainFormMaximized ? FormWindowState.Maximized : FormWindowState.Normal;

			if (!Screen.AllScreens.Any(screen => screen.WorkingArea.Contains(new Rectangle(Location, new Size(20, 20)))))
				Location = Screen.PrimaryScreen.Bounds.Location;
		}

		/// <summary>
		/// In Normal state the live bounds are stored. When minimised or maximised, RestoreBounds
		/// is stored so the window later restores to its normal size. The maximised flag is written
		/// through the settings manager.
		/// </summary>
		private void SaveSettings()
		{
			switch (WindowState) {
				case FormWindowState.Normal:
					ModelerGui.Instance.Settings.MainFormLocation = new System.Windows.Point(Location.X, Location.Y);
					ModelerGui.Instance.Settings.MainFormSize = new System.Windows.Size(Size.Width, Size.Height);
					break;
				case FormWindowState.Minimized:
				case FormWindowState.Maximized:
					ModelerGui.Instance.Settings.MainFormLocation = new System.Windows.Point(RestoreBounds.Location.X, RestoreBounds.Location.Y);
					ModelerGui.Instance.Settings.MainFormSize = new System.Windows.Size(RestoreBounds.Size.Width, RestoreBounds.Size.Height);
					break;
			}
			modelerSettingsManager.Settings.MainFormMaximized = (WindowState == FormWindowState.Maximized);
		}

		/// <summary>
		/// Returns false if the user cancels the save-or-discard prompt; in that case no tab is
		/// closed.
		/// </summary>
		public bool CloseAllTabs()
		{
			return CloseAllTabsBut(null);
		}
		
		/// <summary>
		/// Asks once about every modified editor except the kept one, then closes all other
		/// documents with the per-tab prompt suppressed. A panel's own DockClosing handler can
		/// still cancel an individual close.
		/// </summary>
		private bool CloseAllTabsBut(ModelerTab tabToKeepOpen)
		{
			var editorControl = (tabToKeepOpen as EditorTab).Apply(t => t.EditorControl);
			if (!modelerGui.SaveOrDiscardModifiedEditors(editorControl))
				return false;
			dontDoSaveOrDiscardDuringCloseEvent = true;
			try {
				foreach (var dock in sandDockManager.GetDockControls(DockSituation.Document)) {
					if (dock != tabToKeepOpen)
						dock.Close();
				}
			}
			finally {
				dontDoSaveOrDiscardDuringCloseEvent = false;
			}
			return true;
		}

		/// <summary>
		/// Does nothing when the editor has no open tab.
		/// </summary>
		public void CloseTab(TabbedEditorControl editorControl)
		{
			var tab = FindTab(editorControl);
			if (tab != null)
				tab.Close();
		}

		public void ActivateTab(TabbedEditorControl editorControl)
		{
			var tab = FindTab(editorControl);
			if (tab != null)
				tab.Activate();
		}

		/// <summary>
		/// Matches editor controls by reference; returns null when no open document tab holds the
		/// given control.
		/// </summary>
		private EditorTab FindTab(TabbedEditorControl nonModalView)
		{
			return sandDockManager.GetDockControls(DockSituation.Document)
				.OfType<EditorTab>()
				.FirstOrDefault(tab => tab.EditorControl == nonModalView);
		}

		/// <summary>
		/// Creates a new EditorTab on every call and attaches it to the docking manager before
		/// opening it.
		/// </summary>
		public void OpenTab(TabbedEditorControl editorControl)
		{
			DockControl tab = new EditorTab(editorControl);
			tab.Manager = sandDockManager;
			tab.Open();
		}

		/// <summary>
		/// Lists each open window with its document image; the active editor tab is shown in bold,
		/// and clicking an entry activates it.
		/// </summary>
		private void sandDockManager_ShowActiveFilesList(object sender, ActiveFilesListEventArgs e)
		{
			var menu = new SingleUseContextMenuStrip();
			Array.ForEach(e.Windows, w => {
				var menuItem = (ToolStripMenuItem)menu.Items.Add(w.TabText, GetDocumentImageFromDockControl(w), (s, eventArgs) => ActivateDock(w));
				if (activeEditorTab == w)
					menuItem.Font = new System.Drawing.Font(menuItem.Font, System.Drawing.FontStyle.Bold);
			});
			menu.Show(e.Control, e.Position);
		}

		/// <summary>
		/// Editor tabs use the registry image for their document, App Store tabs use the cart icon,
		/// and any other dock gets no image.
		/// </summary>
		private static Image GetDocumentImageFromDockControl(DockControl dockControl)
		{
			var editorTab = dockControl as EditorTab;
			if (editorTab != null) return ImageRegistry.Get(editorTab.EditorControl.Document);
			if (dockControl is AppStore.AppStoreTab) return Icons.Cart;
				return null;
		}

		/// <summary>
		/// The panel's Parent must be a DockControl; otherwise the cast throws.
		/// </summary>
		public void ActivateDock(ModelerDockControl dockControl)
		{
			ActivateDock((DockControl)dockControl.Parent);
		}

		/// <summary>
		/// TabText is saved and restored around the Text assignment, so only the title changes and
		/// the tab label stays the same.
		/// </summary>
		public void SetDockTitle(ModelerDockControl dockControl, string title)
		{
			var dock = (DockControl)dockControl.Parent;
			var tabName = dock.TabText;
			dock.Text = title;
			dock.TabText = tabName;
		}

		/// <summary>
		/// Unlike SetDockTitle, this silently does nothing when the parent is not a DockControl.
		/// </summary>
		public void SetDockTabText(ModelerDockControl dockControl, string tabText)
		{
			var dock = ((Control)dockControl).Parent as DockControl;
			if (dock == null)
				return;
			dock.TabText = tabText;
		}

		/// <summary>
		/// The category and privacy filter are applied only when the tab could be opened, which
		/// requires a successful sign-in.
		/// </summary>
		public void ShowAppStore(MxSubcategory subCategory, PrivacyType privacyType)
		{
			if (OpenAppStoreTab())
			{
				appStoreTab.OpenSubCategory(subCategory);
				appStoreTab.SetPrivacyType(privacyType);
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
			if (OpenAppStoreTab()) {
				appStoreTab.OpenZenranixSsoModule();
			}
		}

		/// <summary>
		/// Flashes the window only when the application is not already in the foreground.
		/// </summary>
		private void Flash()
		{
			if (!ApplicationUtil.ApplicationIsActivated())
			{
				FlashWindow.Flash(this);
			}
		}

		/// <summary>
		/// Returns false without opening anything if sign-in fails. The App Store tab is reused
		/// while alive and recreated when missing or disposed.
		/// </summary>
		private bool OpenAppStoreTab()
		{
			if (!signInManager.SignIn())
			{
				return false;
			}
			if (appStoreTab == null || appStoreTab.IsDisposed)
			{
				appStoreTab = new AppStore.AppStoreTab(PluginBase<AppStoreAppImporter>.Instance);
				appStoreTab.Manager = sandDockManager;
			}
			appStoreTab.Open();
			return true;
		}

		/// <summary>
		/// Disposes the designer container, which owns the tooltip component.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout with layout suspended. The bottom container holds ten panels in one
		/// tab group with Stories selected, the left container splits Project Explorer over Get
		/// Started, and the right container tabs Properties, Toolbox and Connector. The
		/// docking-manager and form event handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			var resources = new ComponentResourceManager(typeof(MainForm));
			this.guidanceDock = new DockableWindow();
			this.guidanceControl = new GuidanceControl();
			this.sandDockManager = new SandDockManager();
			this.propertiesDock = new ModelerDock();
			this.propertiesControl = new PropertiesControl();
			this.toolboxDock = new DockableWindow();
			this.toolboxControl = new ToolboxControl();
			this.connectorDock = new DockableWindow();
			this.connectorControl = new ConnectorControl();
			this.variablesDock = new DockableWindow();
			this.variablesControl = new VariablesControl();
			this.errorsDock = new DockableWindow();
			this.errorListControl = new ErrorListControl();
			this.findResults1Dock = new DockableWindow();
			this.findResults1Control = new FindResultsControl();
			this.documentationDock = new DockableWindow();
			this.documentationControl = new DocumentationControl();
			this.consoleDock = new DockableWindow();
			this.consoleControl = new ConsoleControl();
			this.statusStrip = new StatusStrip();
			this.statusLabel = new ToolStripStatusLabel();
			this.progressBar = new ToolStripProgressBar();
			this.toolTip1 = new ToolTip(this.components);
			this.dockContainer2 = new DockContainer();
			this.storiesDock = new DockableWindow();
			this.storiesControl = new StoriesControl();
			this.changesDock = new DockableWindow();
			this.revStatusControl = new RevStatusControl();
			this.findResults2Dock = new DockableWindow();
			this.findResults2Control = new FindResultsControl();
			this.breakPointsDock = new DockableWindow();
			this.breakpointsControl = new BreakpointsControl();
			this.debuggerDock = new DockableWindow();
			this.debuggerControl = new DebuggerControl();
			this.dockContainer3 = new DockContainer();
			this.projectExplorerDock = new ModelerDock();
			this.projectExplorerControl = new ProjectExplorerControl();
			this.mainMenuBar = new MenuBarControl();
			this.dockContainer1 = new DockContainer();
			this.guidanceDock.SuspendLayout();
			this.propertiesDock.SuspendLayout();
			this.toolboxDock.SuspendLayout();
			this.connectorDock.SuspendLayout();
			this.variablesDock.SuspendLayout();
			this.errorsDock.SuspendLayout();
			this.findResults1Dock.SuspendLayout();
			this.documentationDock.SuspendLayout();
			this.consoleDock.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.dockContainer2.SuspendLayout();
			this.storiesDock.SuspendLayout();
			this.changesDock.SuspendLayout();
			this.findResults2Dock.SuspendLayout();
			this.breakPointsDock.SuspendLayout();
			this.debuggerDock.SuspendLayout();
			this.dockContainer3.SuspendLayout();
			this.projectExplorerDock.SuspendLayout();
			this.dockContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// guidanceDock
			// 
			this.guidanceDock.Controls.Add(this.guidanceControl);
			this.guidanceDock.Guid = new Guid("257dd70c-9a93-4fec-b59b-a3b5d18fb9b2");
			this.guidanceDock.Location = new Point(0, 340);
			this.guidanceDock.Name = "guidanceDock";
			this.guidanceDock.Size = new Size(271, 240);
			this.guidanceDock.TabImage = (Image)resources.GetObject("guidanceDock.TabImage");
			this.guidanceDock.TabIndex = 6;
			this.guidanceDock.Text = "Get Started";
			// 
			// guidanceControl
			// 
			this.guidanceControl.Dock = DockStyle.Fill;
			this.guidanceControl.Location = new Point(0, 0);
			this.guidanceControl.Name = "guidanceControl";
			this.guidanceControl.Size = new Size(271, 240);
			this.guidanceControl.TabIndex = 0;
			// 
			// sandDockManager
			// 
			this.sandDockManager.BorderStyle = TD.SandDock.Rendering.BorderStyle.None;
			this.sandDockManager.DockSystemContainer = this;
			this.sandDockManager.DocumentOverflow = DocumentOverflowMode.Menu;
			this.sandDockManager.IntegralClose = true;
			this.sandDockManager.MaximumDockContainerSize = 65535;
			this.sandDockManager.OwnerForm = this;
			this.sandDockManager.ShowControlContextMenu += new ShowControlContextMenuEventHandler(this.sandDockManager_ShowControlContextMenu);
			this.sandDockManager.DockControlActivated += new DockControlEventHandler(this.sandDockManager_DockControlActivated);
			this.sandDockManager.DockControlClosing += new DockControlClosingEventHandler(this.sandDockManager_DockControlClosing);
			this.sandDockManager.ShowActiveFilesList += new ActiveFilesListEventHandler(this.sandDockManager_ShowActiveFilesList);
			// 
			// propertiesDock
			// 
			this.propertiesDock.Controls.Add(this.propertiesControl);
			this.propertiesDock.Guid = new Guid("c7110121-09a0-4277-9d3c-9cf12c21a190");
			this.propertiesDock.Location = new Point(4, 23);
			this.propertiesDock.Margin = new Padding(4, 4, 4, 4);
			this.propertiesDock.Name = "propertiesDock";
			this.propertiesDock.Size = new Size(262, 557);
			this.propertiesDock.TabImage = (Image)resources.GetObject("propertiesDock.TabImage");
			this.propertiesDock.TabIndex = 3;
			this.propertiesDock.Text = "Properties";
			// 
			// propertiesControl
			// 
			this.propertiesControl.Dock = DockStyle.Fill;
			this.propertiesControl.Font = new Font("Segoe UI", 9F);
			this.propertiesControl.Location = new Point(0, 0);
			this.propertiesControl.Margin = new Padding(4);
			this.propertiesControl.Name = "propertiesControl";
			this.propertiesControl.Size = new Size(262, 557);
			this.propertiesControl.TabIndex = 0;
			// 
			// toolboxDock
			// 
			this.toolboxDock.Controls.Add(this.toolboxControl);
			this.toolboxDock.Guid = new Guid("d7b22b43-65c7-47f3-b4d1-e1a39e54195c");
			this.toolboxDock.Location = new Point(0, 0);
			this.toolboxDock.Name = "toolboxDock";
			this.toolboxDock.Size = new Size(181, 548);
			this.toolboxDock.TabImage = (Image)resources.GetObject("toolboxDock.TabImage");
			this.toolboxDock.TabIndex = 5;
			this.toolboxDock.Text = "Toolbox";
			// 
			// toolboxControl
			// 
			this.toolboxControl.Dock = DockStyle.Fill;
			this.toolboxControl.Location = new Point(0, 0);
			this.toolboxControl.Margin = new Padding(4, 4, 4, 4);
			this.toolboxControl.Name = "toolboxControl";
			this.toolboxControl.Size = new Size(181, 548);
			this.toolboxControl.TabIndex = 0;
			// 
			// connectorDock
			// 
			this.connectorDock.Controls.Add(this.connectorControl);
			this.connectorDock.Guid = new Guid("1a147574-13ba-47a1-a628-220142d2e6ee");
			this.connectorDock.Location = new Point(0, 0);
			this.connectorDock.Name = "connectorDock";
			this.connectorDock.Size = new Size(271, 548);
			this.connectorDock.TabImage = (Image)resources.GetObject("connectorDock.TabImage");
			this.connectorDock.TabIndex = 4;
			this.connectorDock.Text = "Connector";
			// 
			// connectorControl
			// 
			this.connectorControl.Dock = DockStyle.Fill;
			this.connectorControl.Location = new Point(0, 0);
			this.connectorControl.Margin = new Padding(4, 4, 4, 4);
			this.connectorControl.Name = "connectorControl";
			this.connectorControl.Size = new Size(271, 548);
			this.connectorControl.TabIndex = 0;
			// 
			// variablesDock
			// 
			this.variablesDock.Controls.Add(this.variablesControl);
			this.variablesDock.Guid = new Guid("504511ba-8082-4560-ad89-6eefffa5bc31");
			this.variablesDock.Location = new Point(0, 0);
			this.variablesDock.Name = "variablesDock";
			this.variablesDock.Size = new Size(609, 139);
			this.variablesDock.TabImage = (Image)resources.GetObject("variablesDock.TabImage");
			this.variablesDock.TabIndex = 6;
			this.variablesDock.Text = "Variables";
			// 
			// variablesControl
			// 
			this.variablesControl.Dock = DockStyle.Fill;
			this.variablesControl.Location = new Point(0, 0);
			this.variablesControl.Margin = new Padding(4, 4, 4, 4);
			this.variablesControl.Name = "variablesControl";
			this.variablesControl.Size = new Size(609, 139);
			this.variablesControl.TabIndex = 0;
			// 
			// errorsDock
			// 
			this.errorsDock.Controls.Add(this.errorListControl);
			this.errorsDock.Guid = new Guid("53d976e0-8879-49f7-8070-e83d979f3be7");
			this.errorsDock.Location = new Point(0, 0);
			this.errorsDock.Name = "errorsDock";
			this.errorsDock.Size = new Size(609, 139);
			this.errorsDock.TabImage = (Image)resources.GetObject("errorsDock.TabImage");
			this.errorsDock.TabIndex = 5;
			this.errorsDock.Text = "Errors";
			// 
			// errorListControl
			// 
			this.errorListControl.Dock = DockStyle.Fill;
			this.errorListControl.Location = new Point(0, 0);
			this.errorListControl.Margin = new Padding(4, 4, 4, 4);
			this.errorListControl.Name = "errorListControl";
			this.errorListControl.Size = new Size(609, 139);
			this.errorListControl.TabIndex = 0;
			// 
			// findResults1Dock
			// 
			this.findResults1Dock.Controls.Add(this.findResults1Control);
			this.findResults1Dock.Guid = new Guid("e6ffb38a-5eb0-4677-a2f5-7e482a93a45f");
			this.findResults1Dock.Location = new Point(0, 0);
			this.findResults1Dock.Name = "findResults1Dock";
			this.findResults1Dock.Size = new Size(609, 139);
			this.findResults1Dock.TabImage = (Image)resources.GetObject("findResults1Dock.TabImage");
			this.findResults1Dock.TabIndex = 5;
			this.findResults1Dock.Text = "Find Results 1";
			this.findResults1Dock.Visible = false;
			// 
			// findResults1Control
			// 
			this.findResults1Control.Dock = DockStyle.Fill;
			this.findResults1Control.Location = new Point(0, 0);
			this.findResults1Control.Margin = new Padding(4, 4, 4, 4);
			this.findResults1Control.Name = "findResults1Control";
			this.findResults1Control.Size = new Size(609, 139);
			this.findResults1Control.TabIndex = 0;
			// 
			// documentationDock
			// 
			this.documentationDock.Controls.Add(this.documentationControl);
			this.documentationDock.Guid = new Guid("7d68f774-8729-40ae-979c-c705a8c2941d");
			this.documentationDock.Location = new Point(0, 0);
			this.documentationDock.Name = "documentationDock";
			this.documentationDock.Size = new Size(609, 139);
			this.documentationDock.TabImage = (Image)resources.GetObject("documentationDock.TabImage");
			this.documentationDock.TabIndex = 5;
			this.documentationDock.Text = "Documentation";
			// 
			// documentationControl
			// 
			this.documentationControl.Dock = DockStyle.Fill;
			this.documentationControl.Location = new Point(0, 0);
			this.documentationControl.Margin = new Padding(4, 4, 4, 4);
			this.documentationControl.Name = "documentationControl";
			this.documentationControl.Size = new Size(609, 139);
			this.documentationControl.TabIndex = 0;
			// 
			// consoleDock
			// 
			this.consoleDock.Controls.Add(this.consoleControl);
			this.consoleDock.Guid = new Guid("60612ce5-c705-4368-ae7b-d5275a803ae6");
			this.consoleDock.Location = new Point(0, 0);
			this.consoleDock.Name = "consoleDock";
			this.consoleDock.Size = new Size(609, 139);
			this.consoleDock.TabImage = (Image)resources.GetObject("consoleDock.TabImage");
			this.consoleDock.TabIndex = 5;
			this.consoleDock.Text = "Console";
			this.consoleDock.Visible = false;
			// 
			// consoleControl
			// 
			this.consoleControl.Dock = DockStyle.Fill;
			this.consoleControl.Location = new Point(0, 0);
			this.consoleControl.Margin = new Padding(4, 4, 4, 4);
			this.consoleControl.Name = "consoleControl";
			this.consoleControl.Size = new Size(609, 139);
			this.consoleControl.TabIndex = 0;
			// 
			// statusStrip
			// 
			this.statusStrip.BackColor = Color.FromArgb(238, 238, 238);
			this.statusStrip.Items.AddRange(new ToolStripItem[] {
				this.statusLabel,
				this.progressBar});
			this.statusStrip.Location = new Point(0, 642);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new Size(1150, 22);
			this.statusStrip.TabIndex = 13;
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new Size(1135, 17);
			this.statusLabel.Spring = true;
			this.statusLabel.Text = "Ready";
			this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// progressBar
			// 
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(100, 16);
			this.progressBar.Style = ProgressBarStyle.Marquee;
			this.progressBar.Visible = false;
			// 
			// dockContainer2
			// 
			this.dockContainer2.ContentSize = 184;
			this.dockContainer2.Controls.Add(this.storiesDock);
			this.dockContainer2.Controls.Add(this.changesDock);
			this.dockContainer2.Controls.Add(this.errorsDock);
			this.dockContainer2.Controls.Add(this.documentationDock);
			this.dockContainer2.Controls.Add(this.findResults1Dock);
			this.dockContainer2.Controls.Add(this.findResults2Dock);
			this.dockContainer2.Controls.Add(this.consoleDock);
			this.dockContainer2.Controls.Add(this.breakPointsDock);
			this.dockContainer2.Controls.Add(this.debuggerDock);
			this.dockContainer2.Controls.Add(this.variablesDock);
			this.dockContainer2.Dock = DockStyle.Bottom;
			this.dockContainer2.LayoutSystem = new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Vertical, new LayoutSystemBase[] {
				new ControlLayoutSystem(new SizeF(622F, 184F), new DockControl[] {
					this.storiesDock,
					this.changesDock,
					this.errorsDock,
					this.documentationDock,
					this.findResults1Dock,
					this.findResults2Dock,
					this.consoleDock,
					this.breakPointsDock,
					this.debuggerDock,
					this.variablesDock}, this.storiesDock)});
			this.dockContainer2.Location = new Point(275, 454);
			this.dockContainer2.Manager = this.sandDockManager;
			this.dockContainer2.Name = "dockContainer2";
			this.dockContainer2.Size = new Size(609, 188);
			this.dockContainer2.TabIndex = 16;
			// 
			// storiesDock
			// 
			this.storiesDock.Controls.Add(this.storiesControl);
			this.storiesDock.Guid = new Guid("e701c198-9799-4cda-aae7-909ad5b158a3");
			this.storiesDock.Location = new Point(0, 27);
			this.storiesDock.Name = "storiesDock";
			this.storiesDock.Size = new Size(609, 135);
			this.storiesDock.TabImage = (Image)resources.GetObject("storiesDock.TabImage");
			this.storiesDock.TabIndex = 6;
			this.storiesDock.Text = "Stories";
			// 
			// storiesControl
			// 
			this.storiesControl.Dock = DockStyle.Fill;
			this.storiesControl.Location = new Point(0, 0);
			this.storiesControl.Margin = new Padding(4, 4, 4, 4);
			this.storiesControl.Name = "storiesControl";
			this.storiesControl.Size = new Size(609, 135);
			this.storiesControl.TabIndex = 0;
			// 
			// changesDock
			// 
			this.changesDock.Controls.Add(this.revStatusControl);
			this.changesDock.Guid = new Guid("05e9562d-c481-45fb-ade9-4d7f3beef307");
			this.changesDock.Location = new Point(0, 0);
			this.changesDock.Name = "changesDock";
			this.changesDock.Size = new Size(609, 139);
			this.changesDock.TabImage = (Image)resources.GetObject("changesDock.TabImage");
			this.changesDock.TabIndex = 6;
			this.changesDock.Text = "Changes";
			// 
			// revStatusControl
			// 
			this.revStatusControl.Dock = DockStyle.Fill;
			this.revStatusControl.Location = new Point(0, 0);
			this.revStatusControl.Margin = new Padding(4, 4, 4, 4);
			this.revStatusControl.Name = "revStatusControl";
			this.revStatusControl.Size = new Size(609, 139);
			this.revStatusControl.TabIndex = 0;
			// 
			// findResults2Dock
			// 
			this.findResults2Dock.Controls.Add(this.findResults2Control);
			this.findResults2Dock.Guid = new Guid("f78a4291-33a8-4edd-af36-5cc705739a3b");
			this.findResults2Dock.Location = new Point(0, 0);
			this.findResults2Dock.Name = "findResults2Dock";
			this.findResults2Dock.Size = new Size(609, 139);
			this.findResults2Dock.TabImage = (Image)resources.GetObject("findResults2Dock.TabImage");
			this.findResults2Dock.TabIndex = 6;
			this.findResults2Dock.Text = "Find Results 2";
			this.findResults2Dock.Visible = false;
			// 
			// findResults2Control
			// 
			this.findResults2Control.Dock = DockStyle.Fill;
			this.findResults2Control.Location = new Point(0, 0);
			this.findResults2Control.Margin = new Padding(4, 4, 4, 4);
			this.findResults2Control.Name = "findResults2Control";
			this.findResults2Control.Size = new Size(609, 139);
			this.findResults2Control.TabIndex = 0;
			// 
			// breakPointsDock
			// 
			this.breakPointsDock.Controls.Add(this.breakpointsControl);
			this.breakPointsDock.Guid = new Guid("b462efd3-d444-41f0-bfac-e281ab70c06d");
			this.breakPointsDock.Location = new Point(0, 0);
			this.breakPointsDock.Name = "breakPointsDock";
			this.breakPointsDock.Size = new Size(609, 139);
			this.breakPointsDock.TabImage = (Image)resources.GetObject("breakPointsDock.TabImage");
			this.breakPointsDock.TabIndex = 6;
			this.breakPointsDock.Text = "Breakpoints";
			this.breakPointsDock.Visible = false;
			// 
			// breakpointsControl
			// 
			this.breakpointsControl.Dock = DockStyle.Fill;
			this.breakpointsControl.Location = new Point(0, 0);
			this.breakpointsControl.Margin = new Padding(4, 4, 4, 4);
			this.breakpointsControl.Name = "breakpointsControl";
			this.breakpointsControl.Size = new Size(609, 139);
			this.breakpointsControl.TabIndex = 0;
			// 
			// debuggerDock
			// 
			this.debuggerDock.Controls.Add(this.debuggerControl);
			this.debuggerDock.Guid = new Guid("8ab20f38-d1ce-4176-90a3-2c704f020a3a");
			this.debuggerDock.Location = new Point(0, 0);
			this.debuggerDock.Name = "debuggerDock";
			this.debuggerDock.Size = new Size(609, 139);
			this.debuggerDock.TabImage = (Image)resources.GetObject("debuggerDock.TabImage");
			this.debuggerDock.TabIndex = 6;
			this.debuggerDock.Text = "Debugger";
			// 
			// debuggerControl
			// 
			this.debuggerControl.Dock = DockStyle.Fill;
			this.debuggerControl.Location = new Point(0, 0);
			this.debuggerControl.Margin = new Padding(4, 4, 4, 4);
			this.debuggerControl.Name = "debuggerControl";
			this.debuggerControl.Size = new Size(609, 139);
			this.debuggerControl.TabIndex = 0;
			// 
			// dockContainer3
			// 
			this.dockContainer3.ContentSize = 271;
			this.dockContainer3.Controls.Add(this.projectExplorerDock);
			this.dockContainer3.Controls.Add(this.guidanceDock);
			this.dockContainer3.Dock = DockStyle.Left;
			this.dockContainer3.LayoutSystem = new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Horizontal, new LayoutSystemBase[] {
				new ControlLayoutSystem(new SizeF(250F, 400F), new DockControl[] {
					this.projectExplorerDock}, this.projectExplorerDock),
				new ControlLayoutSystem(new SizeF(250F, 369.9727F), new DockControl[] {
					this.guidanceDock}, this.guidanceDock)});
			this.dockContainer3.Location = new Point(0, 36);
			this.dockContainer3.Manager = this.sandDockManager;
			this.dockContainer3.Name = "dockContainer3";
			this.dockContainer3.Size = new Size(275, 606);
			this.dockContainer3.TabIndex = 15;
			// 
			// projectExplorerDock
			// 
			this.projectExplorerDock.Controls.Add(this.projectExplorerControl);
			this.projectExplorerDock.Guid = new Guid("59952664-a970-4b52-b49b-e9c7c83191ea");
			this.projectExplorerDock.Location = new Point(0, 23);
			this.projectExplorerDock.Margin = new Padding(4, 4, 4, 4);
			this.projectExplorerDock.Name = "projectExplorerDock";
			this.projectExplorerDock.Size = new Size(271, 264);
			this.projectExplorerDock.TabImage = (Image)resources.GetObject("projectExplorerDock.TabImage");
			this.projectExplorerDock.TabIndex = 5;
			this.projectExplorerDock.Text = "Project Explorer";
			// 
			// projectExplorerControl
			// 
			this.projectExplorerControl.Dock = DockStyle.Fill;
			this.projectExplorerControl.Location = new Point(0, 0);
			this.projectExplorerControl.Margin = new Padding(4, 4, 4, 4);
			this.projectExplorerControl.Name = "projectExplorerControl";
			this.projectExplorerControl.Size = new Size(271, 264);
			this.projectExplorerControl.TabIndex = 0;
			// 
			// mainMenuBar
			// 
			this.mainMenuBar.Dock = DockStyle.Top;
			this.mainMenuBar.Location = new Point(0, 0);
			this.mainMenuBar.Margin = new Padding(4);
			this.mainMenuBar.Name = "mainMenuBar";
			this.mainMenuBar.Size = new Size(1150, 36);
			this.mainMenuBar.TabIndex = 17;
			// 
			// dockContainer1
			// 
			this.dockContainer1.ContentSize = 262;
			this.dockContainer1.Controls.Add(this.propertiesDock);
			this.dockContainer1.Controls.Add(this.toolboxDock);
			this.dockContainer1.Controls.Add(this.connectorDock);
			this.dockContainer1.Dock = DockStyle.Right;
			this.dockContainer1.LayoutSystem = new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Horizontal, new LayoutSystemBase[] {
				new ControlLayoutSystem(new SizeF(250F, 400F), new DockControl[] {
					this.propertiesDock,
					this.toolboxDock,
					this.connectorDock}, this.propertiesDock)});
			this.dockContainer1.Location = new Point(884, 36);
			this.dockContainer1.Manager = this.sandDockManager;
			this.dockContainer1.Name = "dockContainer1";
			this.dockContainer1.Size = new Size(266, 606);
			this.dockContainer1.TabIndex = 18;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = SystemColors.AppWorkspace;
			this.ClientSize = new Size(1150, 664);
			this.Controls.Add(this.dockContainer2);
			this.Controls.Add(this.dockContainer3);
			this.Controls.Add(this.dockContainer1);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.mainMenuBar);
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Title is set in constructor";
			this.FormClosing += new FormClosingEventHandler(this.MainGUI_FormClosing);
			this.Shown += new EventHandler(this.WindowsGUI_Shown);
			this.guidanceDock.ResumeLayout(false);
			this.propertiesDock.ResumeLayout(false);
			this.toolboxDock.ResumeLayout(false);
			this.connectorDock.ResumeLayout(false);
			this.variablesDock.ResumeLayout(false);
			this.errorsDock.ResumeLayout(false);
			this.findResults1Dock.ResumeLayout(false);
			this.documentationDock.ResumeLayout(false);
			this.consoleDock.ResumeLayout(false);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.dockContainer2.ResumeLayout(false);
			this.storiesDock.ResumeLayout(false);
			this.changesDock.ResumeLayout(false);
			this.findResults2Dock.ResumeLayout(false);
			this.breakPointsDock.ResumeLayout(false);
			this.debuggerDock.ResumeLayout(false);
			this.dockContainer3.ResumeLayout(false);
			this.projectExplorerDock.ResumeLayout(false);
			this.dockContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
