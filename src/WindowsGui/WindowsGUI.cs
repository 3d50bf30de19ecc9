/*
 * Main application window: a WinForms form that hosts the menu bar, the general toolbar, the
 * status strip and the SandDock panels, and serves as the IMainForm through which the shared
 * ModelerGui singleton drives the interface. Most menu and toolbar handlers forward to ModelerGui
 * or to project, version-control and app store helpers. ModelerGui in turn calls the public
 * methods here to open, find and close editor tabs, enable buttons and refresh titles. The
 * constructor runs InitializeComponent before ModelerGui.Init and the panels' Init calls, then
 * subscribes to sign-in, project, runner and sandbox deployment events that keep the run button,
 * menus and saved settings in step. State shared between handlers includes the active editor tab,
 * the layout saved before full screen, and flags that silence tab-change and save-or-discard
 * handling while many tabs or panels close at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.MainForms;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Runners.Gui;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Collections;
using Zenranix.Modeler.Utility.NotificationWindows;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Branches;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.Storage;
using NDesk.Options;
using NLog;
using NLog.Targets;
using TD.SandDock;
using TD.SandDock.Rendering;
using Zenranix.Modeler.AppStoreIntegration;
using Result = Zenranix.Modeler.Utility.Result;

namespace Zenranix.Modeler.WindowsGui
{
	public class WindowsGUI : Form, IMainForm, IDockControlContainer
	{
		/// <summary>
		/// When false, sandDockManager_DockControlActivated returns at once. CloseAllDocks clears
		/// it while it closes every panel, so that burst of activations never reaches
		/// ModelerGui.UpdateForActiveTab.
		/// </summary>
		public bool RaiseTabChangedEvents { get; set; }


		/// <summary>
		/// Shown on the run split button while a local runtime starts or a sandbox deployment runs,
		/// until a runtime or deployment event puts a run image back.
		/// </summary>
		private static readonly Image throbberImage = Resources.Throbber;
		private static readonly Image imgSave = Resources.disk;
		/// <summary>
		/// Inner (lighter) and outer (darker) outlines that runSplitButton_Paint draws around the
		/// run button while it is enabled and idle.
		/// </summary>
		private static readonly Pen innerBorderPen = new Pen(Color.FromArgb(173, 210, 75));
		private static readonly Pen outerBorderPen = new Pen(Color.FromArgb(125, 161, 61));

		private readonly ModelerGui modelerGui;
		/// <summary>
		/// Last activated document that is an EditorTab. It becomes null when another kind of
		/// tabbed document is activated or when this tab is closed, and GetActiveTab reads it.
		/// </summary>
		private EditorTab activeEditorTab;
		/// <summary>
		/// Placeholder shown in the toolbar find box. The constructor captures it from the designer
		/// text, and cmbFind_Leave puts it back when the box is left empty.
		/// </summary>
		private readonly string cmbFindOriginalText;
		/// <summary>
		/// Marks the find box as showing the placeholder rather than typed text; cmbFind_Enter
		/// compares the box colour against this value to decide whether to clear it.
		/// </summary>
		private readonly Color cmbFindGrayedColor = Color.LightGray;
		private readonly Bitmap blankImage = Resources.blank;
		/// <summary>
		/// Layout captured by InitDockLayout just after startup. Reset Layout applies it, and it
		/// also seeds the saved layout on a first run.
		/// </summary>
		private string defaultDockLayout;
		private GetStartedTab getStartedTab;
		private StartPageTab startPageTab;
		private AppStoreTab appStoreTab;
		/// <summary>
		/// Layout saved on entering full screen. It is non-null exactly while full screen is on,
		/// which is all IsFullScreen checks.
		/// </summary>
		private string preFullScreenDockLayout;
		/// <summary>
		/// Dock control activated just before the current one; lets the activation handler tell
		/// whether focus came back from the Properties dock.
		/// </summary>
		private TD.SandDock.DockControl previousDockControl;
		/// <summary>
		/// Raised by CloseAllTabsBut while it closes documents, after it has already asked once
		/// about unsaved editors, so the closing handler does not ask again for each tab.
		/// </summary>
		private bool dontDoSaveOrDiscardDuringCloseEvent;
		/// <summary>
		/// Hover and drop-down state of the run split button; UpdateRunSplitButtonForeColor
		/// combines them with Enabled to pick the text colour.
		/// </summary>
		private bool runSplitButtonDropDownOpen;
		private bool runSplitButtonSelected;

		private IContainer components;
		private MenuStripEx menuStrip;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuNewProject;
		private ToolStripMenuItem mnuOpenProject;
		private ToolStripMenuItem mnuSave;
		private ToolStripMenuItem mnuExit;
		private ToolStripEx strpGeneral;
		private ToolStripButton btnNewDocument;
		private ToolStripButton btnSave;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripMenuItem mnuCloseProject;
		private SandDockManager sandDockManager;
		private ToolStripButton btnUndo;
		private ToolStripButton btnRedo;
		private ToolStripSeparator toolStripSeparator9;
		private ToolStripMenuItem mnuEdit;
		private ToolStripMenuItem mnuUndo;
		private ToolStripMenuItem mnuRedo;
		private ToolStripMenuItem mnuHelp;
		private ToolStripMenuItem mnuAbout;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel statusLabel;
		private ToolStripMenuItem mnuClose;
		private ToolStripButton btnExportAsImage;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem mnuCut;
		private ToolStripMenuItem mnuCopy;
		private ToolStripMenuItem mnuPaste;
		private ToolStripButton btnCut;
		private ToolStripButton btnCopy;
		private ToolStripButton btnPaste;
		private ToolStripButton btnSaveAll;
		private ToolStripMenuItem mnuSaveAll;
		private ToolStripMenuItem mnuCloseAll;
		private ToolStripMenuItem mnuRecentProjects;
		private ToolStripMenuItem mnuExportAsImage;
		private ToolStripMenuItem mnuProject;
		private ToolStripMenuItem mnuDeployProject;
		private ToolStripComboBox cmbLanguage;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripButton btnStop;
		private ToolStripMenuItem mnuView;
		private ToolStripMenuItem mnuViewConnector;
		private ToolStripMenuItem mnuViewDocumentation;
		private ToolStripMenuItem mnuViewErrorList;
		private ToolStripMenuItem mnuViewFindResults2;
		private ToolStripMenuItem mnuViewProperties;
		private ToolStripMenuItem mnuViewProjectExplorer;
		private ToolStripMenuItem mnuNew;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem mnuFullscreen;
		private ToolStripMenuItem mnuViewConsole;
		private ToolStripMenuItem mnuFind;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripSeparator toolStripSeparator10;
		private ToolStripSeparator toolStripSeparator5;
		private ModelerDock propertiesDock;
		private PropertiesControl propertiesControl;
		private DockableWindow connectorDock;
		private ConnectorControl connectorControl;
		private DockContainer dockContainer3;
		private ModelerDock projectExplorerDock;
		private ProjectExplorerControl projectExplorerControl;
		private DockableWindow errorsDock;
		private ErrorListControl errorListControl;
		private DockableWindow findResults1Dock;
		private FindResultsControl findResults1Control;
		private ToolStripMenuItem mnuFindAdvanced;
		private DockableWindow documentationDock;
		private DocumentationControl documentationControl;
		private ToolStripButton btnNewProject;
		private ToolStripButton btnOpenProject;
		private ToolStripSeparator toolStripSeparator12;
		private DockableWindow consoleDock;
		private ConsoleControl consoleControl;
		private ToolStripMenuItem mnuNextError;
		private ToolStripMenuItem mnuPreviousError;
		private ToolStripSeparator toolStripSeparator13;
		private ToolStripMenuItem mnuDelete;
		private ToolStripMenuItem mnuHelpContents;
		private ToolStripMenuItem mnuHelpHelp;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripButton btnHelp;
		private ToolStripSeparator toolStripSeparator15;
		private ToolTip toolTip1;
		private ToolStripMenuItem mnuNextFindResult;
		private ToolStripMenuItem mnuPreviousFindResult;
		private ToolStripButton btnFind;
		private DockContainer dockContainer2;
		private ToolStripMenuItem mnuSyncProjectDirectory;
		private DockableWindow toolboxDock;
		private ToolboxControl toolboxControl;
		private ToolStripMenuItem mnuViewToolbox;
		private DockableWindow breakPointsDock;
		private BreakpointsControl breakpointsControl;
		private ToolStripMenuItem mnuCreateDeploymentArchive;
		private ToolStripSeparator toolStripMenuItem7;
		private ToolStripMenuItem mnuPreferences;
		private ToolStripProgressBar progressBar;
		private ToolStripMenuItem mnuShowProjectDirectoryInExplorer;
		private ToolStripMenuItem mnuCleanDeploymentDirectory;
		private ToolStripMenuItem mnuMxID;
		private ToolStripMenuItem mnuMxIDUserName;
		private ToolStripMenuItem mnuAskAQuestion;
		private ToolStripMenuItem mnuGettingStarted;
		private ToolStripSeparator toolStripMenuItem6;
		private ToolStripMenuItem mnuStartPage;
		private ToolStripMenuItem mnuCreateProjectPackage;
		private ToolStripMenuItem toolsToolStripMenuItem;
		private ToolStripMenuItem mnuBatchReplace;
		private ToolStripMenuItem mnuBatchTranslate;
		private ToolStripMenuItem mnuLanguageOperations;
		private DockableWindow findResults2Dock;
		private FindResultsControl findResults2Control;
		private ToolStripMenuItem mnuViewFindResults1;
		private ToolStripMenuItem mnuResetLayout;
		private ToolStripSeparator toolStripSeparator11;
		private DockableWindow changesDock;
		private RevStatusControl revStatusControl;
		private ToolStripMenuItem mnuViewChanges;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem mnuImportProjectPackage;
		private ToolStripMenuItem versionControlToolStripMenuItem;
		private ToolStripMenuItem mnuTeamUpdate;
		private ToolStripMenuItem mnuTeamCommit;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripSeparator toolStripMenuItem8;
		private ToolStripMenuItem mnuTeamCheckout;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem mnuTeamImport;
		private ToolStripMenuItem mnuTeamBranchManager;
		private ToolStripMenuItem mnuTeamMerge;
		private ToolStripSeparator toolStripMenuItem9;
		private ToolStripSeparator toolStripMenuItem10;
		private ToolStripMenuItem mnuTeamHistory;
		private ToolStripTextBox txtFind;
		private DockableWindow storiesDock;
		private StoriesControl storiesControl;
		private ToolStripMenuItem mnuViewStories;
		private ToolStripMenuItem mnuDeployToCloud;
		private ToolStripSeparator toolStripMenuItem12;
		private ToolStripMenuItem mnuTeamShowChangesOnDisk;
		private ToolStripMenuItem mnuAddDataSnapshot;
		private ToolStripSeparator toolStripMenuItem13;
		private ToolStripMenuItem mnuGoToDocument;
		private ToolStripMenuItem mnuTeamReverseMerge;
		private ToolStripSeparator toolStripMenuItem15;
		private ToolStripMenuItem mnuOpenLogFileDirectory;
		private DockableWindow debuggerDock;
		private DebuggerControl debuggerControl;
		private DockableWindow variablesDock;
		private VariablesControl variablesControl;
		private ToolStripSeparator toolStripMenuItem16;
		private ToolStripMenuItem debuggerToolStripMenuItem;
		private ToolStripMenuItem mnuViewBreakpoints;
		private ToolStripMenuItem mnuViewDebugger;
		private ToolStripMenuItem mnuViewVariables;
		private ToolStripMenuItem mnuDeveloperPortal;
		private ToolStripMenuItem mnuAppStore;
		private ToolStripMenuItem mnuLaunchpad;
		private ToolStripSplitButton runSplitButton;
		private ToolStripMenuItem runInSandboxItem;
		private ToolStripMenuItem runLocallyItem;
		private ToolStripMenuItem runMenu;

		public WindowsGUI()
		{
			// Creates every control field first; each later step in this constructor uses them.
			InitializeComponent();
			modelerGui = ModelerGui.Instance;
			RaiseTabChangedEvents = true;

			// Hands this form to ModelerGui before its settings, connector, runner and deployer
			// are used below.
			modelerGui.Init(this);
            
			sandDockManager.Renderer = new Office2007Renderer(Office2007ColorScheme.Silver);

            // Runs before any saved layout is applied, so defaultDockLayout reflects the designer
            // arrangement with the secondary panels closed.
            InitDockLayout();

			UpdateMxIDStatus();

			// Menu text follows sign-in changes. SaveSettings is hooked to the same events, so the
			// window placement is written out whenever the user signs in or out.
			modelerGui.MxIDConnector.UserSignedIn += UpdateMxIDStatus;
			modelerGui.MxIDConnector.UserSignedOut += UpdateMxIDStatus;

			modelerGui.MxIDConnector.UserSignedIn += SaveSettings;
			modelerGui.MxIDConnector.UserSignedOut += SaveSettings;

			// Each panel control receives this form as its container before any project is opened.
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

			// Restores window position, size and state, and the IntegralClose option, before the
			// form is first shown.
			LoadSettings();

			if (cmbLanguage.ComboBox != null)
			{
				// Set languages combo box text field
				cmbLanguage.ComboBox.DisplayMember = "DescriptionAndDefault";
			}

			// Create initial empty screen
			modelerGui.ProjectClosed += (_, modelerIsClosing) => 
			{
				// Stores the layout to restore when a project opens next. While in full screen the
				// saved pre-full-screen layout is used, so closing a project in full screen does
				// not store the stripped layout.
				modelerGui.Settings.DockLayout = preFullScreenDockLayout ?? sandDockManager.GetLayout();

                // Don't try to save visual stuff when the modeler is in the process of shutting down.
                if (modelerIsClosing)
				    return;

				// Leaves full screen and rebuilds the empty start screen; skipped during shutdown
				// by the return above.
				preFullScreenDockLayout = null;
				mnuFullscreen.Checked = false;
				
				InitGUI();
			};
			modelerGui.ProjectChanged += _ =>
			{
				// Opening a project closes the start page and applies the layout saved at the last
				// project close, or the default stored by InitDockLayout.
				startPageTab.Close();
				sandDockManager.SetLayout(modelerGui.Settings.DockLayout);
			};
			RunProjectPlugin.Instance.RunModeChanged += OnRunModeChanged;

            modelerGui.RegisterProjectChangedHandler();

			// Plugins add their menu and toolbar items before InitGUI builds the start screen.
			InitMenuStripPlugins();
			InitGUI();

			// Taken after InitGUI, while txtFind.Text is still the designer text. The designer
			// colour is GrayText, so the next assignment is what makes cmbFind_Enter recognise the
			// placeholder state.
			cmbFindOriginalText = txtFind.Text;
			// Grey out the text.
			txtFind.ForeColor = cmbFindGrayedColor;

			// Picture shown in the document area when no tabbed documents are open.
			sandDockManager.DockSystemContainer.BackgroundImage = Resources.NoTabbedDocumentsBackground;
			sandDockManager.DockSystemContainer.BackgroundImageLayout = ImageLayout.Center;

			// Runner and cloud deployer events drive the run button image, the Stop button and the
			// notifications.
			modelerGui.Runner.RuntimeLaunching += OnRuntimeLaunching;
			modelerGui.Runner.RuntimeStarted += OnRuntimeStarted;
			modelerGui.Runner.RuntimeStartFailed += OnRuntimeStartFailed;
			modelerGui.Runner.RuntimeStopped += OnRuntimeStopped;

			modelerGui.CloudDeployer.SandboxDeploymentStarted += OnSandboxDeploymentStarted;
			modelerGui.CloudDeployer.SandboxDeploymentFinished += OnSandboxDeploymentFinished;
		}

		private void OnRuntimeLaunching()
		{
            // Shows the stop-and-run image and enables Stop, then ShowStartingNotification
            // replaces the image with the throbber until the start event arrives.
            UpdateDeploymentButtons(true);
			ShowStartingNotification("Your app is starting in the background. You will be notified once you can view it.");
		}

		private void OnRuntimeStarted()
		{
            // Runtime is up: replaces the throbber with the stop-and-run image and keeps Stop
            // enabled.
            UpdateDeploymentButtons(true);
		}

		private void OnRuntimeStartFailed(string reason)
		{
			// Failure notification anchored to the run button; its action opens the Console dock
			// that the message points to.
			NotificationWindowManager.ShowNotification(this, runSplitButton, 
				string.Format("Starting the runtime failed. {0}.", reason),
                                      "View the Console dock for details", 
                                      // ReSharper disable ImplicitlyCapturedClosure
                                      ActivateConsoleDock,
                                      // ReSharper restore ImplicitlyCapturedClosure
                                      NotificationIcons.Failure,
				0);
		}

		private void OnRuntimeStopped()
		{
			// Shows the plain run image and disables Stop.
			UpdateDeploymentButtons(false);
		}

		private void OnSandboxDeploymentStarted()
		{
			// Sandbox deployments get the same notification-and-throbber treatment as a local
			// launch.
			ShowStartingNotification("Your app is being deployed to a sandbox in the Zenranix AppCloud. You will be notified once the app is up and running.");
		}

		private void ShowStartingNotification(string message)
		{
			// Used for both a local launch and a sandbox deployment. The throbber is set here,
			// right after the notification, instead of waiting for the next status update.
			NotificationWindowManager.ShowNotification(this, runSplitButton, message, "",
													   null, null, 8);
			//Don't wait for the next status update, show the throbber immediately
		    runSplitButton.Image = throbberImage;
		}

		private void OnSandboxDeploymentFinished(Result result)
		{
			// Reapplies the run button text, tooltip and image for the active run mode, replacing
			// the throbber whether the deployment succeeded or failed.
			OnRunModeChanged(RunProjectPlugin.Instance.ActiveRunMode);
			if (result.Failed)
			{
				// Only failures produce a second notification; its action opens the cloud portal.
				NotificationWindowManager.ShowNotification(this, runSplitButton, result.ErrorMessage, "Visit the Developer Portal to see the status of your app",
                                  // ReSharper disable ImplicitlyCapturedClosure
				                  modelerGui.OpenCloudPortal,
                                  // ReSharper restore ImplicitlyCapturedClosure
															   NotificationIcons.Failure,
															   0);
			}
		}

		private void InitMenuStripPlugins()
		{
			// Each registered menu and toolbar provider adds its items once. UpdateButtons and
			// UpdateMenuStripPlugins later call Update on the same providers.
			foreach (IMenuStripProvider provider in MenuStripRegistry.Instance.Providers)
			{
				provider.InitOnStrip(menuStrip);
			}

			foreach (IToolStripProvider provider in ToolStripRegistry.Instance.Providers)
			{
				provider.InitOnStrip(strpGeneral);
			}
		}

        private void InitDockLayout()
        {
            // Init docking windows
            documentationDock.Close();
            // Closes the secondary panels before taking the default layout, so the default, and
            // any first-run layout, show only the remaining panels.
            findResults1Dock.Close();
            findResults2Dock.Close();
            consoleDock.Close();
            breakPointsDock.Close();
            debuggerDock.Close();
            variablesDock.Close();
                
            defaultDockLayout = sandDockManager.GetLayout();
            // On a first run or with an empty setting, the default becomes the layout that
            // ProjectChanged applies when a project opens.
            if (string.IsNullOrEmpty(modelerGui.Settings.DockLayout))
                modelerGui.Settings.DockLayout = defaultDockLayout;
        }

		private void UpdateMxIDStatus()
		{
			// Called from the constructor and from both sign-in events. The user-name item appears
			// only while signed in, and the sign-in item flips between Sign in and Sign out.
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

		private void mnuMxID_Click(object sender, EventArgs e)
		{
			// No UI change here; the connector's UserSignedIn and UserSignedOut events call
			// UpdateMxIDStatus.
			if (modelerGui.MxIDConnector.IsUserSignedIn)
				modelerGui.MxIDConnector.SignOut();
			else
				modelerGui.MxIDConnector.EnsureSignedIn(false);
			//Updated by the connector event
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Gives the general toolbar the professional renderer with the custom colour table
			// once the form is shown.
			strpGeneral.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
		}

		/// <summary>
		/// Accessors that expose the panel controls to ModelerGui and to other callers through
		/// IMainForm.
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

		public IDebuggerControl DebuggerControl
		{
			get { return debuggerControl; }
		}

		public RevStatusControl RevStatusControl
		{
			get { return revStatusControl; }
		}

		private void InitGUI()
		{
			// Resets to the no-project screen: every panel is closed, the start page and, by
			// setting, the get-started tab are opened, and the language list is emptied. Runs at
			// construction and on each project close that is not part of shutdown.
			CloseAllDocks();

			if (modelerGui.Settings.ShowGettingStartedTab)
				ShowGetStarted();
			ShowStartPage();
			// The start page was opened second and would be in front, so the get-started tab is
			// activated again to show it instead.
			if (modelerGui.Settings.ShowGettingStartedTab)
				getStartedTab.Activate();

			modelerGui.UpdateTabs();
			UpdateTitle();
			UpdateRecentProjects();
			cmbLanguage.Items.Clear();
		}

		private void ShowGetStarted()
		{
			// Tabs are created lazily and recreated once disposed. Manager is assigned before Init
			// and Open so the tab belongs to this form's dock manager.
			if (getStartedTab == null || getStartedTab.IsDisposed)
			{
				getStartedTab = new GetStartedTab();
				getStartedTab.Manager = sandDockManager;
				getStartedTab.Init();
			}
			getStartedTab.Open();
			// Refreshes feeds on every show, not only on creation.
			getStartedTab.UpdateFeeds();
		}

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
		/// Returns the list of tab documents (opened editors).
		/// </summary>
		/// <returns></returns>
		private List<EditorTab> GetEditorTabs()
		{
			var result = new List<EditorTab>();
			// Keeps only EditorTab instances among the document-situated dock controls; any other
			// tabbed document is skipped.
			foreach (TD.SandDock.DockControl docControl in sandDockManager.GetDockControls(DockSituation.Document))
			{
				var editorTab = docControl as EditorTab;
				if (editorTab != null)
					result.Add(editorTab);
			}
			return result;
		}

		/// <summary>
		/// Updates the window title.
		/// </summary>
		public void UpdateTitle()
		{
			// With a versioned project named Shop on line Main, the title becomes "Shop (Main) -
			// <application title> - <project file path>"; with no project it is the application
			// title alone.
			string title = modelerGui.GetApplicationTitle();
			if (modelerGui.Project != null)
			{
				string projectName = modelerGui.Project.Name;
				if (modelerGui.Project.IsVersioned)
				{
					projectName += " (" + modelerGui.Project.RevLocation.Line.Caption + ")";
				}
				title = String.Format("{0} - {1} - {2}", projectName, title, modelerGui.Project.FilePath);
			}
			Text = title;
		}

		public void UpdateProjectSettingsUI()
		{
			// First() needs a registered RunMenuProvider. Both its local run configurations and
			// the language list are read from the current project settings.
			Plugins.PluginBase<MenuStripRegistry>.Instance.Providers.OfType<RunMenuProvider>().First().UpdateLocalRunConfigurations();
			UpdateLanguageSelector();
		}

		/// <summary>
		/// Updates the language selector combo box.
		/// If there is a current project, the selector contains the list of languages of the project, otherwise is shows "No language."
		/// </summary>
		void UpdateLanguageSelector()
		{
			// Detached while the list is refilled so that Clear and the SelectedItem assignment
			// neither store a language code nor raise StructureChanged; it is reattached at the
			// end. A current project is needed here.
			cmbLanguage.SelectedIndexChanged -= cmbLanguage_SelectedIndexChanged;

			// add languages
			cmbLanguage.Items.Clear();
			foreach (Language language in modelerGui.Project.Settings.Languages)
				cmbLanguage.Items.Add(language);

			// find active language
			Language activeLanguage = GetActiveLanguage();
			cmbLanguage.SelectedItem = activeLanguage;
			// Writes the chosen language back so the project's active language matches the combo
			// box, including null when the project has no languages.
			modelerGui.Project.Settings.ActiveLanguage = activeLanguage;

			cmbLanguage.SelectedIndexChanged += cmbLanguage_SelectedIndexChanged;
		}

		/// <summary>
		/// Gets the current language of the editor. Chooses the remembered value, or else the model default, or else simply the first language defined
		/// </summary>
		/// <returns></returns>
		Language GetActiveLanguage()
		{
			// Falls through three choices. If the code remembered for this project file matches a
			// language, that wins. Otherwise the language with the project's default code is used.
			// Otherwise the first language. An empty list yields null.
			ReadOnlyList<Language> languages = modelerGui.Project.Settings.Languages;
			return 
				languages.FirstOrDefault(l => l.Code == modelerGui.Settings.GetCurrentLanguageCode(modelerGui.Project.FilePath)) ?? 
				languages.FirstOrDefault(l => l.Code == modelerGui.Project.Settings.DefaultLanguageCode) ?? 
				languages.FirstOrDefault();
		}

		void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A null selection changes nothing. Otherwise the code is remembered per project file
			// path, and the project raises StructureChanged.
			var language = (Language) cmbLanguage.SelectedItem;
			if (language != null)
			{
				modelerGui.Settings.SetCurrentLanguageCode(modelerGui.Project.FilePath, language.Code);
				modelerGui.Project.RaiseStructureChanged();
			}
		}

		public void Execute(Action action)
		{
			// Synchronous. On the UI thread the action runs inline. From another thread, Invoke
			// blocks until it has run on the UI thread.
			if (InvokeRequired == false)
				action();
			else
				Invoke(WrapActionWithRethrowHack(action));
		}

		public void ExecuteAsync(Action action)
		{
			// Always queued, even when called on the UI thread, so the action runs after the
			// current message has been handled.
			BeginInvoke(WrapActionWithRethrowHack(action));
		}

		private static Action WrapActionWithRethrowHack(Action action)
		{
			// Any exception from the action is rethrown through Rethrow so the frames inside the
			// action stay in its stack trace.
			return () =>
			       	{
						
			       		try
			       		{
			       			action();
			       		}
			       		catch (Exception exception)
			       		{
			       			// Fixes callstack lost on rethrowing
			       			// Control callback catches all exceptions see http://msdn.microsoft.com/en-us/library/system.windows.forms.control.begininvoke.aspx			       			
			       			Rethrow(exception);
			       		}
			       	};
		}

		private static void Rethrow(Exception ex)
		{
			// The non-public Exception.PrepForRemoting copies the current stack trace into the
			// exception's remote stack trace, so the following throw ex appends to the original
			// frames instead of starting a fresh trace.
			typeof(Exception).GetMethod("PrepForRemoting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ex, new object[] { });
			throw ex;
		}

		/// <summary>
		/// Updates the list of recent projects in the File menu.
		/// </summary>
		public void UpdateRecentProjects()
		{
			// Rebuilds the drop-down from scratch on every call.
			mnuRecentProjects.DropDownItems.Clear();

			//get recent projects
			ReadOnlyList<string> recentProjects = ModelerGui.Instance.Settings.GetRecentProjects();

			//add a menu item for each project
			foreach (string projectFilePath in (DefaultList<string>) recentProjects)
			{
				// Each item captures its own project path. Clicking opens that project, and
				// hovering shows the full path in the status bar; leaving resets it to Ready.
				var menuItem = new ToolStripMenuItem(ModelerGui.GetRecentProjectText(projectFilePath), null, (s, e) => ProjectOpenerUI.OpenRecentProject(projectFilePath));
				menuItem.MouseEnter += (s, e) =>
					SetStatusText(projectFilePath);
				menuItem.MouseLeave += (s, e) =>
					SetStatusText("");
				mnuRecentProjects.DropDownItems.Add(menuItem);
			}
			// Separator only when at least one project is listed.
			if (mnuRecentProjects.DropDownItems.Count > 0) mnuRecentProjects.DropDownItems.Add(new ToolStripSeparator());

			//add an possibility to clear the menu
			var mnuClear = new ToolStripMenuItem("Clear menu", null, (s, e) => ModelerGui.Instance.Settings.ClearRecentProjects());
			// Clear menu is always present but disabled when the list is empty. With three recent
			// projects the drop-down holds three items, a separator and an enabled Clear menu.
			mnuClear.Enabled = recentProjects.Count > 0;
			mnuRecentProjects.DropDownItems.Add(mnuClear);

			// Needs startPageTab to exist; InitGUI creates it through ShowStartPage before its
			// first call to this method.
			startPageTab.UpdateRecentProjects();
		}

		private void sandDockManager_DockControlActivated(object sender, DockControlEventArgs e)
		{
			// Ignored while CloseAllDocks closes panels.
			if (!RaiseTabChangedEvents)
				return;
			EditorTab prevTab = activeEditorTab;
			// Activating a tabbed document that is not an EditorTab sets activeEditorTab to null
			// through the as cast; panels leave it unchanged.
			if (e.DockControl is TabbedDocument)
				activeEditorTab = e.DockControl as EditorTab;

			if (e.DockControl is UserTabbedDocument)
			{
				// Sometimes Form.Activate is called before the form has focus. This results in a lot of tab changes, which don't do anything for Properties. Makingsure the dontClosePropertyTab field is reset.
				modelerGui.UpdateForActiveTab(previousDockControl != propertiesDock || prevTab != activeEditorTab);
				// ActiveDocumentChanged is raised only when the active editor really changed.
				if (prevTab != activeEditorTab)
					modelerGui.RaiseActiveDocumentChanged();
			}
			else
                modelerGui.UpdateForActiveTab(false);
			previousDockControl = e.DockControl;
		}

		private void sandDockManager_DockControlClosing(object sender, DockControlClosingEventArgs e)
		{
			// Two checks run in turn. The panel's control may veto the close. Then, for an editor,
			// the user is asked to save or discard unless a bulk close already asked.
			DockControl control = e.DockControl;
			var dockableWindow = control as DockableWindow;
			if (dockableWindow != null)
			{
				// A panel's content is a ModelerDockControl child of the DockableWindow, and its
				// RaiseDockClosing handler may set Cancel.
				ModelerDockControl modelerDockControl = dockableWindow.Controls.OfType<ModelerDockControl>().FirstOrDefault();
				if (modelerDockControl != null)
				{
					var args = new CancelEventArgs();
					modelerDockControl.RaiseDockClosing(args);
					e.Cancel = args.Cancel;
				}
			}

			var editorTab = control as EditorTab;
			if (editorTab != null)
			{
				// While closing the active document, the activeEditorControl changes to null, when the right tab is activated. Since we can't remember the active tab before changing tabs, we remember it before closing.
				// We only remember tab documents here, since they're the only tabs which can be closed before activating another.

				if (!dontDoSaveOrDiscardDuringCloseEvent)
				{
					var editorControl = editorTab.TabbedControl as TabbedEditorControl;
					if (editorControl != null)
					{
						// False means the user cancelled, so the tab stays open and
						// activeEditorTab is left as it was.
						if (editorControl.SaveOrDiscardChanges() == false)
						{
							e.Cancel = true;
							return;
						}
					}
				}

				// Cleared here because, once the active editor closes, another tab is activated
				// and the closed one cannot be identified afterwards.
				if (editorTab == activeEditorTab)
					activeEditorTab = null;
			}
		}

		private void sandDockManager_ShowControlContextMenu(object sender, ShowControlContextMenuEventArgs e)
		{
			// Returns null for dock controls that are neither tabs nor panels, and then no menu is
			// shown.
			ContextMenuStrip menuStrip = CreateContextMenuStrip(e.DockControl);

			if (menuStrip != null)
			{
				menuStrip.Show(e.DockControl, e.Position);
			}
		}

		private void WindowsGUI_Shown(object sender, EventArgs e)
		{
			// After the window is visible: activation, certificate handling, a sign-in attempt,
			// and then the command-line arguments (without the executable path) are handled
			// together with the sign-in result.
			Activate();

			CertificateHandling.Init();

			var signedIn = modelerGui.MxIDConnector.EnsureSignedIn(true);
			new CommandLineHandler(new ProjectOpener(), new DialogsAdapter()).HandleCommandLineOptions(signedIn,
				Environment.GetCommandLineArgs().Skip(1));
		}

		private void MainGUI_FormClosing(object sender, FormClosingEventArgs e)
		{
			// If closing the project is refused, the window stays open. Otherwise window placement
			// is saved before the form closes.
			if (!modelerGui.CloseProject(true))
			{
				e.Cancel = true;
			}
			else
				SaveSettings();
		}

		private void mnuViewConnector_Click(object sender, EventArgs e)
		{
			ActivateDock(connectorDock);
		}

		private void mnuViewToolbox_Click(object sender, EventArgs e)
		{
			ActivateDock(toolboxDock);
		}

		private void mnuViewStories_Click(object sender, EventArgs e)
		{
			ActivateDock(storiesDock);
		}

		private static void ActivateDock(DockControl dock)
		{
			// Opens the dock control on screen and activates it, whether it was closed, hidden or
			// already open.
			dock.Open(WindowOpenMethod.OnScreenActivate);
		}

		private void mnuViewDocumentation_Click(object sender, EventArgs e)
		{
			ActivateDock(documentationDock);
		}

		private void mnuViewErrorList_Click(object sender, EventArgs e)
		{
			ActivateDock(errorsDock);
		}

		private void mnuViewFindResults1_Click(object sender, EventArgs e)
		{
			ActivateDock(findResults1Dock);
		}

		private void mnuViewFindResults2_Click(object sender, EventArgs e)
		{
			ActivateDock(findResults2Dock);
		}

		private void mnuViewBreakpoints_Click(object sender, EventArgs e)
		{
			ActivateDock(breakPointsDock);
		}

		private void mnuViewProperties_Click(object sender, EventArgs e)
		{
			ActivateDock(propertiesDock);
		}

		private void mnuViewProjectExplorer_Click(object sender, EventArgs e)
		{
			ActivateDock(projectExplorerDock);
		}

		private void mnuViewConsole_Click(object sender, EventArgs e)
		{
			ActivateDock(consoleDock);
		}

		private void mnuViewChanges_Click(object sender, EventArgs e)
		{
			ActivateDock(changesDock);
		}

		private void mnuViewDebugger_Click(object sender, EventArgs e)
		{
			ActivateDock(debuggerDock);
		}

		private void mnuViewVariables_Click(object sender, EventArgs e)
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

		public void ActivateDebuggerDock()
		{
			// Variables is opened first so Debugger, which shares the bottom container in the
			// default layout, ends up as the active tab.
			ActivateDock(variablesDock);
			ActivateDock(debuggerDock);
		}

		public void UpdateTabTitles()
		{
			// Adds an asterisk for modified editors: TabTitle "Home" with unsaved changes becomes
			// "Home*". Text is assigned only when it differs.
			foreach (EditorTab editorTab in GetEditorTabs())
			{
				string tabText = editorTab.TabbedControl.TabTitle;
				var tabEditor = editorTab.TabbedControl as TabbedEditorControl;
				tabText += (tabEditor != null && tabEditor.IsModified) ? "*" : "";
				if (editorTab.Text != tabText) editorTab.Text = tabText;
			}
		}

		#region Runner

		public StartupInfo GetStartupInfo()
		{
			// Builds the runtime startup information from the current project, honouring the
			// experimental-features switch.
			return new StartupInfoProvider(modelerGui.Project, ModelerGui.Instance.IncludeExperimentalFeatures).GetStartupInfo();
		}

		private void UpdateDeploymentButtons(bool isLocalServerAlive)
		{
            // Running shows the stop-and-run image and enables Stop. Stopped shows the run image
            // and disables Stop. Either way, the sandbox item follows whether sandbox mode is
            // available.
            runSplitButton.Image = isLocalServerAlive ? RunMenuProvider.StopAndRunImage : RunMenuProvider.RunImage;
			btnStop.Enabled = isLocalServerAlive;
			runInSandboxItem.Enabled = RunProjectPlugin.Instance.IsSandbox;

			UpdateMenuStripPlugins();
		}

		#endregion
		
		public void SetStatusText(string text)
		{
			// Blank or whitespace-only text shows Ready instead.
			statusLabel.Text = text.Trim() == "" ? "Ready" : text;
		}

		#region Context menus

		private ContextMenuStrip CreateContextMenuStrip(TD.SandDock.DockControl dockControl)
		{
			// ModelerTab is tested first, so tabs get the tab menu and plain DockableWindow panels
			// the dock menu.
			if (dockControl is ModelerTab)
			{
				return CreateTabMenuStrip((ModelerTab) dockControl);
			}

			if (dockControl is DockableWindow)
			{
				return CreateDockMenuStrip((DockableWindow) dockControl);
			}

			return null;
		}

		private static ContextMenuStrip CreateDockMenuStrip(DockableWindow modelerDock)
		{
			// The three placement items carry a check mark for the panel's current DockSituation.
			// Auto Hide collapses the panel into its edge.
			var contextMenu = new SingleUseContextMenuStrip();

			var floatingMenuItem = new ToolStripMenuItem("Floating", null, (x, xevent) => modelerDock.OpenFloating());
			floatingMenuItem.Checked = modelerDock.DockSituation == DockSituation.Floating;
			contextMenu.Items.Add(floatingMenuItem);

			var dockedMenuItem = new ToolStripMenuItem("Dockable", null, (x, xevent) => modelerDock.OpenDocked());
			dockedMenuItem.Checked = modelerDock.DockSituation == DockSituation.Docked;
			contextMenu.Items.Add(dockedMenuItem);

			var documentMenuItem = new ToolStripMenuItem("Tabbed Document", null, (x, xevent) => modelerDock.OpenDocument(WindowOpenMethod.OnScreenActivate));
			documentMenuItem.Checked = modelerDock.DockSituation == DockSituation.Document;
			contextMenu.Items.Add(documentMenuItem);

			contextMenu.Items.Add(new ToolStripSeparator());

			contextMenu.Items.Add("Auto Hide", null, (x, xevent) => modelerDock.Collapsed = true);
			contextMenu.Items.Add("Close", null, ((x, xevent) => modelerDock.Close()));

			return contextMenu;
		}

		private ContextMenuStrip CreateTabMenuStrip(ModelerTab modelerTab)
		{
			var contextMenu = new SingleUseContextMenuStrip();

			// A Save item appears only for editor tabs and is enabled only when the editor has
			// unsaved changes.
			var editorControl = modelerTab is EditorTab ? ((EditorTab) modelerTab).TabbedControl as TabbedEditorControl : null;
			if (editorControl != null)
			{
				var mnuSave = new ToolStripMenuItem("Save " + editorControl.TabTitle, imgSave, (sender, args) => editorControl.Save());
				mnuSave.Enabled = editorControl.IsModified;
				contextMenu.Items.Add(mnuSave);
			}

			contextMenu.Items.Add(new ToolStripMenuItem("Close", null,
				(sender, args) => modelerTab.Close()));

			// Both bulk-close items go through CloseAllTabsBut, so unsaved editors are asked about
			// once before any tab closes.
			contextMenu.Items.Add(new ToolStripMenuItem("Close All But This", null,
				(sender, args) => CloseAllTabsBut(modelerTab)));

			contextMenu.Items.Add(new ToolStripMenuItem("Close All", null,
				(sender, args) => CloseAllTabsBut(null)));

			return contextMenu;
		}

		#endregion

		private void mnuFullScreen_Click(object sender, EventArgs e)
		{
			ToggleFullScreen();
		}

		/// <summary>
		/// Full screen is on exactly while a pre-full-screen layout is stored.
		/// </summary>
		private bool IsFullScreen
		{
			get { return preFullScreenDockLayout != null; }
		}

		private void ToggleFullScreen()
		{
			// Entering saves the layout and closes every panel. Leaving restores it and clears the
			// field, which turns IsFullScreen off. The menu check mark follows.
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

		private void CloseAllDocks()
		{
			try
			{
				// Tab-change handling is silenced during the closes and restored in finally even
				// if a Close throws.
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

		private void mnuNewProject_Click(object sender, EventArgs e)
		{
			ProjectCreatorUI.NewProject(null, false);
		}

		private void mnuOpenProject_Click(object sender, EventArgs e)
		{
			ProjectOpenerUI.OpenProject(null);
		}

		private void mnuCloseProject_Click(object sender, EventArgs e)
		{
			modelerGui.CloseProject(false);
		}

		private void mnuNewDocument_Click(object sender, EventArgs e)
		{
			modelerGui.MenuFileNewDocument();
		}

		private void mnuClose_Click(object sender, EventArgs e)
		{
			modelerGui.MenuFileClose();
		}

		private void mnuSave_Click(object sender, EventArgs e)
		{
			modelerGui.MenuFileSave();
		}

		private void mnuSaveAll_Click(object sender, EventArgs e)
		{
			modelerGui.MenuFileSaveAll();
		}

		private void mnuCloseAll_Click(object sender, EventArgs e)
		{
			modelerGui.MenuFileCloseAll();
		}

		private void mnuUndo_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditUndo();
		}

		private void mnuRedo_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditRedo();
		}

		private void mnuCut_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditCut();
		}

		private void mnuCopy_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditCopy();
		}

		private void mnuPaste_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditPaste();
		}

		private void mnuDelete_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditDelete();
		}

		private void mnuFind_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditFind();
		}

		private void mnuFindAdvanced_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditFindAdvanced();
		}

		private void mnuDeploy_Click(object sender, EventArgs e)
		{
			modelerGui.MenuProjectDeploy(true, false, "");
		}

		private void runSplitButton_ButtonClick(object sender, EventArgs e)
		{
			modelerGui.MenuProjectRun();
		}

		private void btnRunInSandbox_Click(object sender, EventArgs e)
		{
            // The chosen mode is stored before MenuProjectRun is called.
            RunProjectPlugin.Instance.ActiveRunMode = ProjectRunMode.Sandbox;
            modelerGui.MenuProjectRun();
		}

		private void btnRunLocally_Click(object sender, EventArgs e)
		{
            RunProjectPlugin.Instance.ActiveRunMode = ProjectRunMode.Local;
            modelerGui.MenuProjectRun();
		}

		private void mnuStop_Click(object sender, EventArgs e)
		{
			modelerGui.MenuProjectStop();
		}

		private void mnuHelpContents_Click(object sender, EventArgs e)
		{
			modelerGui.MenuHelpContents();
		}

		private void mnuHelpHelp_Click(object sender, EventArgs e)
		{
			modelerGui.MenuHelpHelp();
		}

		private void mnuGettingStarted_Click(object sender, EventArgs e)
		{
			ShowGetStarted();
		}

		private void mnuAskAQuestion_Click(object sender, EventArgs e)
		{
			modelerGui.MenuHelpAskAQuestion();
		}

		public List<TabbedControl> GetTabbedControls()
		{
			// Same order as GetEditorTabs; one TabbedControl per open editor tab.
			return GetEditorTabs().ConvertAll(tab => tab.TabbedControl);
		}

		public List<TabbedEditorControl> GetTabbedEditorControls()
		{
			// Keeps only the controls that are TabbedEditorControl instances.
			var result = new List<TabbedEditorControl>();
			foreach (TabbedControl tabCtrl in GetTabbedControls())
			{
				var editorTabCtrl = tabCtrl as TabbedEditorControl;
				if (editorTabCtrl != null)
					result.Add(editorTabCtrl);
			}
			return result;
		}

		public TabbedControl GetActiveTab()
		{
			// Null when no editor is active, including when a non-editor document was activated
			// last.
			return activeEditorTab != null ? activeEditorTab.TabbedControl : null;
		}

		public TabbedEditorControl GetActiveTabbedEditorControl()
		{
			return GetActiveTab() as TabbedEditorControl;
		}

		#region Settings

		private void LoadSettings()
		{
			// Maximised state is restored as well, but only as Maximized or Normal.
			Location = modelerGui.Settings.MainFormLocation;
			Size = modelerGui.Settings.MainFormSize;
			WindowState = modelerGui.Settings.MainFormMaximized ? FormWindowState.Maximized : FormWindowState.Normal;

			// if this new main window location is not on any of the screens, then move it (otherwise the Modeler cannot be used anymore)
			bool windowIsVisibleOnAScreen = false;
			// The window counts as visible when a 20-by-20 square at its top-left corner lies
			// inside some screen's working area. For example, a saved location of (-3000, 100) on
			// a single screen at (0, 0) fails the test, and the window moves to the primary
			// screen's top-left corner.
			foreach (Screen screen in Screen.AllScreens)
			{
				Rectangle rectangle = screen.WorkingArea;
				if (rectangle.Contains(new Rectangle(Location, new Size(20, 20))))
				{
					windowIsVisibleOnAScreen = true;
					break;
				}
			}
			if (!windowIsVisibleOnAScreen)
				Location = Screen.PrimaryScreen.Bounds.Location;

			IntegralClose = modelerGui.Settings.IntegralClose;
		}

		private void SaveSettings()
		{
			FormWindowState state = WindowState;
			// In the Normal state the live bounds are stored. When maximised or minimised,
			// RestoreBounds is stored instead, so the normal-size placement is kept.
			if (state == FormWindowState.Normal)
			{
				modelerGui.Settings.MainFormLocation = Location;
				modelerGui.Settings.MainFormSize = Size;
			}
			else
			{
				modelerGui.Settings.MainFormLocation = RestoreBounds.Location;
				modelerGui.Settings.MainFormSize = RestoreBounds.Size;
			}
			modelerGui.Settings.MainFormMaximized = WindowState == FormWindowState.Maximized;
			// Written to disk at once, not only on exit.
			ModelerSettingsManager.SaveSettings(modelerGui.Settings);
		}

		#endregion

		#region Navigation

		/// <summary>
		/// Close all documents.
		/// </summary>
		public bool CloseAllTabs()
		{
			return CloseAllTabsBut(null);
		}

		private bool CloseAllTabsBut(ModelerTab tabToKeepOpen)
		{
			// Unsaved editors are asked about once, skipping the editor being kept open. A refusal
			// aborts before any tab closes and returns false.
			var editorControlToKeepOpen = tabToKeepOpen is EditorTab ? ((EditorTab) tabToKeepOpen).TabbedControl as TabbedEditorControl : null;
			if (!modelerGui.SaveOrDiscardModifiedEditors(editorControlToKeepOpen))
				return false;
			try
			{
				dontDoSaveOrDiscardDuringCloseEvent = true;
				// Every document-situated dock control is closed, not only editors, except the one
				// kept open. A null argument closes them all.
				foreach (TD.SandDock.DockControl document in sandDockManager.GetDockControls(DockSituation.Document))
				{
					if (document != tabToKeepOpen)
						document.Close();
				}
			}
			finally
			{
				dontDoSaveOrDiscardDuringCloseEvent = false;
			}
			return true;
		}

		public void CloseTab(TabbedControl editorControl)
		{
			EditorTab editorTab = FindTab(editorControl);
			if (editorTab != null)
				editorTab.Close();
		}

		public void ActivateTab(TabbedControl editorControl)
		{
			EditorTab editorTab = FindTab(editorControl);
			if (editorTab != null)
				editorTab.Activate();
		}

		private EditorTab FindTab(TabbedControl nonModalView)
		{
			// Matches by reference against each editor tab's control; returns null when the
			// control is not open in a tab.
			foreach (TD.SandDock.DockControl docControl in sandDockManager.GetDockControls(DockSituation.Document))
			{
				var editorTab = docControl as EditorTab;
				if (editorTab != null && editorTab.TabbedControl == nonModalView)
					return editorTab;
			}
			return null;
		}

		public void OpenTab(TabbedControl editorControl)
		{
			// Always creates a new tab, even when the control is already shown in one.
			var tab = new EditorTab(editorControl);
			tab.Manager = sandDockManager;
			tab.Open();
		}
		#endregion

		#region Buttons

		public void UpdateCopyPasteButtons(bool cutEnabled, bool copyEnabled, bool pasteEnabled,
		                                   bool deleteEnabled)
		{
            // Menu items and toolbar buttons share one state. Delete has only a menu item.
            mnuCut.Enabled = btnCut.Enabled = cutEnabled;
			mnuCopy.Enabled = btnCopy.Enabled = copyEnabled;
			mnuPaste.Enabled = btnPaste.Enabled = pasteEnabled;
			mnuDelete.Enabled = deleteEnabled;
		}

		public void UpdateButtons(bool projectItemsEnabled, bool saveAllEnabled, bool closeEnabled, bool closeAllEnabled,
			bool isVersionedProject, bool isTrunk)
		{
			// Plugin items update first, before the built-in items below.
			foreach (IMenuStripProvider provider in MenuStripRegistry.Instance.Providers)
			{
				provider.Update();
			}

			foreach (IToolStripProvider provider in ToolStripRegistry.Instance.Providers)
			{
				provider.Update();
			}

			var disabledableMenuItems = new ToolStripItem[]
			                            	{
			                            		mnuSyncProjectDirectory,
			                            		mnuCloseProject,
			                            		mnuCreateProjectPackage,
			                            		mnuShowProjectDirectoryInExplorer,
			                            		mnuDeployProject,
			                            		mnuCleanDeploymentDirectory,
			                            		mnuDeployToCloud,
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
			                            		mnuTeamImport,
			                            	};

			// All project-bound items, including the find box, language list and most View
			// entries, simply follow projectItemsEnabled.
			ListUtil.New<ToolStripItem>(disabledableMenuItems).ForEach(i => i.Enabled = projectItemsEnabled);

			var versionControlMenuItems = new ToolStripMenuItem[] {
				mnuTeamUpdate, mnuTeamCommit, mnuTeamShowChangesOnDisk, mnuTeamHistory, mnuAddDataSnapshot, mnuTeamReverseMerge, mnuTeamMerge, };
			// Team actions that need a versioned project; Checkout, Branch manager and Upload are
			// not in this list.
			ListUtil.New<ToolStripMenuItem>(versionControlMenuItems).ForEach(i => i.Enabled = isVersionedProject);

			var exportImageMenuItems = new ToolStripItem[]
				{
					mnuExportAsImage,
					btnExportAsImage
				};
			// Export as image is enabled only when the active editor implements ICreateImage.
			ListUtil.New<ToolStripItem>(exportImageMenuItems).ForEach(i => i.Enabled = GetActiveTabbedEditorControl() is ICreateImage);

			// Without project items, Stop is disabled. Otherwise the sandbox item, the cloud
			// deploy item and the run menu provider are refreshed.
			if (!projectItemsEnabled) btnStop.Enabled = false;
			else UpdateCloudAndRunControls();

			mnuClose.Enabled = closeEnabled;
			mnuCloseAll.Enabled = closeAllEnabled;
			mnuSaveAll.Enabled = btnSaveAll.Enabled = saveAllEnabled;

            runSplitButton.Enabled = projectItemsEnabled;
            // Same colours as runSplitButton_EnabledChanged: green when enabled, the workspace
            // colour when disabled.
            runSplitButton.BackColor = projectItemsEnabled ? Color.FromArgb(162, 204, 55) : SystemColors.AppWorkspace;			
		}

		private void UpdateCloudAndRunControls()
		{
			// Sandbox and licensed-cloud deployment are exclusive: when sandbox mode holds, the
			// sandbox item is enabled and Deploy to Cloud is disabled, and the reverse otherwise.
			bool isSandboxRunMode = RunProjectPlugin.Instance.IsSandbox;
			runInSandboxItem.Enabled = isSandboxRunMode;
			mnuDeployToCloud.Enabled = !isSandboxRunMode;

			Plugins.PluginBase<MenuStripRegistry>.Instance.Providers.OfType<RunMenuProvider>().First().Update();
		}

		private void OnRunModeChanged(ProjectRunMode runMode)
		{
            // The split button copies its text, image and tooltip from the drop-down item of the
            // active mode. Local mode gives "Run Locally (F5)"; any other mode shows the sandbox
            // item.
            if (runMode == ProjectRunMode.Local)
			{
                runSplitButton.Text = runLocallyItem.Text;
                runSplitButton.ToolTipText = string.Format("{0} (F5)", runLocallyItem.Text);
                runSplitButton.Image = runLocallyItem.Image;
			}
			else
			{
                runSplitButton.Text = runInSandboxItem.Text;
                runSplitButton.ToolTipText = string.Format("{0} (F5)", runInSandboxItem.Text);
                runSplitButton.Image = runInSandboxItem.Image;
			}

			//Note: The tooltip is shown as soon as runbutton.enabled is set.
		}

		private static void UpdateMenuStripPlugins()
		{
			// Lets every plugin menu and toolbar item refresh its own state.
			foreach (IMenuStripProvider provider in MenuStripRegistry.Instance.Providers)
			{
				provider.Update();
			}

			foreach (IToolStripProvider provider in ToolStripRegistry.Instance.Providers)
			{
				provider.Update();
			}
		}

		public void UpdateUndoButtons(TabbedEditorControl activeEditor)
		{
			if (activeEditor == null)
			{
				// With no active editor, save, undo and redo are disabled and the captions drop
				// their descriptions.
				btnSave.Enabled = mnuSave.Enabled = btnUndo.Enabled = mnuUndo.Enabled = btnRedo.Enabled = mnuRedo.Enabled = false;
				btnUndo.ToolTipText = "Undo";
				mnuUndo.Text = "&Undo";
				btnRedo.ToolTipText = "Redo";
				mnuRedo.Text = "&Redo";
			}
			else
			{
				btnSave.Enabled = mnuSave.Enabled = activeEditor.IsModified;
				// Undo and redo are enabled only while the editor contains focus and accepts the
				// action, so focus in a panel disables them.
				btnUndo.Enabled = mnuUndo.Enabled = activeEditor.ContainsFocus && activeEditor.CanHandleEditAction(EditAction.Undo);
				string text = activeEditor.Document.UndoManager.UndoDescription;
				// An undo description "Delete entity" gives "&Undo Delete entity". An empty
				// description trims to "&Undo".
				btnUndo.ToolTipText = ("Undo " + text).Trim();
				mnuUndo.Text = ("&Undo " + text).Trim();

				btnRedo.Enabled = mnuRedo.Enabled = activeEditor.ContainsFocus && activeEditor.CanHandleEditAction(EditAction.Redo);
				text = activeEditor.Document.UndoManager.RedoDescription;
				btnRedo.ToolTipText = ("Redo " + text).Trim();
				mnuRedo.Text = ("&Redo " + text).Trim();
			}
		}

		#endregion

		private void mnuExportAsImage_Click(object sender, EventArgs e)
		{
			TabbedEditorControl editorControl = GetActiveTabbedEditorControl();
			ImportExport.ExportAsImage(editorControl);
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void mnuAbout_Click(object sender, EventArgs e)
		{
			WpfUtil.ShowDialog(this, new AboutWindow(ModelerVersion.GetDisplayVersion()));
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			modelerGui.MenuHelpHelp();
		}

		private void mnuNextError_Click(object sender, EventArgs e)
		{
			modelerGui.NextError();
		}

		private void mnuPreviousError_Click(object sender, EventArgs e)
		{
			modelerGui.PreviousError();
		}

		private void toolbarFind_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditFind();
		}

		private void FindFromToolbar()
		{
			// Runs a search for the typed text with both search flags false and no extra scope,
			// then returns focus to the box.
			FindDialog.PerformSearch(txtFind.Text, false, false, null);
			txtFind.Focus();
		}

		private void cmbFind_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter starts a search only when a project is open. An empty box shows a hint
			// instead, and the key is not marked handled.
			if (modelerGui.Project != null && e.KeyChar == '\r')
			{
				if (string.IsNullOrEmpty(txtFind.Text))
				{
					Dialogs.Info("Type the text that you want to find in this box and then press enter.");
					return;
				}

				FindFromToolbar();
				e.Handled = true;
			}
		}

		private void cmbFind_Leave(object sender, EventArgs e)
		{
			// An empty box reverts to the grey placeholder when focus leaves.
			if (string.IsNullOrEmpty(txtFind.Text))
			{
				txtFind.ForeColor = cmbFindGrayedColor;
				txtFind.Text = cmbFindOriginalText;
			}
		}

		private void cmbFind_Enter(object sender, EventArgs e)
		{
			//If property dock is shown, it doesn't take focus away from the control and the enter key goes to the properties control which then consumes it
			modelerGui.UpdateForActiveTab(true);

			// The grey colour marks placeholder text, which is cleared and turned black. Typed
			// text is kept.
			if (txtFind.ForeColor.Equals(cmbFindGrayedColor))
			{
				txtFind.ForeColor = Color.Black;
				txtFind.Text = "";
			}
		}

		private void nextFindResultToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Both find-result shortcuts always step through Find Results 1, never Find Results 2.
			modelerGui.MainForm.FindResults1Control.NextFindResult();
		}

		private void previousFindResultToolStripMenuItem_Click(object sender, EventArgs e)
		{
			modelerGui.MainForm.FindResults1Control.PreviousFindResult();
		}

		private void mnuAppStore_Click(object sender, EventArgs e)
		{
			// Opens the app store with no subcategory and public privacy.
			ShowAppStore(null, PrivacyType.Public);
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

		private void sandDockManager_ShowActiveFilesList(object sender, ActiveFilesListEventArgs e)
		{
			var menu = new SingleUseContextMenuStrip();
			// One item per window in the event, each activating its window; the active editor tab
			// is shown bold.
			Array.ForEach(e.Windows, w =>
			{
				var item = (ToolStripMenuItem) menu.Items.Add(w.TabText, GetDocumentImageFromDockControl(w), 
				                                              (s, e2) => ActivateDock(w));
				if (activeEditorTab == w)
					item.Font = new Font(item.Font, FontStyle.Bold);
			});
			menu.Show(e.Control, e.Position);
		}

		private static Image GetDocumentImageFromDockControl(DockControl dockControl)
		{
			// Editor tabs use the registered image of their viewed object, app store tabs a cart,
			// and other windows no image.
			if (dockControl is EditorTab)
				return ImageRegistry.Get(((EditorTab) dockControl).TabbedControl.ViewedObject);

			if (dockControl is AppStoreTab)
				return Resources.cart;

			return null;
		}

		private void mnuPreferences_Click(object sender, EventArgs e)
		{
			modelerGui.MenuEditPreferences();
		}

		/// <summary>
		/// Passes through to the dock manager; loaded from settings in LoadSettings.
		/// </summary>
		public bool IntegralClose
		{
			get { return sandDockManager.IntegralClose; }
			set { sandDockManager.IntegralClose = value; }
		}

		public void ActivateDock(ModelerDockControl dockControl)
		{
			// Panel controls sit directly inside their dock control, so Parent is the dock to
			// open.
			ActivateDock((DockControl)dockControl.Parent);
		}

		public void SetDockTitle(ModelerDockControl dockControl, string title)
		{
			// The tab text is saved before Text is assigned and put back afterwards, so only the
			// window title changes even if assigning Text also updates the tab text.
			var dockControlParent = (DockControl) dockControl.Parent;
			var tabText = dockControlParent.TabText;
			dockControlParent.Text = title;
			dockControlParent.TabText = tabText;
		}

		public void SetDockTabText(ModelerDockControl dockControl, string tabText)
		{
			((DockControl) dockControl.Parent).TabText = tabText;
		}

		public void SetProgressBarVisible(bool visible)
		{
			// The status-strip progress bar is a marquee, so only its visibility is controlled.
			progressBar.Visible = visible;
		}

		public void ShowAppStore(MxSubcategory subCategory, PrivacyType privacyType)
		{
			// Every app store entry point first ensures the tab is open and the user is signed in,
			// and does nothing further when that fails.
			if (OpenAppStoreTab())
			{
				appStoreTab.OpenSubCategory(subCategory);
				appStoreTab.SetPrivacyType(privacyType);
			}
		}

		public void ShowAppStoreApp(string appId)
		{
			if (OpenAppStoreTab())
				appStoreTab.OpenApp(appId);
		}

		public void ShowAppStoreZenranixSsoModule()
		{
			if (OpenAppStoreTab())
				appStoreTab.OpenZenranixSsoModule();
		}

		public void ShowTab(ITabContent tabContent)
		{
			// Reuses a plugin tab whose Content is this same object (reference comparison) and
			// creates one only if none exists, so repeated calls never duplicate the tab.
			Validate.ArgumentNotNull(tabContent, "tab");
			var tab = sandDockManager.GetDockControls().OfType<PluginTab>().FirstOrDefault(t => t.Content == tabContent);
			if (tab == null)
			{
				tab = new PluginTab(tabContent);
				tab.Manager = sandDockManager;
			}
			tab.Open();
		}

		public void CloseTab(ITabContent tabContent)
		{
			// Does nothing when no plugin tab shows this content.
			var tab = sandDockManager.GetDockControls().OfType<PluginTab>().FirstOrDefault(t => t.Content == tabContent);
			if (tab != null)
			{
				tab.Close();
			}
		}

		public void Flash()
		{
			// Flashes the taskbar entry only while the application is not the active one.
			if (!ApplicationUtil.ApplicationIsActivated())
			{
				FlashWindow.Flash(this);
			}
		}

		private bool OpenAppStoreTab()
		{
			// Returns false when sign-in does not succeed, and the app store tab is then not
			// opened.
			if (!modelerGui.MxIDConnector.EnsureSignedIn(false))
			{
				return false;
			}

			// The tab is created lazily and recreated after disposal, like the start and
			// get-started tabs.
			if (appStoreTab == null || appStoreTab.IsDisposed)
			{
				appStoreTab = new AppStoreTab(
					PluginBase<AppStoreContainer>.Instance);
				appStoreTab.Manager = sandDockManager;
			}
			appStoreTab.Open();
			return true;
		}

		private void mnuCreateProjectPackage_Click(object sender, EventArgs e)
		{
			ProjectPackageExporter.Export(modelerGui.Project);
		}

		private void mnuResetLayout_Click(object sender, EventArgs e)
		{
			// Applies the startup layout captured by InitDockLayout only after the user confirms.
			if (Dialogs.AskWarning("Do you really want to reset the layout of the dockable windows to factory defaults?"))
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
			new RevUploader().UploadCurrentProject();
		}

		private void mnuTeamBranch_Click(object sender, EventArgs e)
		{
			BranchManagerForm.ShowDialog(modelerGui.Project);
		}

		private void mnuTeamMerge_Click(object sender, EventArgs e)
		{
			RevMerger.Merge(modelerGui.Project, MergeType.Normal);
		}

		private void mnuRevertCommittedChanges_Click(object sender, EventArgs e)
		{
			RevMerger.Merge(modelerGui.Project, MergeType.ReverseMerge);
		}

		private void mnuTeamHistory_Click(object sender, EventArgs e)
		{
			// History window for the whole project; no single storage unit is passed.
			new RevHistoryForm().Show((IStorageUnit) null);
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
			modelerGui.OpenProfile();
		}

		private void mnuAddDataSnapshot_Click(object sender, EventArgs e)
		{
			modelerGui.MenuTeamAddDataSnapshot();
		}

		private void mnuGoToDocument_Click(object sender, EventArgs e)
		{
			modelerGui.MenuGotoDocument();
		}

		private void mnuOpenLogFileDirectory_Click(object sender, EventArgs e)
		{
			// Uses the first NLog file target. When there is none, nothing happens.
			NLog.Targets.FileTarget fileTarget = LogManager.Configuration.AllTargets.OfType<FileTarget>().FirstOrDefault();
			if (fileTarget == null)
				return;

			// The file name layout is rendered with an empty log event to get a concrete path, and
			// its directory is opened in the shell.
			string logFile = fileTarget.FileName.Render(new LogEventInfo());
			string logDirectory = Path.GetDirectoryName(logFile);
			if (logDirectory != null) 
				Process.Start(logDirectory);
		}

        private void runSplitButton_DropDownOpened(object sender, EventArgs e)
        {
            // Drop-down open and close only change the text colour; see
            // UpdateRunSplitButtonForeColor.
            runSplitButtonDropDownOpen = true;
            UpdateRunSplitButtonForeColor();
        }

        private void runSplitButton_DropDownClosed(object sender, EventArgs e)
        {
            runSplitButtonDropDownOpen = false;
            UpdateRunSplitButtonForeColor();
        }

        private void runSplitButton_Paint(object sender, PaintEventArgs e)
        {
            //ToolStripSplitButton is drawn, except when enabled = false. Background is transparent!
            base.OnPaint(e);
            // Extra outlines are drawn only while the button is enabled, not hovered and its
            // drop-down is closed; otherwise the standard highlight shows.
            if (runSplitButton.Enabled && !runSplitButton.Selected && !runSplitButtonDropDownOpen)
            {
                Size controlSize = runSplitButton.Bounds.Size;

                // For a 121-by-22 button the outer rectangle is 120 by 21 at the origin, and the
                // inner one is 118 by 19 at (1, 1), one pixel inside.
                var borderRect = new Rectangle(Point.Empty, controlSize - new Size(1, 1));
                var innerRect = new Rectangle(new Point(1, 1), controlSize - new Size(3, 3));

                GraphicsUtil.DrawRoundedRectangle(e.Graphics, innerBorderPen, innerRect, 1);
                GraphicsUtil.DrawRoundedRectangle(e.Graphics, outerBorderPen, borderRect, 1);
            }
        }

        private void runSplitButton_EnabledChanged(object sender, EventArgs e)
        {
            // Enabled shows the green back colour with the blank background image. Disabled
            // removes the image and uses the workspace colour.
            runSplitButton.BackgroundImage = runSplitButton.Enabled ? blankImage : null;
            runSplitButton.BackColor = runSplitButton.Enabled ? Color.FromArgb(162, 204, 55) : SystemColors.AppWorkspace;
        }

        private void runSplitButton_MouseEnter(object sender, EventArgs e)
        {
            // Hover only changes the text colour.
            runSplitButtonSelected = true;
            UpdateRunSplitButtonForeColor();
        }

        private void runSplitButton_MouseLeave(object sender, EventArgs e)
        {
            runSplitButtonSelected = false;
            UpdateRunSplitButtonForeColor();
        }

        private void UpdateRunSplitButtonForeColor()
        {
            // White on green at rest; black while hovered, while its drop-down is open or when
            // disabled.
            runSplitButton.ForeColor = (runSplitButtonSelected || runSplitButtonDropDownOpen || !runSplitButton.Enabled) ? Color.Black : Color.White;
        }

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			// Disposes the components container, which holds the tooltip, and then the form
			// itself.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds all controls and wires their events. The right container holds Properties above a
		/// tab group of Toolbox and Connector. The bottom container holds ten panels tabbed
		/// together, and the left one holds the Project Explorer. Layout is suspended throughout
		/// and resumed at the end.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			TD.SandDock.DockContainer dockContainer1;
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsGUI));
			propertiesDock = new ModelerDock();
			propertiesControl = new PropertiesControl();
			toolboxDock = new DockableWindow();
			toolboxControl = new ToolboxControl();
			connectorDock = new DockableWindow();
			connectorControl = new ConnectorControl();
			sandDockManager = new SandDockManager();
			variablesDock = new DockableWindow();
			variablesControl = new VariablesControl();
			errorsDock = new DockableWindow();
			errorListControl = new ErrorListControl();
			btnFind = new ToolStripButton();
			strpGeneral = new ToolStripEx();
			btnNewProject = new ToolStripButton();
			btnOpenProject = new ToolStripButton();
			toolStripSeparator12 = new ToolStripSeparator();
			btnNewDocument = new ToolStripButton();
			btnSave = new ToolStripButton();
			btnSaveAll = new ToolStripButton();
			btnExportAsImage = new ToolStripButton();
			toolStripSeparator6 = new ToolStripSeparator();
			btnUndo = new ToolStripButton();
			btnRedo = new ToolStripButton();
			toolStripSeparator5 = new ToolStripSeparator();
			btnCut = new ToolStripButton();
			btnCopy = new ToolStripButton();
			btnPaste = new ToolStripButton();
			toolStripSeparator9 = new ToolStripSeparator();
			toolStripSeparator11 = new ToolStripSeparator();
			runSplitButton = new ToolStripSplitButton();
			runLocallyItem = new ToolStripMenuItem();
			runInSandboxItem = new ToolStripMenuItem();
			btnStop = new ToolStripButton();
			toolStripSeparator10 = new ToolStripSeparator();
			cmbLanguage = new ToolStripComboBox();
			toolStripSeparator15 = new ToolStripSeparator();
			txtFind = new ToolStripTextBox();
			btnHelp = new ToolStripButton();
			findResults1Dock = new DockableWindow();
			findResults1Control = new FindResultsControl();
			documentationDock = new DockableWindow();
			documentationControl = new DocumentationControl();
			consoleDock = new DockableWindow();
			consoleControl = new ConsoleControl();
			menuStrip = new MenuStripEx();
			mnuFile = new ToolStripMenuItem();
			mnuNew = new ToolStripMenuItem();
			mnuNewProject = new ToolStripMenuItem();
			mnuOpenProject = new ToolStripMenuItem();
			mnuRecentProjects = new ToolStripMenuItem();
			toolStripSeparator13 = new ToolStripSeparator();
			mnuSave = new ToolStripMenuItem();
			mnuSaveAll = new ToolStripMenuItem();
			mnuClose = new ToolStripMenuItem();
			mnuCloseAll = new ToolStripMenuItem();
			mnuCloseProject = new ToolStripMenuItem();
			toolStripSeparator2 = new ToolStripSeparator();
			mnuExportAsImage = new ToolStripMenuItem();
			toolStripMenuItem2 = new ToolStripSeparator();
			mnuCreateProjectPackage = new ToolStripMenuItem();
			mnuImportProjectPackage = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			mnuExit = new ToolStripMenuItem();
			mnuEdit = new ToolStripMenuItem();
			mnuUndo = new ToolStripMenuItem();
			mnuRedo = new ToolStripMenuItem();
			toolStripSeparator4 = new ToolStripSeparator();
			mnuCut = new ToolStripMenuItem();
			mnuCopy = new ToolStripMenuItem();
			mnuPaste = new ToolStripMenuItem();
			mnuDelete = new ToolStripMenuItem();
			toolStripMenuItem4 = new ToolStripSeparator();
			mnuFind = new ToolStripMenuItem();
			mnuFindAdvanced = new ToolStripMenuItem();
			mnuNextFindResult = new ToolStripMenuItem();
			mnuPreviousFindResult = new ToolStripMenuItem();
			mnuGoToDocument = new ToolStripMenuItem();
			toolStripSeparator7 = new ToolStripSeparator();
			mnuNextError = new ToolStripMenuItem();
			mnuPreviousError = new ToolStripMenuItem();
			toolStripMenuItem7 = new ToolStripSeparator();
			mnuPreferences = new ToolStripMenuItem();
			mnuView = new ToolStripMenuItem();
			mnuStartPage = new ToolStripMenuItem();
			toolStripMenuItem12 = new ToolStripSeparator();
			mnuViewChanges = new ToolStripMenuItem();
			mnuViewConnector = new ToolStripMenuItem();
			mnuViewConsole = new ToolStripMenuItem();
			mnuViewDocumentation = new ToolStripMenuItem();
			mnuViewErrorList = new ToolStripMenuItem();
			mnuViewFindResults1 = new ToolStripMenuItem();
			mnuViewFindResults2 = new ToolStripMenuItem();
			mnuViewProjectExplorer = new ToolStripMenuItem();
			mnuViewProperties = new ToolStripMenuItem();
			mnuViewStories = new ToolStripMenuItem();
			mnuViewToolbox = new ToolStripMenuItem();
			toolStripMenuItem16 = new ToolStripSeparator();
			debuggerToolStripMenuItem = new ToolStripMenuItem();
			mnuViewBreakpoints = new ToolStripMenuItem();
			mnuViewDebugger = new ToolStripMenuItem();
			mnuViewVariables = new ToolStripMenuItem();
			toolStripSeparator3 = new ToolStripSeparator();
			mnuFullscreen = new ToolStripMenuItem();
			mnuResetLayout = new ToolStripMenuItem();
			mnuProject = new ToolStripMenuItem();
			mnuSyncProjectDirectory = new ToolStripMenuItem();
			mnuShowProjectDirectoryInExplorer = new ToolStripMenuItem();
			toolStripMenuItem3 = new ToolStripSeparator();
			mnuDeployProject = new ToolStripMenuItem();
			mnuCreateDeploymentArchive = new ToolStripMenuItem();
			mnuCleanDeploymentDirectory = new ToolStripMenuItem();
			toolStripMenuItem8 = new ToolStripSeparator();
			mnuDeployToCloud = new ToolStripMenuItem();
			runMenu = new ToolStripMenuItem();
			versionControlToolStripMenuItem = new ToolStripMenuItem();
			mnuTeamUpdate = new ToolStripMenuItem();
			mnuTeamCommit = new ToolStripMenuItem();
			mnuTeamShowChangesOnDisk = new ToolStripMenuItem();
			toolStripMenuItem10 = new ToolStripSeparator();
			mnuTeamHistory = new ToolStripMenuItem();
			toolStripMenuItem1 = new ToolStripSeparator();
			mnuTeamCheckout = new ToolStripMenuItem();
			mnuTeamImport = new ToolStripMenuItem();
			toolStripMenuItem9 = new ToolStripSeparator();
			mnuTeamBranchManager = new ToolStripMenuItem();
			mnuTeamMerge = new ToolStripMenuItem();
			mnuTeamReverseMerge = new ToolStripMenuItem();
			toolStripMenuItem13 = new ToolStripSeparator();
			mnuAddDataSnapshot = new ToolStripMenuItem();
			toolsToolStripMenuItem = new ToolStripMenuItem();
			mnuBatchReplace = new ToolStripMenuItem();
			mnuBatchTranslate = new ToolStripMenuItem();
			mnuLanguageOperations = new ToolStripMenuItem();
			mnuHelp = new ToolStripMenuItem();
			mnuHelpHelp = new ToolStripMenuItem();
			mnuHelpContents = new ToolStripMenuItem();
			toolStripMenuItem5 = new ToolStripSeparator();
			mnuGettingStarted = new ToolStripMenuItem();
			mnuAskAQuestion = new ToolStripMenuItem();
			toolStripMenuItem15 = new ToolStripSeparator();
			mnuOpenLogFileDirectory = new ToolStripMenuItem();
			toolStripMenuItem6 = new ToolStripSeparator();
			mnuAbout = new ToolStripMenuItem();
			mnuMxID = new ToolStripMenuItem();
			mnuMxIDUserName = new ToolStripMenuItem();
			mnuDeveloperPortal = new ToolStripMenuItem();
			mnuAppStore = new ToolStripMenuItem();
			mnuLaunchpad = new ToolStripMenuItem();
			statusStrip = new StatusStrip();
			statusLabel = new ToolStripStatusLabel();
			progressBar = new ToolStripProgressBar();
			toolTip1 = new ToolTip(components);
			dockContainer2 = new DockContainer();
			storiesDock = new DockableWindow();
			storiesControl = new StoriesControl();
			changesDock = new DockableWindow();
			revStatusControl = new RevStatusControl();
			findResults2Dock = new DockableWindow();
			findResults2Control = new FindResultsControl();
			breakPointsDock = new DockableWindow();
			breakpointsControl = new BreakpointsControl();
			debuggerDock = new DockableWindow();
			debuggerControl = new DebuggerControl();
			dockContainer3 = new DockContainer();
			projectExplorerDock = new ModelerDock();
			projectExplorerControl = new ProjectExplorerControl();
			dockContainer1 = new DockContainer();
			dockContainer1.SuspendLayout();
			propertiesDock.SuspendLayout();
			toolboxDock.SuspendLayout();
			connectorDock.SuspendLayout();
			variablesDock.SuspendLayout();
			errorsDock.SuspendLayout();
			strpGeneral.SuspendLayout();
			findResults1Dock.SuspendLayout();
			documentationDock.SuspendLayout();
			consoleDock.SuspendLayout();
			menuStrip.SuspendLayout();
			statusStrip.SuspendLayout();
			dockContainer2.SuspendLayout();
			storiesDock.SuspendLayout();
			changesDock.SuspendLayout();
			findResults2Dock.SuspendLayout();
			breakPointsDock.SuspendLayout();
			debuggerDock.SuspendLayout();
			dockContainer3.SuspendLayout();
			projectExplorerDock.SuspendLayout();
			SuspendLayout();
			// 
			// dockContainer1
			// 
			dockContainer1.ContentSize = 262;
			dockContainer1.Controls.Add(propertiesDock);
			dockContainer1.Controls.Add(toolboxDock);
			dockContainer1.Controls.Add(connectorDock);
			dockContainer1.Dock = DockStyle.Right;
			dockContainer1.LayoutSystem = new SplitLayoutSystem(new SizeF(178F, 595F), Orientation.Horizontal, new LayoutSystemBase[] {
				new ControlLayoutSystem(new SizeF(250F, 306.7786F), new DockControl[] { propertiesDock }, propertiesDock),
				new ControlLayoutSystem(new SizeF(250F, 369.9727F), new DockControl[] { toolboxDock, connectorDock }, toolboxDock)});
			dockContainer1.Location = new Point(884, 49);
			dockContainer1.Manager = sandDockManager;
			dockContainer1.Name = "dockContainer1";
			dockContainer1.Size = new Size(266, 593);
			dockContainer1.TabIndex = 6;
			// 
			// propertiesDock
			// 
			propertiesDock.Controls.Add(propertiesControl);
			propertiesDock.Guid = new Guid("c7110121-09a0-4277-9d3c-9cf12c21a190");
			propertiesDock.Location = new Point(4, 21);
			propertiesDock.Margin = new Padding(4);
			propertiesDock.Name = "propertiesDock";
			propertiesDock.Size = new Size(262, 222);
			propertiesDock.TabImage = Resources.properties_active;
			propertiesDock.TabIndex = 3;
			propertiesDock.Text = "Properties";
			// 
			// propertiesControl
			// 
			propertiesControl.Dock = DockStyle.Fill;
			propertiesControl.Location = new Point(0, 0);
			propertiesControl.Margin = new Padding(4);
			propertiesControl.Name = "propertiesControl";
			propertiesControl.Size = new Size(262, 222);
			propertiesControl.TabIndex = 0;
			// 
			// toolboxDock
			// 
			toolboxDock.Controls.Add(toolboxControl);
			toolboxDock.Guid = new Guid("d7b22b43-65c7-47f3-b4d1-e1a39e54195c");
			toolboxDock.Location = new Point(4, 292);
			toolboxDock.Name = "toolboxDock";
			toolboxDock.Size = new Size(262, 277);
			toolboxDock.TabImage = Resources.wrench;
			toolboxDock.TabIndex = 5;
			toolboxDock.Text = "Toolbox";
			// 
			// toolboxControl
			// 
			toolboxControl.Dock = DockStyle.Fill;
			toolboxControl.Location = new Point(0, 0);
			toolboxControl.Margin = new Padding(4);
			toolboxControl.Name = "toolboxControl";
			toolboxControl.Size = new Size(262, 277);
			toolboxControl.TabIndex = 0;
			// 
			// connectorDock
			// 
			connectorDock.Controls.Add(connectorControl);
			connectorDock.Guid = new Guid("1a147574-13ba-47a1-a628-220142d2e6ee");
			connectorDock.Location = new Point(0, 0);
			connectorDock.Name = "connectorDock";
			connectorDock.Size = new Size(262, 548);
			connectorDock.TabImage = Resources.attach;
			connectorDock.TabIndex = 4;
			connectorDock.Text = "Connector";
			// 
			// connectorControl
			// 
			connectorControl.Dock = DockStyle.Fill;
			connectorControl.Location = new Point(0, 0);
			connectorControl.Name = "connectorControl";
			connectorControl.Size = new Size(262, 548);
			connectorControl.TabIndex = 0;
			// 
			// sandDockManager
			// 
			sandDockManager.DockSystemContainer = this;
			sandDockManager.DocumentOverflow = DocumentOverflowMode.Menu;
			sandDockManager.IntegralClose = true;
			sandDockManager.MaximumDockContainerSize = 65535;
			sandDockManager.OwnerForm = this;
			sandDockManager.Renderer = new Office2007Renderer();
			sandDockManager.ShowControlContextMenu += new ShowControlContextMenuEventHandler(sandDockManager_ShowControlContextMenu);
			sandDockManager.DockControlActivated += new DockControlEventHandler(sandDockManager_DockControlActivated);
			sandDockManager.DockControlClosing += new DockControlClosingEventHandler(sandDockManager_DockControlClosing);
			sandDockManager.ShowActiveFilesList += new ActiveFilesListEventHandler(sandDockManager_ShowActiveFilesList);
			// 
			// variablesDock
			// 
			variablesDock.Controls.Add(variablesControl);
			variablesDock.Guid = new Guid("504511ba-8082-4560-ad89-6eefffa5bc31");
			variablesDock.Location = new Point(0, 0);
			variablesDock.Name = "variablesDock";
			variablesDock.Size = new Size(609, 139);
			variablesDock.TabImage = Resources.DebuggerVariables;
			variablesDock.TabIndex = 6;
			variablesDock.Text = "Variables";
			// 
			// variablesControl
			// 
			variablesControl.Dock = DockStyle.Fill;
			variablesControl.Location = new Point(0, 0);
			variablesControl.Name = "variablesControl";
			variablesControl.Size = new Size(609, 139);
			variablesControl.TabIndex = 0;
			// 
			// errorsDock
			// 
			errorsDock.Controls.Add(errorListControl);
			errorsDock.Guid = new Guid("53d976e0-8879-49f7-8070-e83d979f3be7");
			errorsDock.Location = new Point(0, 0);
			errorsDock.Name = "errorsDock";
			errorsDock.Size = new Size(609, 139);
			errorsDock.TabImage = Resources.errorlist;
			errorsDock.TabIndex = 5;
			errorsDock.Text = "Errors";
			// 
			// errorListControl
			// 
			errorListControl.Dock = DockStyle.Fill;
			errorListControl.Location = new Point(0, 0);
			errorListControl.Margin = new Padding(4);
			errorListControl.Name = "errorListControl";
			errorListControl.Size = new Size(609, 139);
			errorListControl.TabIndex = 0;
			// 
			// btnFind
			// 
			btnFind.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnFind.Image = Resources.Find;
			btnFind.ImageTransparentColor = Color.Magenta;
			btnFind.Name = "btnFind";
			btnFind.Size = new Size(23, 22);
			btnFind.Text = "Find";
			btnFind.ToolTipText = "Find (Ctrl+F)";
			btnFind.Click += new EventHandler(toolbarFind_Click);
			// 
			// strpGeneral
			// 
			strpGeneral.ClickThrough = true;
			strpGeneral.GripStyle = ToolStripGripStyle.Hidden;
			strpGeneral.Items.AddRange(new ToolStripItem[] {
				btnNewProject, btnOpenProject, toolStripSeparator12, btnNewDocument, btnSave, btnSaveAll, btnExportAsImage, toolStripSeparator6,
				btnUndo, btnRedo, toolStripSeparator5, btnCut, btnCopy, btnPaste, toolStripSeparator9, btnFind, toolStripSeparator11,
				runSplitButton, btnStop, toolStripSeparator10, cmbLanguage, toolStripSeparator15, txtFind, btnHelp});
			strpGeneral.Location = new Point(0, 24);
			strpGeneral.Name = "strpGeneral";
			strpGeneral.Size = new Size(1150, 25);
			strpGeneral.SuppressHighlighting = false;
			strpGeneral.TabIndex = 1;
			// 
			// btnNewProject
			// 
			btnNewProject.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnNewProject.Image = Resources.Project;
			btnNewProject.ImageTransparentColor = Color.Magenta;
			btnNewProject.Name = "btnNewProject";
			btnNewProject.Size = new Size(23, 22);
			btnNewProject.Text = "New Project (Ctrl+Shift+N)";
			btnNewProject.Click += new EventHandler(mnuNewProject_Click);
			// 
			// btnOpenProject
			// 
			btnOpenProject.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnOpenProject.Image = Resources.open_document_16_h;
			btnOpenProject.ImageTransparentColor = Color.Magenta;
			btnOpenProject.Name = "btnOpenProject";
			btnOpenProject.Size = new Size(23, 22);
			btnOpenProject.Text = "Open Project (Ctrl+Shift+O)";
			btnOpenProject.Click += new EventHandler(mnuOpenProject_Click);
			// 
			// toolStripSeparator12
			// 
			toolStripSeparator12.Name = "toolStripSeparator12";
			toolStripSeparator12.Size = new Size(6, 25);
			// 
			// btnNewDocument
			// 
			btnNewDocument.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnNewDocument.Image = Resources.New;
			btnNewDocument.ImageTransparentColor = Color.Magenta;
			btnNewDocument.Name = "btnNewDocument";
			btnNewDocument.Size = new Size(23, 22);
			btnNewDocument.Text = "New (Ctrl+N)";
			btnNewDocument.Click += new EventHandler(mnuNewDocument_Click);
			// 
			// btnSave
			// 
			btnSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnSave.Image = (Image) resources.GetObject("btnSave.Image");
			btnSave.ImageTransparentColor = Color.Magenta;
			btnSave.Name = "btnSave";
			btnSave.Size = new Size(23, 22);
			btnSave.Text = "Save Document";
			btnSave.Click += new EventHandler(mnuSave_Click);
			// 
			// btnSaveAll
			// 
			btnSaveAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnSaveAll.Image = Resources.disk_multiple;
			btnSaveAll.ImageTransparentColor = Color.Magenta;
			btnSaveAll.Name = "btnSaveAll";
			btnSaveAll.Size = new Size(23, 22);
			btnSaveAll.Text = "Save All";
			btnSaveAll.Click += new EventHandler(mnuSaveAll_Click);
			// 
			// btnExportAsImage
			// 
			btnExportAsImage.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnExportAsImage.Image = Resources.picture_save;
			btnExportAsImage.ImageTransparentColor = Color.Magenta;
			btnExportAsImage.Name = "btnExportAsImage";
			btnExportAsImage.Size = new Size(23, 22);
			btnExportAsImage.Text = "Export As Image";
			btnExportAsImage.Click += new EventHandler(mnuExportAsImage_Click);
			// 
			// toolStripSeparator6
			// 
			toolStripSeparator6.Name = "toolStripSeparator6";
			toolStripSeparator6.Size = new Size(6, 25);
			// 
			// btnUndo
			// 
			btnUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnUndo.Image = Resources.undo_16;
			btnUndo.ImageTransparentColor = Color.Magenta;
			btnUndo.Name = "btnUndo";
			btnUndo.Size = new Size(23, 22);
			btnUndo.Text = "Undo";
			btnUndo.Click += new EventHandler(mnuUndo_Click);
			// 
			// btnRedo
			// 
			btnRedo.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnRedo.Image = Resources.redo_16;
			btnRedo.ImageTransparentColor = Color.Magenta;
			btnRedo.Name = "btnRedo";
			btnRedo.Size = new Size(23, 22);
			btnRedo.Text = "Redo";
			btnRedo.Click += new EventHandler(mnuRedo_Click);
			// 
			// toolStripSeparator5
			// 
			toolStripSeparator5.Name = "toolStripSeparator5";
			toolStripSeparator5.Size = new Size(6, 25);
			// 
			// btnCut
			// 
			btnCut.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnCut.Image = Resources.Cut;
			btnCut.ImageTransparentColor = Color.Magenta;
			btnCut.Name = "btnCut";
			btnCut.Size = new Size(23, 22);
			btnCut.Text = "Cut";
			btnCut.Click += new EventHandler(mnuCut_Click);
			// 
			// btnCopy
			// 
			btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnCopy.Image = Resources.Copy;
			btnCopy.ImageTransparentColor = Color.Magenta;
			btnCopy.Name = "btnCopy";
			btnCopy.Size = new Size(23, 22);
			btnCopy.Text = "Copy";
			btnCopy.Click += new EventHandler(mnuCopy_Click);
			// 
			// btnPaste
			// 
			btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnPaste.Image = Resources.Paste;
			btnPaste.ImageTransparentColor = Color.Magenta;
			btnPaste.Name = "btnPaste";
			btnPaste.Size = new Size(23, 22);
			btnPaste.Text = "Paste";
			btnPaste.Click += new EventHandler(mnuPaste_Click);
			// 
			// toolStripSeparator9
			// 
			toolStripSeparator9.Name = "toolStripSeparator9";
			toolStripSeparator9.Size = new Size(6, 25);
			// 
			// toolStripSeparator11
			// 
			toolStripSeparator11.Name = "toolStripSeparator11";
			toolStripSeparator11.Size = new Size(6, 25);
			// 
			// runSplitButton
			// 
			runSplitButton.BackColor = Color.FromArgb(162, 204, 55);
			runSplitButton.BackgroundImage = Resources.blank;
			runSplitButton.BackgroundImageLayout = ImageLayout.None;
			runSplitButton.DropDownItems.AddRange(new ToolStripItem[] { runLocallyItem, runInSandboxItem });
			runSplitButton.ForeColor = Color.White;
			runSplitButton.Image = Resources.RunOrDeployToCloud;
			runSplitButton.ImageTransparentColor = Color.Magenta;
			runSplitButton.Name = "runSplitButton";
			runSplitButton.Size = new Size(121, 22);
			runSplitButton.Text = "Run in Sandbox";
			runSplitButton.ToolTipText = "Run in Sandbox (F5)";
			runSplitButton.ButtonClick += new EventHandler(runSplitButton_ButtonClick);
			runSplitButton.DropDownClosed += new EventHandler(runSplitButton_DropDownClosed);
			runSplitButton.DropDownOpened += new EventHandler(runSplitButton_DropDownOpened);
			runSplitButton.EnabledChanged += new EventHandler(runSplitButton_EnabledChanged);
			runSplitButton.MouseEnter += new EventHandler(runSplitButton_MouseEnter);
			runSplitButton.MouseLeave += new EventHandler(runSplitButton_MouseLeave);
			runSplitButton.Paint += new PaintEventHandler(runSplitButton_Paint);
			// 
			// runLocallyItem
			// 
			runLocallyItem.Image = Resources.run;
			runLocallyItem.Name = "runLocallyItem";
			runLocallyItem.Size = new Size(156, 22);
			runLocallyItem.Text = "Run Locally";
			runLocallyItem.Click += new EventHandler(btnRunLocally_Click);
			// 
			// runInSandboxItem
			// 
			runInSandboxItem.Image = Resources.RunOrDeployToCloud;
			runInSandboxItem.Name = "runInSandboxItem";
			runInSandboxItem.Size = new Size(156, 22);
			runInSandboxItem.Text = "Run in Sandbox";
			runInSandboxItem.Click += new EventHandler(btnRunInSandbox_Click);
			// 
			// btnStop
			// 
			btnStop.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnStop.Image = Resources.stop;
			btnStop.ImageTransparentColor = Color.Magenta;
			btnStop.Name = "btnStop";
			btnStop.Size = new Size(23, 22);
			btnStop.Text = "Stop (Shift+F5)";
			btnStop.Click += new EventHandler(mnuStop_Click);
			// 
			// toolStripSeparator10
			// 
			toolStripSeparator10.Name = "toolStripSeparator10";
			toolStripSeparator10.Size = new Size(6, 25);
			// 
			// cmbLanguage
			// 
			cmbLanguage.AccessibleName = "";
			cmbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbLanguage.MaxDropDownItems = 100;
			cmbLanguage.Name = "cmbLanguage";
			cmbLanguage.Size = new Size(200, 25);
			cmbLanguage.ToolTipText = "Language";
			cmbLanguage.SelectedIndexChanged += new EventHandler(cmbLanguage_SelectedIndexChanged);
			// 
			// toolStripSeparator15
			// 
			toolStripSeparator15.Name = "toolStripSeparator15";
			toolStripSeparator15.Size = new Size(6, 25);
			// 
			// txtFind
			// 
			txtFind.AccessibleDescription = "";
			txtFind.AccessibleName = "";
			txtFind.Alignment = ToolStripItemAlignment.Right;
			txtFind.ForeColor = SystemColors.GrayText;
			txtFind.Name = "txtFind";
			txtFind.Size = new Size(200, 25);
			txtFind.Text = "Find";
			txtFind.ToolTipText = "Find (Ctrl+F)";
			txtFind.Enter += new EventHandler(cmbFind_Enter);
			txtFind.Leave += new EventHandler(cmbFind_Leave);
			txtFind.KeyPress += new KeyPressEventHandler(cmbFind_KeyPress);
			// 
			// btnHelp
			// 
			btnHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			btnHelp.Image = Resources.help;
			btnHelp.ImageTransparentColor = Color.Magenta;
			btnHelp.Name = "btnHelp";
			btnHelp.Size = new Size(23, 22);
			btnHelp.Text = "Help (F1)";
			btnHelp.Click += new EventHandler(btnHelp_Click);
			// 
			// findResults1Dock
			// 
			findResults1Dock.Controls.Add(findResults1Control);
			findResults1Dock.Guid = new Guid("e6ffb38a-5eb0-4677-a2f5-7e482a93a45f");
			findResults1Dock.Location = new Point(0, 0);
			findResults1Dock.Name = "findResults1Dock";
			findResults1Dock.Size = new Size(609, 139);
			findResults1Dock.TabImage = Resources.FindAllReferences;
			findResults1Dock.TabIndex = 5;
			findResults1Dock.Text = "Find Results 1";
			findResults1Dock.Visible = false;
			// 
			// findResults1Control
			// 
			findResults1Control.Dock = DockStyle.Fill;
			findResults1Control.Location = new Point(0, 0);
			findResults1Control.Margin = new Padding(4);
			findResults1Control.Name = "findResults1Control";
			findResults1Control.Size = new Size(609, 139);
			findResults1Control.TabIndex = 0;
			// 
			// documentationDock
			// 
			documentationDock.Controls.Add(documentationControl);
			documentationDock.Guid = new Guid("7d68f774-8729-40ae-979c-c705a8c2941d");
			documentationDock.Location = new Point(0, 0);
			documentationDock.Name = "documentationDock";
			documentationDock.Size = new Size(609, 139);
			documentationDock.TabImage = Resources.comment;
			documentationDock.TabIndex = 5;
			documentationDock.Text = "Documentation";
			// 
			// documentationControl
			// 
			documentationControl.Dock = DockStyle.Fill;
			documentationControl.Location = new Point(0, 0);
			documentationControl.Margin = new Padding(4);
			documentationControl.Name = "documentationControl";
			documentationControl.Size = new Size(609, 139);
			documentationControl.TabIndex = 0;
			// 
			// consoleDock
			// 
			consoleDock.Controls.Add(consoleControl);
			consoleDock.Guid = new Guid("60612ce5-c705-4368-ae7b-d5275a803ae6");
			consoleDock.Location = new Point(0, 0);
			consoleDock.Name = "consoleDock";
			consoleDock.Size = new Size(609, 139);
			consoleDock.TabImage = Resources.application_xp_terminal;
			consoleDock.TabIndex = 5;
			consoleDock.Text = "Console";
			consoleDock.Visible = false;
			// 
			// consoleControl
			// 
			consoleControl.Dock = DockStyle.Fill;
			consoleControl.Location = new Point(0, 0);
			consoleControl.Margin = new Padding(4);
			consoleControl.Name = "consoleControl";
			consoleControl.Size = new Size(609, 139);
			consoleControl.TabIndex = 0;
			// 
			// menuStrip
			// 
			menuStrip.BackColor = SystemColors.Control;
			menuStrip.ClickThrough = true;
			menuStrip.Items.AddRange(new ToolStripItem[] {
				mnuFile, mnuEdit, mnuView, mnuProject, runMenu, versionControlToolStripMenuItem, toolsToolStripMenuItem, mnuHelp,
				mnuMxID, mnuMxIDUserName, mnuDeveloperPortal, mnuAppStore, mnuLaunchpad});
			menuStrip.Location = new Point(0, 0);
			menuStrip.Name = "menuStrip";
			menuStrip.ShowItemToolTips = true;
			menuStrip.Size = new Size(1150, 24);
			menuStrip.SuppressHighlighting = false;
			menuStrip.TabIndex = 0;
			menuStrip.Text = "menuStrip1";
			// 
			// mnuFile
			// 
			mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
				mnuNew, mnuNewProject, mnuOpenProject, mnuRecentProjects, toolStripSeparator13, mnuSave, mnuSaveAll, mnuClose, mnuCloseAll,
				mnuCloseProject, toolStripSeparator2, mnuExportAsImage, toolStripMenuItem2, mnuCreateProjectPackage, mnuImportProjectPackage,
				toolStripSeparator1, mnuExit});
			mnuFile.Name = "mnuFile";
			mnuFile.Size = new Size(37, 20);
			mnuFile.Text = "&File";
			// 
			// mnuNew
			// 
			mnuNew.Image = Resources.New;
			mnuNew.Name = "mnuNew";
			mnuNew.ShortcutKeys = Keys.Control | Keys.N;
			mnuNew.Size = new Size(227, 22);
			mnuNew.Text = "&New Document...";
			mnuNew.Click += new EventHandler(mnuNewDocument_Click);
			// 
			// mnuNewProject
			// 
			mnuNewProject.Image = Resources.Project;
			mnuNewProject.ImageTransparentColor = Color.Magenta;
			mnuNewProject.Name = "mnuNewProject";
			mnuNewProject.ShortcutKeys = Keys.Control | Keys.Shift | Keys.N;
			mnuNewProject.Size = new Size(227, 22);
			mnuNewProject.Text = "New &Project...";
			mnuNewProject.Click += new EventHandler(mnuNewProject_Click);
			// 
			// mnuOpenProject
			// 
			mnuOpenProject.Image = Resources.open_document_16_h;
			mnuOpenProject.ImageTransparentColor = Color.Magenta;
			mnuOpenProject.Name = "mnuOpenProject";
			mnuOpenProject.ShortcutKeys = Keys.Control | Keys.Shift | Keys.O;
			mnuOpenProject.Size = new Size(227, 22);
			mnuOpenProject.Text = "&Open Project...";
			mnuOpenProject.Click += new EventHandler(mnuOpenProject_Click);
			// 
			// mnuRecentProjects
			// 
			mnuRecentProjects.Name = "mnuRecentProjects";
			mnuRecentProjects.Size = new Size(227, 22);
			mnuRecentProjects.Text = "Recent Projects";
			// 
			// toolStripSeparator13
			// 
			toolStripSeparator13.Name = "toolStripSeparator13";
			toolStripSeparator13.Size = new Size(224, 6);
			// 
			// mnuSave
			// 
			mnuSave.Image = (Image) resources.GetObject("mnuSave.Image");
			mnuSave.ImageTransparentColor = Color.Magenta;
			mnuSave.Name = "mnuSave";
			mnuSave.ShortcutKeys = Keys.Control | Keys.S;
			mnuSave.Size = new Size(227, 22);
			mnuSave.Text = "&Save";
			mnuSave.Click += new EventHandler(mnuSave_Click);
			// 
			// mnuSaveAll
			// 
			mnuSaveAll.Image = Resources.disk_multiple;
			mnuSaveAll.Name = "mnuSaveAll";
			mnuSaveAll.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
			mnuSaveAll.Size = new Size(227, 22);
			mnuSaveAll.Text = "Save &All";
			mnuSaveAll.Click += new EventHandler(mnuSaveAll_Click);
			// 
			// mnuClose
			// 
			mnuClose.Name = "mnuClose";
			mnuClose.ShortcutKeys = Keys.Control | Keys.W;
			mnuClose.Size = new Size(227, 22);
			mnuClose.Text = "&Close";
			mnuClose.Click += new EventHandler(mnuClose_Click);
			// 
			// mnuCloseAll
			// 
			mnuCloseAll.Name = "mnuCloseAll";
			mnuCloseAll.ShortcutKeys = Keys.Control | Keys.Shift | Keys.W;
			mnuCloseAll.Size = new Size(227, 22);
			mnuCloseAll.Text = "Close All";
			mnuCloseAll.Click += new EventHandler(mnuCloseAll_Click);
			// 
			// mnuCloseProject
			// 
			mnuCloseProject.Name = "mnuCloseProject";
			mnuCloseProject.Size = new Size(227, 22);
			mnuCloseProject.Text = "Close Project";
			mnuCloseProject.Click += new EventHandler(mnuCloseProject_Click);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(224, 6);
			// 
			// mnuExportAsImage
			// 
			mnuExportAsImage.Image = Resources.picture_save;
			mnuExportAsImage.Name = "mnuExportAsImage";
			mnuExportAsImage.Size = new Size(227, 22);
			mnuExportAsImage.Text = "Export as Image...";
			mnuExportAsImage.Click += new EventHandler(mnuExportAsImage_Click);
			// 
			// toolStripMenuItem2
			// 
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new Size(224, 6);
			// 
			// mnuCreateProjectPackage
			// 
			mnuCreateProjectPackage.Name = "mnuCreateProjectPackage";
			mnuCreateProjectPackage.Size = new Size(227, 22);
			mnuCreateProjectPackage.Text = "Export Project Package...";
			mnuCreateProjectPackage.Click += new EventHandler(mnuCreateProjectPackage_Click);
			// 
			// mnuImportProjectPackage
			// 
			mnuImportProjectPackage.Name = "mnuImportProjectPackage";
			mnuImportProjectPackage.Size = new Size(227, 22);
			mnuImportProjectPackage.Text = "Import Project Package...";
			mnuImportProjectPackage.Click += new EventHandler(mnuImportProjectPackage_Click);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(224, 6);
			// 
			// mnuExit
			// 
			mnuExit.Name = "mnuExit";
			mnuExit.Size = new Size(227, 22);
			mnuExit.Text = "E&xit";
			mnuExit.Click += new EventHandler(mnuExit_Click);
			// 
			// mnuEdit
			// 
			mnuEdit.DropDownItems.AddRange(new ToolStripItem[] {
				mnuUndo, mnuRedo, toolStripSeparator4, mnuCut, mnuCopy, mnuPaste, mnuDelete, toolStripMenuItem4, mnuFind, mnuFindAdvanced,
				mnuNextFindResult, mnuPreviousFindResult, mnuGoToDocument, toolStripSeparator7, mnuNextError, mnuPreviousError,
				toolStripMenuItem7, mnuPreferences});
			mnuEdit.Name = "mnuEdit";
			mnuEdit.Size = new Size(39, 20);
			mnuEdit.Text = "&Edit";
			// 
			// mnuUndo
			// 
			mnuUndo.Image = Resources.undo_16;
			mnuUndo.Name = "mnuUndo";
			mnuUndo.ShortcutKeys = Keys.Control | Keys.Z;
			mnuUndo.Size = new Size(234, 22);
			mnuUndo.Text = "&Undo";
			mnuUndo.Click += new EventHandler(mnuUndo_Click);
			// 
			// mnuRedo
			// 
			mnuRedo.Image = Resources.redo_16;
			mnuRedo.Name = "mnuRedo";
			mnuRedo.ShortcutKeys = Keys.Control | Keys.Y;
			mnuRedo.Size = new Size(234, 22);
			mnuRedo.Text = "&Redo";
			mnuRedo.Click += new EventHandler(mnuRedo_Click);
			// 
			// toolStripSeparator4
			// 
			toolStripSeparator4.Name = "toolStripSeparator4";
			toolStripSeparator4.Size = new Size(231, 6);
			// 
			// mnuCut
			// 
			mnuCut.Image = Resources.Cut;
			mnuCut.Name = "mnuCut";
			mnuCut.ShortcutKeys = Keys.Control | Keys.X;
			mnuCut.Size = new Size(234, 22);
			mnuCut.Text = "Cu&t";
			mnuCut.Click += new EventHandler(mnuCut_Click);
			// 
			// mnuCopy
			// 
			mnuCopy.Image = Resources.Copy;
			mnuCopy.Name = "mnuCopy";
			mnuCopy.ShortcutKeys = Keys.Control | Keys.C;
			mnuCopy.Size = new Size(234, 22);
			mnuCopy.Text = "&Copy";
			mnuCopy.Click += new EventHandler(mnuCopy_Click);
			// 
			// mnuPaste
			// 
			mnuPaste.Image = Resources.Paste;
			mnuPaste.Name = "mnuPaste";
			mnuPaste.ShortcutKeys = Keys.Control | Keys.V;
			mnuPaste.Size = new Size(234, 22);
			mnuPaste.Text = "&Paste";
			mnuPaste.Click += new EventHandler(mnuPaste_Click);
			// 
			// mnuDelete
			// 
			mnuDelete.Image = Resources.Delete;
			mnuDelete.Name = "mnuDelete";
			mnuDelete.ShortcutKeys = Keys.Delete;
			mnuDelete.Size = new Size(234, 22);
			mnuDelete.Text = "&Delete";
			mnuDelete.Click += new EventHandler(mnuDelete_Click);
			// 
			// toolStripMenuItem4
			// 
			toolStripMenuItem4.Name = "toolStripMenuItem4";
			toolStripMenuItem4.Size = new Size(231, 6);
			// 
			// mnuFind
			// 
			mnuFind.Image = Resources.Find;
			mnuFind.Name = "mnuFind";
			mnuFind.ShortcutKeys = Keys.Control | Keys.F;
			mnuFind.Size = new Size(234, 22);
			mnuFind.Text = "&Find...";
			mnuFind.Click += new EventHandler(mnuFind_Click);
			// 
			// mnuFindAdvanced
			// 
			mnuFindAdvanced.Name = "mnuFindAdvanced";
			mnuFindAdvanced.ShortcutKeys = Keys.Control | Keys.Shift | Keys.F;
			mnuFindAdvanced.Size = new Size(234, 22);
			mnuFindAdvanced.Text = "Find &Advanced...";
			mnuFindAdvanced.Click += new EventHandler(mnuFindAdvanced_Click);
			// 
			// mnuNextFindResult
			// 
			mnuNextFindResult.Name = "mnuNextFindResult";
			mnuNextFindResult.ShortcutKeyDisplayString = "F3";
			mnuNextFindResult.ShortcutKeys = Keys.F3;
			mnuNextFindResult.Size = new Size(234, 22);
			mnuNextFindResult.Text = "Next Find Result";
			mnuNextFindResult.Click += new EventHandler(nextFindResultToolStripMenuItem_Click);
			// 
			// mnuPreviousFindResult
			// 
			mnuPreviousFindResult.Name = "mnuPreviousFindResult";
			mnuPreviousFindResult.ShortcutKeyDisplayString = "Shift+F3";
			mnuPreviousFindResult.ShortcutKeys = Keys.Shift | Keys.F3;
			mnuPreviousFindResult.Size = new Size(234, 22);
			mnuPreviousFindResult.Text = "Previous Find Result";
			mnuPreviousFindResult.Click += new EventHandler(previousFindResultToolStripMenuItem_Click);
			// 
			// mnuGoToDocument
			// 
			mnuGoToDocument.Name = "mnuGoToDocument";
			mnuGoToDocument.ShortcutKeys = Keys.Control | Keys.G;
			mnuGoToDocument.Size = new Size(234, 22);
			mnuGoToDocument.Text = "Go to...";
			mnuGoToDocument.Click += new EventHandler(mnuGoToDocument_Click);
			// 
			// toolStripSeparator7
			// 
			toolStripSeparator7.Name = "toolStripSeparator7";
			toolStripSeparator7.Size = new Size(231, 6);
			// 
			// mnuNextError
			// 
			mnuNextError.Name = "mnuNextError";
			mnuNextError.ShortcutKeys = Keys.F8;
			mnuNextError.Size = new Size(234, 22);
			mnuNextError.Text = "Next Error";
			mnuNextError.Click += new EventHandler(mnuNextError_Click);
			// 
			// mnuPreviousError
			// 
			mnuPreviousError.Name = "mnuPreviousError";
			mnuPreviousError.ShortcutKeys = Keys.Shift | Keys.F8;
			mnuPreviousError.Size = new Size(234, 22);
			mnuPreviousError.Text = "Previous Error";
			mnuPreviousError.Click += new EventHandler(mnuPreviousError_Click);
			// 
			// toolStripMenuItem7
			// 
			toolStripMenuItem7.Name = "toolStripMenuItem7";
			toolStripMenuItem7.Size = new Size(231, 6);
			// 
			// mnuPreferences
			// 
			mnuPreferences.Name = "mnuPreferences";
			mnuPreferences.Size = new Size(234, 22);
			mnuPreferences.Text = "Pr&eferences...";
			mnuPreferences.Click += new EventHandler(mnuPreferences_Click);
			// 
			// mnuView
			// 
			mnuView.DropDownItems.AddRange(new ToolStripItem[] {
				mnuStartPage, toolStripMenuItem12, mnuViewChanges, mnuViewConnector, mnuViewConsole, mnuViewDocumentation, mnuViewErrorList,
				mnuViewFindResults1, mnuViewFindResults2, mnuViewProjectExplorer, mnuViewProperties, mnuViewStories, mnuViewToolbox,
				toolStripMenuItem16, debuggerToolStripMenuItem, toolStripSeparator3, mnuFullscreen, mnuResetLayout});
			mnuView.Name = "mnuView";
			mnuView.Size = new Size(44, 20);
			mnuView.Text = "&View";
			// 
			// mnuStartPage
			// 
			mnuStartPage.Image = Resources.startpage;
			mnuStartPage.Name = "mnuStartPage";
			mnuStartPage.Size = new Size(161, 22);
			mnuStartPage.Text = "&Start Page";
			mnuStartPage.Click += new EventHandler(mnuStartPage_Click);
			// 
			// toolStripMenuItem12
			// 
			toolStripMenuItem12.Name = "toolStripMenuItem12";
			toolStripMenuItem12.Size = new Size(158, 6);
			// 
			// mnuViewChanges
			// 
			mnuViewChanges.Image = Resources.versionControl;
			mnuViewChanges.Name = "mnuViewChanges";
			mnuViewChanges.Size = new Size(161, 22);
			mnuViewChanges.Text = "C&hanges";
			mnuViewChanges.Click += new EventHandler(mnuViewChanges_Click);
			// 
			// mnuViewConnector
			// 
			mnuViewConnector.Image = Resources.attach;
			mnuViewConnector.Name = "mnuViewConnector";
			mnuViewConnector.Size = new Size(161, 22);
			mnuViewConnector.Text = "&Connector";
			mnuViewConnector.Click += new EventHandler(mnuViewConnector_Click);
			// 
			// mnuViewConsole
			// 
			mnuViewConsole.Image = Resources.application_xp_terminal;
			mnuViewConsole.Name = "mnuViewConsole";
			mnuViewConsole.Size = new Size(161, 22);
			mnuViewConsole.Text = "C&onsole";
			mnuViewConsole.Click += new EventHandler(mnuViewConsole_Click);
			// 
			// mnuViewDocumentation
			// 
			mnuViewDocumentation.Image = Resources.comment;
			mnuViewDocumentation.Name = "mnuViewDocumentation";
			mnuViewDocumentation.Size = new Size(161, 22);
			mnuViewDocumentation.Text = "&Documentation";
			mnuViewDocumentation.Click += new EventHandler(mnuViewDocumentation_Click);
			// 
			// mnuViewErrorList
			// 
			mnuViewErrorList.Image = Resources.errorlist;
			mnuViewErrorList.Name = "mnuViewErrorList";
			mnuViewErrorList.Size = new Size(161, 22);
			mnuViewErrorList.Text = "&Error List";
			mnuViewErrorList.Click += new EventHandler(mnuViewErrorList_Click);
			// 
			// mnuViewFindResults1
			// 
			mnuViewFindResults1.Image = Resources.FindAllReferences;
			mnuViewFindResults1.Name = "mnuViewFindResults1";
			mnuViewFindResults1.Size = new Size(161, 22);
			mnuViewFindResults1.Text = "&Find Results 1";
			mnuViewFindResults1.Click += new EventHandler(mnuViewFindResults1_Click);
			// 
			// mnuViewFindResults2
			// 
			mnuViewFindResults2.Image = Resources.FindAllReferences;
			mnuViewFindResults2.Name = "mnuViewFindResults2";
			mnuViewFindResults2.Size = new Size(161, 22);
			mnuViewFindResults2.Text = "F&ind Results 2";
			mnuViewFindResults2.Click += new EventHandler(mnuViewFindResults2_Click);
			// 
			// mnuViewProjectExplorer
			// 
			mnuViewProjectExplorer.Image = Resources.folder_explore;
			mnuViewProjectExplorer.Name = "mnuViewProjectExplorer";
			mnuViewProjectExplorer.Size = new Size(161, 22);
			mnuViewProjectExplorer.Text = "P&roject Explorer";
			mnuViewProjectExplorer.Click += new EventHandler(mnuViewProjectExplorer_Click);
			// 
			// mnuViewProperties
			// 
			mnuViewProperties.Image = Resources.properties_active;
			mnuViewProperties.Name = "mnuViewProperties";
			mnuViewProperties.Size = new Size(161, 22);
			mnuViewProperties.Text = "&Properties";
			mnuViewProperties.Click += new EventHandler(mnuViewProperties_Click);
			// 
			// mnuViewStories
			// 
			mnuViewStories.Image = Resources.sprintr_icon_16;
			mnuViewStories.Name = "mnuViewStories";
			mnuViewStories.Size = new Size(161, 22);
			mnuViewStories.Text = "Sto&ries";
			mnuViewStories.Click += new EventHandler(mnuViewStories_Click);
			// 
			// mnuViewToolbox
			// 
			mnuViewToolbox.Image = Resources.wrench;
			mnuViewToolbox.Name = "mnuViewToolbox";
			mnuViewToolbox.Size = new Size(161, 22);
			mnuViewToolbox.Text = "&Toolbox";
			mnuViewToolbox.Click += new EventHandler(mnuViewToolbox_Click);
			// 
			// toolStripMenuItem16
			// 
			toolStripMenuItem16.Name = "toolStripMenuItem16";
			toolStripMenuItem16.Size = new Size(158, 6);
			// 
			// debuggerToolStripMenuItem
			// 
			debuggerToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mnuViewBreakpoints, mnuViewDebugger, mnuViewVariables });
			debuggerToolStripMenuItem.Name = "debuggerToolStripMenuItem";
			debuggerToolStripMenuItem.Size = new Size(161, 22);
			debuggerToolStripMenuItem.Text = "Debug Windows";
			// 
			// mnuViewBreakpoints
			// 
			mnuViewBreakpoints.Image = Resources.Breakpoint;
			mnuViewBreakpoints.Name = "mnuViewBreakpoints";
			mnuViewBreakpoints.Size = new Size(136, 22);
			mnuViewBreakpoints.Text = "&Breakpoints";
			mnuViewBreakpoints.Click += new EventHandler(mnuViewBreakpoints_Click);
			// 
			// mnuViewDebugger
			// 
			mnuViewDebugger.Image = Resources.Debugger;
			mnuViewDebugger.Name = "mnuViewDebugger";
			mnuViewDebugger.Size = new Size(136, 22);
			mnuViewDebugger.Text = "Debu&gger";
			mnuViewDebugger.Click += new EventHandler(mnuViewDebugger_Click);
			// 
			// mnuViewVariables
			// 
			mnuViewVariables.Image = Resources.DebuggerVariables;
			mnuViewVariables.Name = "mnuViewVariables";
			mnuViewVariables.Size = new Size(136, 22);
			mnuViewVariables.Text = "&Variables";
			mnuViewVariables.Click += new EventHandler(mnuViewVariables_Click);
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(158, 6);
			// 
			// mnuFullscreen
			// 
			mnuFullscreen.Image = Resources.fullscreen;
			mnuFullscreen.Name = "mnuFullscreen";
			mnuFullscreen.ShortcutKeys = Keys.F11;
			mnuFullscreen.Size = new Size(161, 22);
			mnuFullscreen.Text = "F&ull Screen";
			mnuFullscreen.Click += new EventHandler(mnuFullScreen_Click);
			// 
			// mnuResetLayout
			// 
			mnuResetLayout.Name = "mnuResetLayout";
			mnuResetLayout.Size = new Size(161, 22);
			mnuResetLayout.Text = "Reset Layout...";
			mnuResetLayout.Click += new EventHandler(mnuResetLayout_Click);
			// 
			// mnuProject
			// 
			mnuProject.DropDownItems.AddRange(new ToolStripItem[] {
				mnuSyncProjectDirectory, mnuShowProjectDirectoryInExplorer, toolStripMenuItem3, mnuDeployProject, mnuCreateDeploymentArchive,
				mnuCleanDeploymentDirectory, toolStripMenuItem8, mnuDeployToCloud});
			mnuProject.Name = "mnuProject";
			mnuProject.Size = new Size(56, 20);
			mnuProject.Text = "&Project";
			// 
			// mnuSyncProjectDirectory
			// 
			mnuSyncProjectDirectory.Image = Resources.Dependencies;
			mnuSyncProjectDirectory.Name = "mnuSyncProjectDirectory";
			mnuSyncProjectDirectory.ShortcutKeys = Keys.F4;
			mnuSyncProjectDirectory.Size = new Size(280, 22);
			mnuSyncProjectDirectory.Text = "Synchronize &Project Directory";
			mnuSyncProjectDirectory.Click += new EventHandler(mnuSyncPluginDirectory_Click);
			// 
			// mnuShowProjectDirectoryInExplorer
			// 
			mnuShowProjectDirectoryInExplorer.Image = Resources.folder_explore;
			mnuShowProjectDirectoryInExplorer.Name = "mnuShowProjectDirectoryInExplorer";
			mnuShowProjectDirectoryInExplorer.Size = new Size(280, 22);
			mnuShowProjectDirectoryInExplorer.Text = "Show Project Directory in &Explorer";
			mnuShowProjectDirectoryInExplorer.Click += new EventHandler(mnuShowProjectDirectoryInExplorer_Click);
			// 
			// toolStripMenuItem3
			// 
			toolStripMenuItem3.Name = "toolStripMenuItem3";
			toolStripMenuItem3.Size = new Size(277, 6);
			// 
			// mnuDeployProject
			// 
			mnuDeployProject.Image = Resources.deploy;
			mnuDeployProject.Name = "mnuDeployProject";
			mnuDeployProject.ShortcutKeys = Keys.F6;
			mnuDeployProject.Size = new Size(280, 22);
			mnuDeployProject.Text = "&Deploy for Eclipse";
			mnuDeployProject.Click += new EventHandler(mnuDeploy_Click);
			// 
			// mnuCreateDeploymentArchive
			// 
			mnuCreateDeploymentArchive.Image = Resources.deploymentArchive;
			mnuCreateDeploymentArchive.Name = "mnuCreateDeploymentArchive";
			mnuCreateDeploymentArchive.ShortcutKeys = Keys.F7;
			mnuCreateDeploymentArchive.Size = new Size(280, 22);
			mnuCreateDeploymentArchive.Text = "Create Deployment P&ackage...";
			mnuCreateDeploymentArchive.Click += new EventHandler(mnuCreateDeploymentArchive_Click);
			// 
			// mnuCleanDeploymentDirectory
			// 
			mnuCleanDeploymentDirectory.Image = Resources.CleanDeploymentDir;
			mnuCleanDeploymentDirectory.Name = "mnuCleanDeploymentDirectory";
			mnuCleanDeploymentDirectory.Size = new Size(280, 22);
			mnuCleanDeploymentDirectory.Text = "&Clean Deployment Directory";
			mnuCleanDeploymentDirectory.Click += new EventHandler(mnuCleanDeploymentDirectory_Click);
			// 
			// toolStripMenuItem8
			// 
			toolStripMenuItem8.Name = "toolStripMenuItem8";
			toolStripMenuItem8.Size = new Size(277, 6);
			// 
			// mnuDeployToCloud
			// 
			mnuDeployToCloud.Image = Resources.CloudPortalDeploy;
			mnuDeployToCloud.Name = "mnuDeployToCloud";
			mnuDeployToCloud.ShortcutKeys = Keys.Control | Keys.F5;
			mnuDeployToCloud.Size = new Size(280, 22);
			mnuDeployToCloud.Text = "Deploy to licensed c&loud node";
			mnuDeployToCloud.Click += new EventHandler(mnuDeployToCloud_Click);
			// 
			// runMenu
			// 
			runMenu.Name = "runMenu";
			runMenu.Size = new Size(40, 20);
			runMenu.Text = "&Run";
			// 
			// versionControlToolStripMenuItem
			// 
			versionControlToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				mnuTeamUpdate, mnuTeamCommit, mnuTeamShowChangesOnDisk, toolStripMenuItem10, mnuTeamHistory, toolStripMenuItem1,
				mnuTeamCheckout, mnuTeamImport, toolStripMenuItem9, mnuTeamBranchManager, mnuTeamMerge, mnuTeamReverseMerge,
				toolStripMenuItem13, mnuAddDataSnapshot});
			versionControlToolStripMenuItem.Name = "versionControlToolStripMenuItem";
			versionControlToolStripMenuItem.Size = new Size(49, 20);
			versionControlToolStripMenuItem.Text = "Tea&m";
			// 
			// mnuTeamUpdate
			// 
			mnuTeamUpdate.Image = Resources.RevUpdate;
			mnuTeamUpdate.Name = "mnuTeamUpdate";
			mnuTeamUpdate.Size = new Size(234, 22);
			mnuTeamUpdate.Text = "&Update";
			mnuTeamUpdate.Click += new EventHandler(mnuTeamUpdate_Click);
			// 
			// mnuTeamCommit
			// 
			mnuTeamCommit.Image = Resources.RevCommit;
			mnuTeamCommit.Name = "mnuTeamCommit";
			mnuTeamCommit.Size = new Size(234, 22);
			mnuTeamCommit.Text = "&Commit...";
			mnuTeamCommit.Click += new EventHandler(mnuTeamCommit_Click);
			// 
			// mnuTeamShowChangesOnDisk
			// 
			mnuTeamShowChangesOnDisk.Image = Resources.RevChangesOnDisk;
			mnuTeamShowChangesOnDisk.Name = "mnuTeamShowChangesOnDisk";
			mnuTeamShowChangesOnDisk.Size = new Size(234, 22);
			mnuTeamShowChangesOnDisk.Text = "Show changes on d&isk";
			mnuTeamShowChangesOnDisk.Click += new EventHandler(mnuShowChangesOnDisk_Click);
			// 
			// toolStripMenuItem10
			// 
			toolStripMenuItem10.Name = "toolStripMenuItem10";
			toolStripMenuItem10.Size = new Size(231, 6);
			// 
			// mnuTeamHistory
			// 
			mnuTeamHistory.Image = Resources.RevHistory;
			mnuTeamHistory.Name = "mnuTeamHistory";
			mnuTeamHistory.Size = new Size(234, 22);
			mnuTeamHistory.Text = "&History";
			mnuTeamHistory.Click += new EventHandler(mnuTeamHistory_Click);
			// 
			// toolStripMenuItem1
			// 
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new Size(231, 6);
			// 
			// mnuTeamCheckout
			// 
			mnuTeamCheckout.Name = "mnuTeamCheckout";
			mnuTeamCheckout.Size = new Size(234, 22);
			mnuTeamCheckout.Text = "&Download from Team Server...";
			mnuTeamCheckout.Click += new EventHandler(mnuTeamCheckout_Click);
			// 
			// mnuTeamImport
			// 
			mnuTeamImport.Name = "mnuTeamImport";
			mnuTeamImport.Size = new Size(234, 22);
			mnuTeamImport.Text = "U&pload to Team Server...";
			mnuTeamImport.Click += new EventHandler(mnuTeamImport_Click);
			// 
			// toolStripMenuItem9
			// 
			toolStripMenuItem9.Name = "toolStripMenuItem9";
			toolStripMenuItem9.Size = new Size(231, 6);
			// 
			// mnuTeamBranchManager
			// 
			mnuTeamBranchManager.Image = Resources.RevBranch;
			mnuTeamBranchManager.Name = "mnuTeamBranchManager";
			mnuTeamBranchManager.Size = new Size(234, 22);
			mnuTeamBranchManager.Text = "Manage &branch lines...";
			mnuTeamBranchManager.Click += new EventHandler(mnuTeamBranch_Click);
			// 
			// mnuTeamMerge
			// 
			mnuTeamMerge.Image = Resources.RevMerge;
			mnuTeamMerge.Name = "mnuTeamMerge";
			mnuTeamMerge.Size = new Size(234, 22);
			mnuTeamMerge.Text = "&Merge changes here...";
			mnuTeamMerge.Click += new EventHandler(mnuTeamMerge_Click);
			// 
			// mnuTeamReverseMerge
			// 
			mnuTeamReverseMerge.Name = "mnuTeamReverseMerge";
			mnuTeamReverseMerge.Size = new Size(234, 22);
			mnuTeamReverseMerge.Text = "Reverse merge changes...";
			mnuTeamReverseMerge.Click += new EventHandler(mnuRevertCommittedChanges_Click);
			// 
			// toolStripMenuItem13
			// 
			toolStripMenuItem13.Name = "toolStripMenuItem13";
			toolStripMenuItem13.Size = new Size(231, 6);
			// 
			// mnuAddDataSnapshot
			// 
			mnuAddDataSnapshot.Name = "mnuAddDataSnapshot";
			mnuAddDataSnapshot.Size = new Size(234, 22);
			mnuAddDataSnapshot.Text = "Add snapshot of data";
			mnuAddDataSnapshot.Click += new EventHandler(mnuAddDataSnapshot_Click);
			// 
			// toolsToolStripMenuItem
			// 
			toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mnuBatchReplace, mnuBatchTranslate, mnuLanguageOperations });
			toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			toolsToolStripMenuItem.Size = new Size(48, 20);
			toolsToolStripMenuItem.Text = "&Tools";
			// 
			// mnuBatchReplace
			// 
			mnuBatchReplace.Image = Resources.rename;
			mnuBatchReplace.Name = "mnuBatchReplace";
			mnuBatchReplace.Size = new Size(196, 22);
			mnuBatchReplace.Text = "Batc&h Replace...";
			mnuBatchReplace.Click += new EventHandler(mnuBatchReplace_Click);
			// 
			// mnuBatchTranslate
			// 
			mnuBatchTranslate.Image = Resources.translate;
			mnuBatchTranslate.Name = "mnuBatchTranslate";
			mnuBatchTranslate.Size = new Size(196, 22);
			mnuBatchTranslate.Text = "&Batch Translate...";
			mnuBatchTranslate.Click += new EventHandler(mnuBatchTranslate_Click);
			// 
			// mnuLanguageOperations
			// 
			mnuLanguageOperations.Name = "mnuLanguageOperations";
			mnuLanguageOperations.Size = new Size(196, 22);
			mnuLanguageOperations.Text = "Language Operations...";
			mnuLanguageOperations.Click += new EventHandler(mnuLanguageOperations_Click);
			// 
			// mnuHelp
			// 
			mnuHelp.DropDownItems.AddRange(new ToolStripItem[] {
				mnuHelpHelp, mnuHelpContents, toolStripMenuItem5, mnuGettingStarted, mnuAskAQuestion, toolStripMenuItem15,
				mnuOpenLogFileDirectory, toolStripMenuItem6, mnuAbout});
			mnuHelp.Name = "mnuHelp";
			mnuHelp.Size = new Size(44, 20);
			mnuHelp.Text = "&Help";
			// 
			// mnuHelpHelp
			// 
			mnuHelpHelp.Name = "mnuHelpHelp";
			mnuHelpHelp.ShortcutKeys = Keys.F1;
			mnuHelpHelp.Size = new Size(244, 22);
			mnuHelpHelp.Text = "&Help";
			mnuHelpHelp.Click += new EventHandler(mnuHelpHelp_Click);
			// 
			// mnuHelpContents
			// 
			mnuHelpContents.Name = "mnuHelpContents";
			mnuHelpContents.Size = new Size(244, 22);
			mnuHelpContents.Text = "Help &Contents";
			mnuHelpContents.Click += new EventHandler(mnuHelpContents_Click);
			// 
			// toolStripMenuItem5
			// 
			toolStripMenuItem5.Name = "toolStripMenuItem5";
			toolStripMenuItem5.Size = new Size(241, 6);
			// 
			// mnuGettingStarted
			// 
			mnuGettingStarted.Name = "mnuGettingStarted";
			mnuGettingStarted.Size = new Size(244, 22);
			mnuGettingStarted.Text = "Get &Started";
			mnuGettingStarted.Click += new EventHandler(mnuGettingStarted_Click);
			// 
			// mnuAskAQuestion
			// 
			mnuAskAQuestion.Name = "mnuAskAQuestion";
			mnuAskAQuestion.Size = new Size(244, 22);
			mnuAskAQuestion.Text = "Ask a &Question";
			mnuAskAQuestion.Click += new EventHandler(mnuAskAQuestion_Click);
			// 
			// toolStripMenuItem15
			// 
			toolStripMenuItem15.Name = "toolStripMenuItem15";
			toolStripMenuItem15.Size = new Size(241, 6);
			// 
			// mnuOpenLogFileDirectory
			// 
			mnuOpenLogFileDirectory.Name = "mnuOpenLogFileDirectory";
			mnuOpenLogFileDirectory.Size = new Size(244, 22);
			mnuOpenLogFileDirectory.Text = "Open log file directory";
			mnuOpenLogFileDirectory.Click += new EventHandler(mnuOpenLogFileDirectory_Click);
			// 
			// toolStripMenuItem6
			// 
			toolStripMenuItem6.Name = "toolStripMenuItem6";
			toolStripMenuItem6.Size = new Size(241, 6);
			// 
			// mnuAbout
			// 
			mnuAbout.Name = "mnuAbout";
			mnuAbout.Size = new Size(244, 22);
			mnuAbout.Text = "&About Zenranix Business Modeler";
			mnuAbout.Click += new EventHandler(mnuAbout_Click);
			// 
			// mnuMxID
			// 
			mnuMxID.Alignment = ToolStripItemAlignment.Right;
			mnuMxID.Name = "mnuMxID";
			mnuMxID.Size = new Size(99, 20);
			mnuMxID.Text = "Sign in to &MxID";
			mnuMxID.Click += new EventHandler(mnuMxID_Click);
			// 
			// mnuMxIDUserName
			// 
			mnuMxIDUserName.Alignment = ToolStripItemAlignment.Right;
			mnuMxIDUserName.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
			mnuMxIDUserName.Name = "mnuMxIDUserName";
			mnuMxIDUserName.Size = new Size(141, 20);
			mnuMxIDUserName.Text = "username@account.example";
			mnuMxIDUserName.ToolTipText = "Open the user profile on the Zenranix App Platform";
			mnuMxIDUserName.Click += new EventHandler(mnuMxIDUserName_Click);
			// 
			// mnuDeveloperPortal
			// 
			mnuDeveloperPortal.Alignment = ToolStripItemAlignment.Right;
			mnuDeveloperPortal.Image = Resources.DeveloperPortal;
			mnuDeveloperPortal.Name = "mnuDeveloperPortal";
			mnuDeveloperPortal.Size = new Size(122, 20);
			mnuDeveloperPortal.Text = "Developer Portal";
			mnuDeveloperPortal.Click += new EventHandler(mnuDeveloperPortal_Click);
			// 
			// mnuAppStore
			// 
			mnuAppStore.Alignment = ToolStripItemAlignment.Right;
			mnuAppStore.Image = Resources.cart;
			mnuAppStore.Name = "mnuAppStore";
			mnuAppStore.Size = new Size(87, 20);
			mnuAppStore.Text = "App Store";
			mnuAppStore.Click += new EventHandler(mnuAppStore_Click);
			// 
			// mnuLaunchpad
			// 
			mnuLaunchpad.Alignment = ToolStripItemAlignment.Right;
			mnuLaunchpad.Image = Resources.Launchpad;
			mnuLaunchpad.Name = "mnuLaunchpad";
			mnuLaunchpad.Size = new Size(94, 20);
			mnuLaunchpad.Text = "Launchpad";
			mnuLaunchpad.Click += new EventHandler(mnuLaunchpad_Click);
			// 
			// statusStrip
			// 
			statusStrip.BackColor = SystemColors.Control;
			statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel, progressBar });
			statusStrip.Location = new Point(0, 642);
			statusStrip.Name = "statusStrip";
			statusStrip.Size = new Size(1150, 22);
			statusStrip.TabIndex = 13;
			// 
			// statusLabel
			// 
			statusLabel.Name = "statusLabel";
			statusLabel.Size = new Size(1135, 17);
			statusLabel.Spring = true;
			statusLabel.Text = "Ready";
			statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// progressBar
			// 
			progressBar.Name = "progressBar";
			progressBar.Size = new Size(100, 16);
			progressBar.Style = ProgressBarStyle.Marquee;
			progressBar.Visible = false;
			// 
			// dockContainer2
			// 
			dockContainer2.ContentSize = 184;
			dockContainer2.Controls.Add(storiesDock);
			dockContainer2.Controls.Add(changesDock);
			dockContainer2.Controls.Add(errorsDock);
			dockContainer2.Controls.Add(documentationDock);
			dockContainer2.Controls.Add(findResults1Dock);
			dockContainer2.Controls.Add(findResults2Dock);
			dockContainer2.Controls.Add(consoleDock);
			dockContainer2.Controls.Add(breakPointsDock);
			dockContainer2.Controls.Add(debuggerDock);
			dockContainer2.Controls.Add(variablesDock);
			dockContainer2.Dock = DockStyle.Bottom;
			dockContainer2.LayoutSystem = new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Vertical, new LayoutSystemBase[] {
				new ControlLayoutSystem(new SizeF(622F, 184F), new DockControl[] {
					storiesDock, changesDock, errorsDock, documentationDock, findResults1Dock, findResults2Dock, consoleDock, breakPointsDock,
					debuggerDock, variablesDock}, storiesDock)});
			dockContainer2.Location = new Point(275, 454);
			dockContainer2.Manager = sandDockManager;
			dockContainer2.Name = "dockContainer2";
			dockContainer2.Size = new Size(609, 188);
			dockContainer2.TabIndex = 16;
			// 
			// storiesDock
			// 
			storiesDock.Controls.Add(storiesControl);
			storiesDock.Guid = new Guid("e701c198-9799-4cda-aae7-909ad5b158a3");
			storiesDock.Location = new Point(0, 25);
			storiesDock.Name = "storiesDock";
			storiesDock.Size = new Size(609, 139);
			storiesDock.TabImage = Resources.sprintr_icon_16;
			storiesDock.TabIndex = 6;
			storiesDock.Text = "Stories";
			// 
			// storiesControl
			// 
			storiesControl.Dock = DockStyle.Fill;
			storiesControl.Location = new Point(0, 0);
			storiesControl.Name = "storiesControl";
			storiesControl.Size = new Size(609, 139);
			storiesControl.TabIndex = 0;
			// 
			// changesDock
			// 
			changesDock.Controls.Add(revStatusControl);
			changesDock.Guid = new Guid("05e9562d-c481-45fb-ade9-4d7f3beef307");
			changesDock.Location = new Point(0, 0);
			changesDock.Name = "changesDock";
			changesDock.Size = new Size(609, 139);
			changesDock.TabImage = Resources.versionControl;
			changesDock.TabIndex = 6;
			changesDock.Text = "Changes";
			// 
			// revStatusControl
			// 
			revStatusControl.Dock = DockStyle.Fill;
			revStatusControl.Location = new Point(0, 0);
			revStatusControl.Name = "revStatusControl";
			revStatusControl.Size = new Size(609, 139);
			revStatusControl.TabIndex = 0;
			// 
			// findResults2Dock
			// 
			findResults2Dock.Controls.Add(findResults2Control);
			findResults2Dock.Guid = new Guid("f78a4291-33a8-4edd-af36-5cc705739a3b");
			findResults2Dock.Location = new Point(0, 0);
			findResults2Dock.Name = "findResults2Dock";
			findResults2Dock.Size = new Size(609, 139);
			findResults2Dock.TabImage = Resources.FindAllReferences;
			findResults2Dock.TabIndex = 6;
			findResults2Dock.Text = "Find Results 2";
			findResults2Dock.Visible = false;
			// 
			// findResults2Control
			// 
			findResults2Control.Dock = DockStyle.Fill;
			findResults2Control.Location = new Point(0, 0);
			findResults2Control.Name = "findResults2Control";
			findResults2Control.Size = new Size(609, 139);
			findResults2Control.TabIndex = 0;
			// 
			// breakPointsDock
			// 
			breakPointsDock.Controls.Add(breakpointsControl);
			breakPointsDock.Guid = new Guid("b462efd3-d444-41f0-bfac-e281ab70c06d");
			breakPointsDock.Location = new Point(0, 0);
			breakPointsDock.Name = "breakPointsDock";
			breakPointsDock.Size = new Size(609, 139);
			breakPointsDock.TabImage = Resources.Breakpoint;
			breakPointsDock.TabIndex = 6;
			breakPointsDock.Text = "Breakpoints";
			breakPointsDock.Visible = false;
			// 
			// breakpointsControl
			// 
			breakpointsControl.Dock = DockStyle.Fill;
			breakpointsControl.Location = new Point(0, 0);
			breakpointsControl.Margin = new Padding(4);
			breakpointsControl.Name = "breakpointsControl";
			breakpointsControl.Size = new Size(609, 139);
			breakpointsControl.TabIndex = 0;
			// 
			// debuggerDock
			// 
			debuggerDock.Controls.Add(debuggerControl);
			debuggerDock.Guid = new Guid("8ab20f38-d1ce-4176-90a3-2c704f020a3a");
			debuggerDock.Location = new Point(0, 0);
			debuggerDock.Name = "debuggerDock";
			debuggerDock.Size = new Size(609, 139);
			debuggerDock.TabImage = Resources.Debugger;
			debuggerDock.TabIndex = 6;
			debuggerDock.Text = "Debugger";
			// 
			// debuggerControl
			// 
			debuggerControl.Dock = DockStyle.Fill;
			debuggerControl.Location = new Point(0, 0);
			debuggerControl.Name = "debuggerControl";
			debuggerControl.Size = new Size(609, 139);
			debuggerControl.TabIndex = 0;
			// 
			// dockContainer3
			// 
			dockContainer3.ContentSize = 271;
			dockContainer3.Controls.Add(projectExplorerDock);
			dockContainer3.Dock = DockStyle.Left;
			dockContainer3.LayoutSystem = new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Horizontal, new LayoutSystemBase[] {
				new ControlLayoutSystem(new SizeF(250F, 400F), new DockControl[] { projectExplorerDock }, projectExplorerDock)});
			dockContainer3.Location = new Point(0, 49);
			dockContainer3.Manager = sandDockManager;
			dockContainer3.Name = "dockContainer3";
			dockContainer3.Size = new Size(275, 593);
			dockContainer3.TabIndex = 15;
			// 
			// projectExplorerDock
			// 
			projectExplorerDock.Controls.Add(projectExplorerControl);
			projectExplorerDock.Guid = new Guid("59952664-a970-4b52-b49b-e9c7c83191ea");
			projectExplorerDock.Location = new Point(0, 21);
			projectExplorerDock.Margin = new Padding(4);
			projectExplorerDock.Name = "projectExplorerDock";
			projectExplorerDock.Size = new Size(271, 548);
			projectExplorerDock.TabImage = Resources.folder_explore;
			projectExplorerDock.TabIndex = 5;
			projectExplorerDock.Text = "Project Explorer";
			// 
			// projectExplorerControl
			// 
			projectExplorerControl.Dock = DockStyle.Fill;
			projectExplorerControl.Location = new Point(0, 0);
			projectExplorerControl.Name = "projectExplorerControl";
			projectExplorerControl.Size = new Size(271, 548);
			projectExplorerControl.TabIndex = 0;
			// 
			// WindowsGUI
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = SystemColors.AppWorkspace;
			ClientSize = new Size(1150, 664);
			Controls.Add(dockContainer2);
			Controls.Add(dockContainer1);
			Controls.Add(dockContainer3);
			Controls.Add(statusStrip);
			Controls.Add(strpGeneral);
			Controls.Add(menuStrip);
			Icon = (Icon) resources.GetObject("$this.Icon");
			MainMenuStrip = menuStrip;
			Name = "WindowsGUI";
			StartPosition = FormStartPosition.Manual;
			Text = "Title is set in constructor";
			FormClosing += new FormClosingEventHandler(MainGUI_FormClosing);
			Shown += new EventHandler(WindowsGUI_Shown);
			dockContainer1.ResumeLayout(false);
			propertiesDock.ResumeLayout(false);
			toolboxDock.ResumeLayout(false);
			connectorDock.ResumeLayout(false);
			variablesDock.ResumeLayout(false);
			errorsDock.ResumeLayout(false);
			strpGeneral.ResumeLayout(false);
			strpGeneral.PerformLayout();
			findResults1Dock.ResumeLayout(false);
			documentationDock.ResumeLayout(false);
			consoleDock.ResumeLayout(false);
			menuStrip.ResumeLayout(false);
			menuStrip.PerformLayout();
			statusStrip.ResumeLayout(false);
			statusStrip.PerformLayout();
			dockContainer2.ResumeLayout(false);
			storiesDock.ResumeLayout(false);
			changesDock.ResumeLayout(false);
			findResults2Dock.ResumeLayout(false);
			breakPointsDock.ResumeLayout(false);
			debuggerDock.ResumeLayout(false);
			dockContainer3.ResumeLayout(false);
			projectExplorerDock.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
