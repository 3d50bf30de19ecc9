namespace Zenranix.Modeler
{
    partial class WindowsGUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsGUI));
            this.propertiesDock = new Zenranix.Modeler.WindowsShell.ModelerDock();
            this.propertiesControl = new Zenranix.Modeler.DockControls.PropertiesControl();
            this.toolboxDock = new TD.SandDock.DockableWindow();
            this.toolboxControl = new Zenranix.Modeler.Common.ToolboxControl();
            this.connectorDock = new TD.SandDock.DockableWindow();
            this.connectorControl = new Zenranix.Modeler.DockControls.ConnectorControl();
            this.sandDockManager = new TD.SandDock.SandDockManager();
            this.variablesDock = new TD.SandDock.DockableWindow();
            this.variablesControl = new Zenranix.Modeler.MicroFlows.Debugger.VariablesControl();
            this.errorsDock = new TD.SandDock.DockableWindow();
            this.errorListControl = new Zenranix.Modeler.Common.ErrorListControl();
            this.btnFind = new System.Windows.Forms.ToolStripButton();
            this.strpGeneral = new Zenranix.Modeler.Utility.ToolStripEx();
            this.btnNewProject = new System.Windows.Forms.ToolStripButton();
            this.btnOpenProject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.btnNewDocument = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnSaveAll = new System.Windows.Forms.ToolStripButton();
            this.btnExportAsImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnUndo = new System.Windows.Forms.ToolStripButton();
            this.btnRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCut = new System.Windows.Forms.ToolStripButton();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.runSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.runLocallyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runInSandboxItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.cmbLanguage = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.txtFind = new System.Windows.Forms.ToolStripTextBox();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.findResults1Dock = new TD.SandDock.DockableWindow();
            this.findResults1Control = new Zenranix.Modeler.Common.FindResultsControl();
            this.documentationDock = new TD.SandDock.DockableWindow();
            this.documentationControl = new Zenranix.Modeler.DockControls.DocumentationControl();
            this.consoleDock = new TD.SandDock.DockableWindow();
            this.consoleControl = new Zenranix.Modeler.Deployment.ConsoleControl();
            this.menuStrip = new Zenranix.Modeler.Utility.MenuStripEx();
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
            this.mnuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCut = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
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
            this.mnuStartPage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewChanges = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewConnector = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewConsole = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewDocumentation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewErrorList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFindResults1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewFindResults2 = new System.Windows.Forms.ToolStripMenuItem();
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
            this.mnuGettingStarted = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAskAQuestion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOpenLogFileDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMxID = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMxIDUserName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeveloperPortal = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAppStore = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLaunchpad = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dockContainer2 = new TD.SandDock.DockContainer();
            this.storiesDock = new TD.SandDock.DockableWindow();
            this.storiesControl = new Zenranix.Modeler.Sprintr.StoriesControl();
            this.changesDock = new TD.SandDock.DockableWindow();
            this.revStatusControl = new Zenranix.Modeler.VersionControl.Status.RevStatusControl();
            this.findResults2Dock = new TD.SandDock.DockableWindow();
            this.findResults2Control = new Zenranix.Modeler.Common.FindResultsControl();
            this.breakPointsDock = new TD.SandDock.DockableWindow();
            this.breakpointsControl = new Zenranix.Modeler.DockControls.BreakpointsControl();
            this.debuggerDock = new TD.SandDock.DockableWindow();
            this.debuggerControl = new Zenranix.Modeler.MicroFlows.Debugger.DebuggerControl();
            this.dockContainer3 = new TD.SandDock.DockContainer();
            this.projectExplorerDock = new Zenranix.Modeler.WindowsShell.ModelerDock();
            this.projectExplorerControl = new Zenranix.Modeler.Projects.ProjectExplorers.ProjectExplorerControl();
            TD.SandDock.DockContainer dockContainer1 = new TD.SandDock.DockContainer();
            dockContainer1.SuspendLayout();
            this.propertiesDock.SuspendLayout();
            this.toolboxDock.SuspendLayout();
            this.connectorDock.SuspendLayout();
            this.variablesDock.SuspendLayout();
            this.errorsDock.SuspendLayout();
            this.strpGeneral.SuspendLayout();
            this.findResults1Dock.SuspendLayout();
            this.documentationDock.SuspendLayout();
            this.consoleDock.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.dockContainer2.SuspendLayout();
            this.storiesDock.SuspendLayout();
            this.changesDock.SuspendLayout();
            this.findResults2Dock.SuspendLayout();
            this.breakPointsDock.SuspendLayout();
            this.debuggerDock.SuspendLayout();
            this.dockContainer3.SuspendLayout();
            this.projectExplorerDock.SuspendLayout();
            this.SuspendLayout();
            dockContainer1.ContentSize = 262;
            dockContainer1.Controls.Add(this.propertiesDock);
            dockContainer1.Controls.Add(this.toolboxDock);
            dockContainer1.Controls.Add(this.connectorDock);
            dockContainer1.Dock = System.Windows.Forms.DockStyle.Right;
            dockContainer1.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(178F, 595F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 306.7786F), new TD.SandDock.DockControl[] {
                        this.propertiesDock}, this.propertiesDock),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 369.9727F), new TD.SandDock.DockControl[] {
                        this.toolboxDock,
                        this.connectorDock}, this.toolboxDock)});
            dockContainer1.Location = new System.Drawing.Point(884, 49);
            dockContainer1.Manager = this.sandDockManager;
            dockContainer1.Name = "dockContainer1";
            dockContainer1.Size = new System.Drawing.Size(266, 593);
            dockContainer1.TabIndex = 6;
            this.propertiesDock.Controls.Add(this.propertiesControl);
            this.propertiesDock.Guid = new System.Guid("c7110121-09a0-4277-9d3c-9cf12c21a190");
            this.propertiesDock.Location = new System.Drawing.Point(4, 21);
            this.propertiesDock.Margin = new System.Windows.Forms.Padding(4);
            this.propertiesDock.Name = "propertiesDock";
            this.propertiesDock.Size = new System.Drawing.Size(262, 222);
            this.propertiesDock.TabImage = global::Zenranix.Modeler.Properties.Resources.properties_active;
            this.propertiesDock.TabIndex = 3;
            this.propertiesDock.Text = "Properties";
            this.propertiesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertiesControl.Location = new System.Drawing.Point(0, 0);
            this.propertiesControl.Margin = new System.Windows.Forms.Padding(4);
            this.propertiesControl.Name = "propertiesControl";
            this.propertiesControl.Size = new System.Drawing.Size(262, 222);
            this.propertiesControl.TabIndex = 0;
            this.toolboxDock.Controls.Add(this.toolboxControl);
            this.toolboxDock.Guid = new System.Guid("d7b22b43-65c7-47f3-b4d1-e1a39e54195c");
            this.toolboxDock.Location = new System.Drawing.Point(4, 292);
            this.toolboxDock.Name = "toolboxDock";
            this.toolboxDock.Size = new System.Drawing.Size(262, 277);
            this.toolboxDock.TabImage = global::Zenranix.Modeler.Properties.Resources.wrench;
            this.toolboxDock.TabIndex = 5;
            this.toolboxDock.Text = "Toolbox";
            this.toolboxControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolboxControl.Location = new System.Drawing.Point(0, 0);
            this.toolboxControl.Margin = new System.Windows.Forms.Padding(4);
            this.toolboxControl.Name = "toolboxControl";
            this.toolboxControl.Size = new System.Drawing.Size(262, 277);
            this.toolboxControl.TabIndex = 0;
            this.connectorDock.Controls.Add(this.connectorControl);
            this.connectorDock.Guid = new System.Guid("1a147574-13ba-47a1-a628-220142d2e6ee");
            this.connectorDock.Location = new System.Drawing.Point(0, 0);
            this.connectorDock.Name = "connectorDock";
            this.connectorDock.Size = new System.Drawing.Size(262, 548);
            this.connectorDock.TabImage = global::Zenranix.Modeler.Properties.Resources.attach;
            this.connectorDock.TabIndex = 4;
            this.connectorDock.Text = "Connector";
            this.connectorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectorControl.Location = new System.Drawing.Point(0, 0);
            this.connectorControl.Name = "connectorControl";
            this.connectorControl.Size = new System.Drawing.Size(262, 548);
            this.connectorControl.TabIndex = 0;
            this.sandDockManager.DockSystemContainer = this;
            this.sandDockManager.DocumentOverflow = TD.SandDock.DocumentOverflowMode.DropDown;
            this.sandDockManager.IntegralClose = true;
            this.sandDockManager.MaximumDockContainerSize = 65535;
            this.sandDockManager.OwnerForm = this;
            this.sandDockManager.Renderer = new TD.SandDock.Rendering.Office2007Renderer();
            this.sandDockManager.ShowControlContextMenu += new TD.SandDock.ShowControlContextMenuEventHandler(this.sandDockManager_ShowControlContextMenu);
            this.sandDockManager.DockControlActivated += new TD.SandDock.DockControlEventHandler(this.sandDockManager_DockControlActivated);
            this.sandDockManager.DockControlClosing += new TD.SandDock.DockControlClosingEventHandler(this.sandDockManager_DockControlClosing);
            this.sandDockManager.ShowActiveFilesList += new TD.SandDock.ActiveFilesListEventHandler(this.sandDockManager_ShowActiveFilesList);
            this.variablesDock.Controls.Add(this.variablesControl);
            this.variablesDock.Guid = new System.Guid("504511ba-8082-4560-ad89-6eefffa5bc31");
            this.variablesDock.Location = new System.Drawing.Point(0, 0);
            this.variablesDock.Name = "variablesDock";
            this.variablesDock.Size = new System.Drawing.Size(609, 139);
            this.variablesDock.TabImage = global::Zenranix.Modeler.Properties.Resources.DebuggerVariables;
            this.variablesDock.TabIndex = 6;
            this.variablesDock.Text = "Variables";
            this.variablesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.variablesControl.Location = new System.Drawing.Point(0, 0);
            this.variablesControl.Name = "variablesControl";
            this.variablesControl.Size = new System.Drawing.Size(609, 139);
            this.variablesControl.TabIndex = 0;
            this.errorsDock.Controls.Add(this.errorListControl);
            this.errorsDock.Guid = new System.Guid("53d976e0-8879-49f7-8070-e83d979f3be7");
            this.errorsDock.Location = new System.Drawing.Point(0, 0);
            this.errorsDock.Name = "errorsDock";
            this.errorsDock.Size = new System.Drawing.Size(609, 139);
            this.errorsDock.TabImage = global::Zenranix.Modeler.Properties.Resources.errorlist;
            this.errorsDock.TabIndex = 5;
            this.errorsDock.Text = "Errors";
            this.errorListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorListControl.Location = new System.Drawing.Point(0, 0);
            this.errorListControl.Margin = new System.Windows.Forms.Padding(4);
            this.errorListControl.Name = "errorListControl";
            this.errorListControl.Size = new System.Drawing.Size(609, 139);
            this.errorListControl.TabIndex = 0;
            this.btnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFind.Image = global::Zenranix.Modeler.Properties.Resources.Find;
            this.btnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(23, 22);
            this.btnFind.Text = "Find";
            this.btnFind.ToolTipText = "Find (Ctrl+F)";
            this.btnFind.Click += new System.EventHandler(this.toolbarFind_Click);
            this.strpGeneral.ClickThrough = true;
            this.strpGeneral.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.strpGeneral.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewProject,
            this.btnOpenProject,
            this.toolStripSeparator12,
            this.btnNewDocument,
            this.btnSave,
            this.btnSaveAll,
            this.btnExportAsImage,
            this.toolStripSeparator6,
            this.btnUndo,
            this.btnRedo,
            this.toolStripSeparator5,
            this.btnCut,
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator9,
            this.btnFind,
            this.toolStripSeparator11,
            this.runSplitButton,
            this.btnStop,
            this.toolStripSeparator10,
            this.cmbLanguage,
            this.toolStripSeparator15,
            this.txtFind,
            this.btnHelp});
            this.strpGeneral.Location = new System.Drawing.Point(0, 24);
            this.strpGeneral.Name = "strpGeneral";
            this.strpGeneral.Size = new System.Drawing.Size(1150, 25);
            this.strpGeneral.SuppressHighlighting = false;
            this.strpGeneral.TabIndex = 1;
            this.btnNewProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewProject.Image = global::Zenranix.Modeler.Properties.Resources.Project;
            this.btnNewProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewProject.Name = "btnNewProject";
            this.btnNewProject.Size = new System.Drawing.Size(23, 22);
            this.btnNewProject.Text = "New Project (Ctrl+Shift+N)";
            this.btnNewProject.Click += new System.EventHandler(this.mnuNewProject_Click);
            this.btnOpenProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenProject.Image = global::Zenranix.Modeler.Properties.Resources.open_document_16_h;
            this.btnOpenProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpenProject.Name = "btnOpenProject";
            this.btnOpenProject.Size = new System.Drawing.Size(23, 22);
            this.btnOpenProject.Text = "Open Project (Ctrl+Shift+O)";
            this.btnOpenProject.Click += new System.EventHandler(this.mnuOpenProject_Click);
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            this.btnNewDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewDocument.Image = global::Zenranix.Modeler.Properties.Resources.New;
            this.btnNewDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewDocument.Name = "btnNewDocument";
            this.btnNewDocument.Size = new System.Drawing.Size(23, 22);
            this.btnNewDocument.Text = "New (Ctrl+N)";
            this.btnNewDocument.Click += new System.EventHandler(this.mnuNewDocument_Click);
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(23, 22);
            this.btnSave.Text = "Save Document";
            this.btnSave.Click += new System.EventHandler(this.mnuSave_Click);
            this.btnSaveAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveAll.Image = global::Zenranix.Modeler.Properties.Resources.disk_multiple;
            this.btnSaveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveAll.Name = "btnSaveAll";
            this.btnSaveAll.Size = new System.Drawing.Size(23, 22);
            this.btnSaveAll.Text = "Save All";
            this.btnSaveAll.Click += new System.EventHandler(this.mnuSaveAll_Click);
            this.btnExportAsImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExportAsImage.Image = global::Zenranix.Modeler.Properties.Resources.picture_save;
            this.btnExportAsImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExportAsImage.Name = "btnExportAsImage";
            this.btnExportAsImage.Size = new System.Drawing.Size(23, 22);
            this.btnExportAsImage.Text = "Export As Image";
            this.btnExportAsImage.Click += new System.EventHandler(this.mnuExportAsImage_Click);
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            this.btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUndo.Image = global::Zenranix.Modeler.Properties.Resources.undo_16;
            this.btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(23, 22);
            this.btnUndo.Text = "Undo";
            this.btnUndo.Click += new System.EventHandler(this.mnuUndo_Click);
            this.btnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRedo.Image = global::Zenranix.Modeler.Properties.Resources.redo_16;
            this.btnRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new System.Drawing.Size(23, 22);
            this.btnRedo.Text = "Redo";
            this.btnRedo.Click += new System.EventHandler(this.mnuRedo_Click);
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            this.btnCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCut.Image = global::Zenranix.Modeler.Properties.Resources.Cut;
            this.btnCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCut.Name = "btnCut";
            this.btnCut.Size = new System.Drawing.Size(23, 22);
            this.btnCut.Text = "Cut";
            this.btnCut.Click += new System.EventHandler(this.mnuCut_Click);
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = global::Zenranix.Modeler.Properties.Resources.Copy;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(23, 22);
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.Image = global::Zenranix.Modeler.Properties.Resources.Paste;
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(23, 22);
            this.btnPaste.Text = "Paste";
            this.btnPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            this.runSplitButton.BackColor = System.Drawing.Color.FromArgb(162, 204, 55);
            this.runSplitButton.BackgroundImage = global::Zenranix.Modeler.Properties.Resources.blank;
            this.runSplitButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.runSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.runLocallyItem,
            this.runInSandboxItem});
            this.runSplitButton.ForeColor = System.Drawing.Color.White;
            this.runSplitButton.Image = global::Zenranix.Modeler.Properties.Resources.RunOrDeployToCloud;
            this.runSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.runSplitButton.Name = "runSplitButton";
            this.runSplitButton.Size = new System.Drawing.Size(121, 22);
            this.runSplitButton.Text = "Run in Sandbox";
            this.runSplitButton.ToolTipText = "Run in Sandbox (F5)";
            this.runSplitButton.ButtonClick += new System.EventHandler(this.runSplitButton_ButtonClick);
            this.runSplitButton.DropDownClosed += new System.EventHandler(this.runSplitButton_DropDownClosed);
            this.runSplitButton.DropDownOpened += new System.EventHandler(this.runSplitButton_DropDownOpened);
            this.runSplitButton.EnabledChanged += new System.EventHandler(this.runSplitButton_EnabledChanged);
            this.runSplitButton.MouseEnter += new System.EventHandler(this.runSplitButton_MouseEnter);
            this.runSplitButton.MouseLeave += new System.EventHandler(this.runSplitButton_MouseLeave);
            this.runSplitButton.Paint += new System.Windows.Forms.PaintEventHandler(this.runSplitButton_Paint);
            this.runLocallyItem.Image = global::Zenranix.Modeler.Properties.Resources.run;
            this.runLocallyItem.Name = "runLocallyItem";
            this.runLocallyItem.Size = new System.Drawing.Size(156, 22);
            this.runLocallyItem.Text = "Run Locally";
            this.runLocallyItem.Click += new System.EventHandler(this.btnRunLocally_Click);
            this.runInSandboxItem.Image = global::Zenranix.Modeler.Properties.Resources.RunOrDeployToCloud;
            this.runInSandboxItem.Name = "runInSandboxItem";
            this.runInSandboxItem.Size = new System.Drawing.Size(156, 22);
            this.runInSandboxItem.Text = "Run in Sandbox";
            this.runInSandboxItem.Click += new System.EventHandler(this.btnRunInSandbox_Click);
            this.btnStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStop.Image = global::Zenranix.Modeler.Properties.Resources.stop;
            this.btnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(23, 22);
            this.btnStop.Text = "Stop (Shift+F5)";
            this.btnStop.Click += new System.EventHandler(this.mnuStop_Click);
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            this.cmbLanguage.AccessibleName = "";
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.MaxDropDownItems = 100;
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(200, 25);
            this.cmbLanguage.ToolTipText = "Language";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            this.txtFind.AccessibleDescription = "";
            this.txtFind.AccessibleName = "";
            this.txtFind.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.txtFind.ForeColor = System.Drawing.SystemColors.GrayText;
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(200, 25);
            this.txtFind.Text = "Find";
            this.txtFind.ToolTipText = "Find (Ctrl+F)";
            this.txtFind.Enter += new System.EventHandler(this.cmbFind_Enter);
            this.txtFind.Leave += new System.EventHandler(this.cmbFind_Leave);
            this.txtFind.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbFind_KeyPress);
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = global::Zenranix.Modeler.Properties.Resources.help;
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(23, 22);
            this.btnHelp.Text = "Help (F1)";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.findResults1Dock.Controls.Add(this.findResults1Control);
            this.findResults1Dock.Guid = new System.Guid("e6ffb38a-5eb0-4677-a2f5-7e482a93a45f");
            this.findResults1Dock.Location = new System.Drawing.Point(0, 0);
            this.findResults1Dock.Name = "findResults1Dock";
            this.findResults1Dock.Size = new System.Drawing.Size(609, 139);
            this.findResults1Dock.TabImage = global::Zenranix.Modeler.Properties.Resources.FindAllReferences;
            this.findResults1Dock.TabIndex = 5;
            this.findResults1Dock.Text = "Find Results 1";
            this.findResults1Dock.Visible = false;
            this.findResults1Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.findResults1Control.Location = new System.Drawing.Point(0, 0);
            this.findResults1Control.Margin = new System.Windows.Forms.Padding(4);
            this.findResults1Control.Name = "findResults1Control";
            this.findResults1Control.Size = new System.Drawing.Size(609, 139);
            this.findResults1Control.TabIndex = 0;
            this.documentationDock.Controls.Add(this.documentationControl);
            this.documentationDock.Guid = new System.Guid("7d68f774-8729-40ae-979c-c705a8c2941d");
            this.documentationDock.Location = new System.Drawing.Point(0, 0);
            this.documentationDock.Name = "documentationDock";
            this.documentationDock.Size = new System.Drawing.Size(609, 139);
            this.documentationDock.TabImage = global::Zenranix.Modeler.Properties.Resources.comment;
            this.documentationDock.TabIndex = 5;
            this.documentationDock.Text = "Documentation";
            this.documentationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentationControl.Location = new System.Drawing.Point(0, 0);
            this.documentationControl.Margin = new System.Windows.Forms.Padding(4);
            this.documentationControl.Name = "documentationControl";
            this.documentationControl.Size = new System.Drawing.Size(609, 139);
            this.documentationControl.TabIndex = 0;
            this.consoleDock.Controls.Add(this.consoleControl);
            this.consoleDock.Guid = new System.Guid("60612ce5-c705-4368-ae7b-d5275a803ae6");
            this.consoleDock.Location = new System.Drawing.Point(0, 0);
            this.consoleDock.Name = "consoleDock";
            this.consoleDock.Size = new System.Drawing.Size(609, 139);
            this.consoleDock.TabImage = global::Zenranix.Modeler.Properties.Resources.application_xp_terminal;
            this.consoleDock.TabIndex = 5;
            this.consoleDock.Text = "Console";
            this.consoleDock.Visible = false;
            this.consoleControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.consoleControl.Location = new System.Drawing.Point(0, 0);
            this.consoleControl.Margin = new System.Windows.Forms.Padding(4);
            this.consoleControl.Name = "consoleControl";
            this.consoleControl.Size = new System.Drawing.Size(609, 139);
            this.consoleControl.TabIndex = 0;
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
            this.mnuDeveloperPortal,
            this.mnuAppStore,
            this.mnuLaunchpad});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.ShowItemToolTips = true;
            this.menuStrip.Size = new System.Drawing.Size(1150, 24);
            this.menuStrip.SuppressHighlighting = false;
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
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
            this.mnuNew.Image = global::Zenranix.Modeler.Properties.Resources.New;
            this.mnuNew.Name = "mnuNew";
            this.mnuNew.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control;
            this.mnuNew.Size = new System.Drawing.Size(227, 22);
            this.mnuNew.Text = "&New Document...";
            this.mnuNew.Click += new System.EventHandler(this.mnuNewDocument_Click);
            this.mnuNewProject.Image = global::Zenranix.Modeler.Properties.Resources.Project;
            this.mnuNewProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuNewProject.Name = "mnuNewProject";
            this.mnuNewProject.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mnuNewProject.Size = new System.Drawing.Size(227, 22);
            this.mnuNewProject.Text = "New &Project...";
            this.mnuNewProject.Click += new System.EventHandler(this.mnuNewProject_Click);
            this.mnuOpenProject.Image = global::Zenranix.Modeler.Properties.Resources.open_document_16_h;
            this.mnuOpenProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuOpenProject.Name = "mnuOpenProject";
            this.mnuOpenProject.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mnuOpenProject.Size = new System.Drawing.Size(227, 22);
            this.mnuOpenProject.Text = "&Open Project...";
            this.mnuOpenProject.Click += new System.EventHandler(this.mnuOpenProject_Click);
            this.mnuRecentProjects.Name = "mnuRecentProjects";
            this.mnuRecentProjects.Size = new System.Drawing.Size(227, 22);
            this.mnuRecentProjects.Text = "Recent Projects";
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(224, 6);
            this.mnuSave.Image = ((System.Drawing.Image)(resources.GetObject("mnuSave.Image")));
            this.mnuSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.ShortcutKeys = System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control;
            this.mnuSave.Size = new System.Drawing.Size(227, 22);
            this.mnuSave.Text = "&Save";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            this.mnuSaveAll.Image = global::Zenranix.Modeler.Properties.Resources.disk_multiple;
            this.mnuSaveAll.Name = "mnuSaveAll";
            this.mnuSaveAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mnuSaveAll.Size = new System.Drawing.Size(227, 22);
            this.mnuSaveAll.Text = "Save &All";
            this.mnuSaveAll.Click += new System.EventHandler(this.mnuSaveAll_Click);
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.ShortcutKeys = System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control;
            this.mnuClose.Size = new System.Drawing.Size(227, 22);
            this.mnuClose.Text = "&Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            this.mnuCloseAll.Name = "mnuCloseAll";
            this.mnuCloseAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mnuCloseAll.Size = new System.Drawing.Size(227, 22);
            this.mnuCloseAll.Text = "Close All";
            this.mnuCloseAll.Click += new System.EventHandler(this.mnuCloseAll_Click);
            this.mnuCloseProject.Name = "mnuCloseProject";
            this.mnuCloseProject.Size = new System.Drawing.Size(227, 22);
            this.mnuCloseProject.Text = "Close Project";
            this.mnuCloseProject.Click += new System.EventHandler(this.mnuCloseProject_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(224, 6);
            this.mnuExportAsImage.Image = global::Zenranix.Modeler.Properties.Resources.picture_save;
            this.mnuExportAsImage.Name = "mnuExportAsImage";
            this.mnuExportAsImage.Size = new System.Drawing.Size(227, 22);
            this.mnuExportAsImage.Text = "Export as Image...";
            this.mnuExportAsImage.Click += new System.EventHandler(this.mnuExportAsImage_Click);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(224, 6);
            this.mnuCreateProjectPackage.Name = "mnuCreateProjectPackage";
            this.mnuCreateProjectPackage.Size = new System.Drawing.Size(227, 22);
            this.mnuCreateProjectPackage.Text = "Export Project Package...";
            this.mnuCreateProjectPackage.Click += new System.EventHandler(this.mnuCreateProjectPackage_Click);
            this.mnuImportProjectPackage.Name = "mnuImportProjectPackage";
            this.mnuImportProjectPackage.Size = new System.Drawing.Size(227, 22);
            this.mnuImportProjectPackage.Text = "Import Project Package...";
            this.mnuImportProjectPackage.Click += new System.EventHandler(this.mnuImportProjectPackage_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(224, 6);
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(227, 22);
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuUndo,
            this.mnuRedo,
            this.toolStripSeparator4,
            this.mnuCut,
            this.mnuCopy,
            this.mnuPaste,
            this.mnuDelete,
            this.toolStripMenuItem4,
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
            this.mnuUndo.Image = global::Zenranix.Modeler.Properties.Resources.undo_16;
            this.mnuUndo.Name = "mnuUndo";
            this.mnuUndo.ShortcutKeys = System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control;
            this.mnuUndo.Size = new System.Drawing.Size(234, 22);
            this.mnuUndo.Text = "&Undo";
            this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
            this.mnuRedo.Image = global::Zenranix.Modeler.Properties.Resources.redo_16;
            this.mnuRedo.Name = "mnuRedo";
            this.mnuRedo.ShortcutKeys = System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control;
            this.mnuRedo.Size = new System.Drawing.Size(234, 22);
            this.mnuRedo.Text = "&Redo";
            this.mnuRedo.Click += new System.EventHandler(this.mnuRedo_Click);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(231, 6);
            this.mnuCut.Image = global::Zenranix.Modeler.Properties.Resources.Cut;
            this.mnuCut.Name = "mnuCut";
            this.mnuCut.ShortcutKeys = System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control;
            this.mnuCut.Size = new System.Drawing.Size(234, 22);
            this.mnuCut.Text = "Cu&t";
            this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
            this.mnuCopy.Image = global::Zenranix.Modeler.Properties.Resources.Copy;
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.mnuCopy.Size = new System.Drawing.Size(234, 22);
            this.mnuCopy.Text = "&Copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            this.mnuPaste.Image = global::Zenranix.Modeler.Properties.Resources.Paste;
            this.mnuPaste.Name = "mnuPaste";
            this.mnuPaste.ShortcutKeys = System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control;
            this.mnuPaste.Size = new System.Drawing.Size(234, 22);
            this.mnuPaste.Text = "&Paste";
            this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            this.mnuDelete.Image = global::Zenranix.Modeler.Properties.Resources.Delete;
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.mnuDelete.Size = new System.Drawing.Size(234, 22);
            this.mnuDelete.Text = "&Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(231, 6);
            this.mnuFind.Image = global::Zenranix.Modeler.Properties.Resources.Find;
            this.mnuFind.Name = "mnuFind";
            this.mnuFind.ShortcutKeys = System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control;
            this.mnuFind.Size = new System.Drawing.Size(234, 22);
            this.mnuFind.Text = "&Find...";
            this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
            this.mnuFindAdvanced.Name = "mnuFindAdvanced";
            this.mnuFindAdvanced.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mnuFindAdvanced.Size = new System.Drawing.Size(234, 22);
            this.mnuFindAdvanced.Text = "Find &Advanced...";
            this.mnuFindAdvanced.Click += new System.EventHandler(this.mnuFindAdvanced_Click);
            this.mnuNextFindResult.Name = "mnuNextFindResult";
            this.mnuNextFindResult.ShortcutKeyDisplayString = "F3";
            this.mnuNextFindResult.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.mnuNextFindResult.Size = new System.Drawing.Size(234, 22);
            this.mnuNextFindResult.Text = "Next Find Result";
            this.mnuNextFindResult.Click += new System.EventHandler(this.nextFindResultToolStripMenuItem_Click);
            this.mnuPreviousFindResult.Name = "mnuPreviousFindResult";
            this.mnuPreviousFindResult.ShortcutKeyDisplayString = "Shift+F3";
            this.mnuPreviousFindResult.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift)));
            this.mnuPreviousFindResult.Size = new System.Drawing.Size(234, 22);
            this.mnuPreviousFindResult.Text = "Previous Find Result";
            this.mnuPreviousFindResult.Click += new System.EventHandler(this.previousFindResultToolStripMenuItem_Click);
            this.mnuGoToDocument.Name = "mnuGoToDocument";
            this.mnuGoToDocument.ShortcutKeys = System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control;
            this.mnuGoToDocument.Size = new System.Drawing.Size(234, 22);
            this.mnuGoToDocument.Text = "Go to...";
            this.mnuGoToDocument.Click += new System.EventHandler(this.mnuGoToDocument_Click);
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(231, 6);
            this.mnuNextError.Name = "mnuNextError";
            this.mnuNextError.ShortcutKeys = System.Windows.Forms.Keys.F8;
            this.mnuNextError.Size = new System.Drawing.Size(234, 22);
            this.mnuNextError.Text = "Next Error";
            this.mnuNextError.Click += new System.EventHandler(this.mnuNextError_Click);
            this.mnuPreviousError.Name = "mnuPreviousError";
            this.mnuPreviousError.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F8 | System.Windows.Forms.Keys.Shift)));
            this.mnuPreviousError.Size = new System.Drawing.Size(234, 22);
            this.mnuPreviousError.Text = "Previous Error";
            this.mnuPreviousError.Click += new System.EventHandler(this.mnuPreviousError_Click);
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(231, 6);
            this.mnuPreferences.Name = "mnuPreferences";
            this.mnuPreferences.Size = new System.Drawing.Size(234, 22);
            this.mnuPreferences.Text = "Pr&eferences...";
            this.mnuPreferences.Click += new System.EventHandler(this.mnuPreferences_Click);
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuStartPage,
            this.toolStripMenuItem12,
            this.mnuViewChanges,
            this.mnuViewConnector,
            this.mnuViewConsole,
            this.mnuViewDocumentation,
            this.mnuViewErrorList,
            this.mnuViewFindResults1,
            this.mnuViewFindResults2,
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
            this.mnuStartPage.Image = global::Zenranix.Modeler.Properties.Resources.startpage;
            this.mnuStartPage.Name = "mnuStartPage";
            this.mnuStartPage.Size = new System.Drawing.Size(161, 22);
            this.mnuStartPage.Text = "&Start Page";
            this.mnuStartPage.Click += new System.EventHandler(this.mnuStartPage_Click);
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(158, 6);
            this.mnuViewChanges.Image = global::Zenranix.Modeler.Properties.Resources.versionControl;
            this.mnuViewChanges.Name = "mnuViewChanges";
            this.mnuViewChanges.Size = new System.Drawing.Size(161, 22);
            this.mnuViewChanges.Text = "C&hanges";
            this.mnuViewChanges.Click += new System.EventHandler(this.mnuViewChanges_Click);
            this.mnuViewConnector.Image = global::Zenranix.Modeler.Properties.Resources.attach;
            this.mnuViewConnector.Name = "mnuViewConnector";
            this.mnuViewConnector.Size = new System.Drawing.Size(161, 22);
            this.mnuViewConnector.Text = "&Connector";
            this.mnuViewConnector.Click += new System.EventHandler(this.mnuViewConnector_Click);
            this.mnuViewConsole.Image = global::Zenranix.Modeler.Properties.Resources.application_xp_terminal;
            this.mnuViewConsole.Name = "mnuViewConsole";
            this.mnuViewConsole.Size = new System.Drawing.Size(161, 22);
            this.mnuViewConsole.Text = "C&onsole";
            this.mnuViewConsole.Click += new System.EventHandler(this.mnuViewConsole_Click);
            this.mnuViewDocumentation.Image = global::Zenranix.Modeler.Properties.Resources.comment;
            this.mnuViewDocumentation.Name = "mnuViewDocumentation";
            this.mnuViewDocumentation.Size = new System.Drawing.Size(161, 22);
            this.mnuViewDocumentation.Text = "&Documentation";
            this.mnuViewDocumentation.Click += new System.EventHandler(this.mnuViewDocumentation_Click);
            this.mnuViewErrorList.Image = global::Zenranix.Modeler.Properties.Resources.errorlist;
            this.mnuViewErrorList.Name = "mnuViewErrorList";
            this.mnuViewErrorList.Size = new System.Drawing.Size(161, 22);
            this.mnuViewErrorList.Text = "&Error List";
            this.mnuViewErrorList.Click += new System.EventHandler(this.mnuViewErrorList_Click);
            this.mnuViewFindResults1.Image = global::Zenranix.Modeler.Properties.Resources.FindAllReferences;
            this.mnuViewFindResults1.Name = "mnuViewFindResults1";
            this.mnuViewFindResults1.Size = new System.Drawing.Size(161, 22);
            this.mnuViewFindResults1.Text = "&Find Results 1";
            this.mnuViewFindResults1.Click += new System.EventHandler(this.mnuViewFindResults1_Click);
            this.mnuViewFindResults2.Image = global::Zenranix.Modeler.Properties.Resources.FindAllReferences;
            this.mnuViewFindResults2.Name = "mnuViewFindResults2";
            this.mnuViewFindResults2.Size = new System.Drawing.Size(161, 22);
            this.mnuViewFindResults2.Text = "F&ind Results 2";
            this.mnuViewFindResults2.Click += new System.EventHandler(this.mnuViewFindResults2_Click);
            this.mnuViewProjectExplorer.Image = global::Zenranix.Modeler.Properties.Resources.folder_explore;
            this.mnuViewProjectExplorer.Name = "mnuViewProjectExplorer";
            this.mnuViewProjectExplorer.Size = new System.Drawing.Size(161, 22);
            this.mnuViewProjectExplorer.Text = "P&roject Explorer";
            this.mnuViewProjectExplorer.Click += new System.EventHandler(this.mnuViewProjectExplorer_Click);
            this.mnuViewProperties.Image = global::Zenranix.Modeler.Properties.Resources.properties_active;
            this.mnuViewProperties.Name = "mnuViewProperties";
            this.mnuViewProperties.Size = new System.Drawing.Size(161, 22);
            this.mnuViewProperties.Text = "&Properties";
            this.mnuViewProperties.Click += new System.EventHandler(this.mnuViewProperties_Click);
            this.mnuViewStories.Image = global::Zenranix.Modeler.Properties.Resources.sprintr_icon_16;
            this.mnuViewStories.Name = "mnuViewStories";
            this.mnuViewStories.Size = new System.Drawing.Size(161, 22);
            this.mnuViewStories.Text = "Sto&ries";
            this.mnuViewStories.Click += new System.EventHandler(this.mnuViewStories_Click);
            this.mnuViewToolbox.Image = global::Zenranix.Modeler.Properties.Resources.wrench;
            this.mnuViewToolbox.Name = "mnuViewToolbox";
            this.mnuViewToolbox.Size = new System.Drawing.Size(161, 22);
            this.mnuViewToolbox.Text = "&Toolbox";
            this.mnuViewToolbox.Click += new System.EventHandler(this.mnuViewToolbox_Click);
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(158, 6);
            this.debuggerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewBreakpoints,
            this.mnuViewDebugger,
            this.mnuViewVariables});
            this.debuggerToolStripMenuItem.Name = "debuggerToolStripMenuItem";
            this.debuggerToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.debuggerToolStripMenuItem.Text = "Debug Windows";
            this.mnuViewBreakpoints.Image = global::Zenranix.Modeler.Properties.Resources.Breakpoint;
            this.mnuViewBreakpoints.Name = "mnuViewBreakpoints";
            this.mnuViewBreakpoints.Size = new System.Drawing.Size(136, 22);
            this.mnuViewBreakpoints.Text = "&Breakpoints";
            this.mnuViewBreakpoints.Click += new System.EventHandler(this.mnuViewBreakpoints_Click);
            this.mnuViewDebugger.Image = global::Zenranix.Modeler.Properties.Resources.Debugger;
            this.mnuViewDebugger.Name = "mnuViewDebugger";
            this.mnuViewDebugger.Size = new System.Drawing.Size(136, 22);
            this.mnuViewDebugger.Text = "Debu&gger";
            this.mnuViewDebugger.Click += new System.EventHandler(this.mnuViewDebugger_Click);
            this.mnuViewVariables.Image = global::Zenranix.Modeler.Properties.Resources.DebuggerVariables;
            this.mnuViewVariables.Name = "mnuViewVariables";
            this.mnuViewVariables.Size = new System.Drawing.Size(136, 22);
            this.mnuViewVariables.Text = "&Variables";
            this.mnuViewVariables.Click += new System.EventHandler(this.mnuViewVariables_Click);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(158, 6);
            this.mnuFullscreen.Image = global::Zenranix.Modeler.Properties.Resources.fullscreen;
            this.mnuFullscreen.Name = "mnuFullscreen";
            this.mnuFullscreen.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.mnuFullscreen.Size = new System.Drawing.Size(161, 22);
            this.mnuFullscreen.Text = "F&ull Screen";
            this.mnuFullscreen.Click += new System.EventHandler(this.mnuFullScreen_Click);
            this.mnuResetLayout.Name = "mnuResetLayout";
            this.mnuResetLayout.Size = new System.Drawing.Size(161, 22);
            this.mnuResetLayout.Text = "Reset Layout...";
            this.mnuResetLayout.Click += new System.EventHandler(this.mnuResetLayout_Click);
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
            this.mnuSyncProjectDirectory.Image = global::Zenranix.Modeler.Properties.Resources.Dependencies;
            this.mnuSyncProjectDirectory.Name = "mnuSyncProjectDirectory";
            this.mnuSyncProjectDirectory.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.mnuSyncProjectDirectory.Size = new System.Drawing.Size(280, 22);
            this.mnuSyncProjectDirectory.Text = "Synchronize &Project Directory";
            this.mnuSyncProjectDirectory.Click += new System.EventHandler(this.mnuSyncPluginDirectory_Click);
            this.mnuShowProjectDirectoryInExplorer.Image = global::Zenranix.Modeler.Properties.Resources.folder_explore;
            this.mnuShowProjectDirectoryInExplorer.Name = "mnuShowProjectDirectoryInExplorer";
            this.mnuShowProjectDirectoryInExplorer.Size = new System.Drawing.Size(280, 22);
            this.mnuShowProjectDirectoryInExplorer.Text = "Show Project Directory in &Explorer";
            this.mnuShowProjectDirectoryInExplorer.Click += new System.EventHandler(this.mnuShowProjectDirectoryInExplorer_Click);
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(277, 6);
            this.mnuDeployProject.Image = global::Zenranix.Modeler.Properties.Resources.deploy;
            this.mnuDeployProject.Name = "mnuDeployProject";
            this.mnuDeployProject.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.mnuDeployProject.Size = new System.Drawing.Size(280, 22);
            this.mnuDeployProject.Text = "&Deploy for Eclipse";
            this.mnuDeployProject.Click += new System.EventHandler(this.mnuDeploy_Click);
            this.mnuCreateDeploymentArchive.Image = global::Zenranix.Modeler.Properties.Resources.deploymentArchive;
            this.mnuCreateDeploymentArchive.Name = "mnuCreateDeploymentArchive";
            this.mnuCreateDeploymentArchive.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.mnuCreateDeploymentArchive.Size = new System.Drawing.Size(280, 22);
            this.mnuCreateDeploymentArchive.Text = "Create Deployment P&ackage...";
            this.mnuCreateDeploymentArchive.Click += new System.EventHandler(this.mnuCreateDeploymentArchive_Click);
            this.mnuCleanDeploymentDirectory.Image = global::Zenranix.Modeler.Properties.Resources.CleanDeploymentDir;
            this.mnuCleanDeploymentDirectory.Name = "mnuCleanDeploymentDirectory";
            this.mnuCleanDeploymentDirectory.Size = new System.Drawing.Size(280, 22);
            this.mnuCleanDeploymentDirectory.Text = "&Clean Deployment Directory";
            this.mnuCleanDeploymentDirectory.Click += new System.EventHandler(this.mnuCleanDeploymentDirectory_Click);
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(277, 6);
            this.mnuDeployToCloud.Image = global::Zenranix.Modeler.Properties.Resources.CloudPortalDeploy;
            this.mnuDeployToCloud.Name = "mnuDeployToCloud";
            this.mnuDeployToCloud.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F5 | System.Windows.Forms.Keys.Control)));
            this.mnuDeployToCloud.Size = new System.Drawing.Size(280, 22);
            this.mnuDeployToCloud.Text = "Deploy to licensed c&loud node";
            this.mnuDeployToCloud.Click += new System.EventHandler(this.mnuDeployToCloud_Click);
            this.runMenu.Name = "runMenu";
            this.runMenu.Size = new System.Drawing.Size(40, 20);
            this.runMenu.Text = "&Run";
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
            this.mnuTeamUpdate.Image = global::Zenranix.Modeler.Properties.Resources.RevUpdate;
            this.mnuTeamUpdate.Name = "mnuTeamUpdate";
            this.mnuTeamUpdate.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamUpdate.Text = "&Update";
            this.mnuTeamUpdate.Click += new System.EventHandler(this.mnuTeamUpdate_Click);
            this.mnuTeamCommit.Image = global::Zenranix.Modeler.Properties.Resources.RevCommit;
            this.mnuTeamCommit.Name = "mnuTeamCommit";
            this.mnuTeamCommit.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamCommit.Text = "&Commit...";
            this.mnuTeamCommit.Click += new System.EventHandler(this.mnuTeamCommit_Click);
            this.mnuTeamShowChangesOnDisk.Image = global::Zenranix.Modeler.Properties.Resources.RevChangesOnDisk;
            this.mnuTeamShowChangesOnDisk.Name = "mnuTeamShowChangesOnDisk";
            this.mnuTeamShowChangesOnDisk.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamShowChangesOnDisk.Text = "Show changes on d&isk";
            this.mnuTeamShowChangesOnDisk.Click += new System.EventHandler(this.mnuShowChangesOnDisk_Click);
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(231, 6);
            this.mnuTeamHistory.Image = global::Zenranix.Modeler.Properties.Resources.RevHistory;
            this.mnuTeamHistory.Name = "mnuTeamHistory";
            this.mnuTeamHistory.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamHistory.Text = "&History";
            this.mnuTeamHistory.Click += new System.EventHandler(this.mnuTeamHistory_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(231, 6);
            this.mnuTeamCheckout.Name = "mnuTeamCheckout";
            this.mnuTeamCheckout.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamCheckout.Text = "&Download from Team Server...";
            this.mnuTeamCheckout.Click += new System.EventHandler(this.mnuTeamCheckout_Click);
            this.mnuTeamImport.Name = "mnuTeamImport";
            this.mnuTeamImport.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamImport.Text = "U&pload to Team Server...";
            this.mnuTeamImport.Click += new System.EventHandler(this.mnuTeamImport_Click);
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(231, 6);
            this.mnuTeamBranchManager.Image = global::Zenranix.Modeler.Properties.Resources.RevBranch;
            this.mnuTeamBranchManager.Name = "mnuTeamBranchManager";
            this.mnuTeamBranchManager.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamBranchManager.Text = "Manage &branch lines...";
            this.mnuTeamBranchManager.Click += new System.EventHandler(this.mnuTeamBranch_Click);
            this.mnuTeamMerge.Image = global::Zenranix.Modeler.Properties.Resources.RevMerge;
            this.mnuTeamMerge.Name = "mnuTeamMerge";
            this.mnuTeamMerge.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamMerge.Text = "&Merge changes here...";
            this.mnuTeamMerge.Click += new System.EventHandler(this.mnuTeamMerge_Click);
            this.mnuTeamReverseMerge.Name = "mnuTeamReverseMerge";
            this.mnuTeamReverseMerge.Size = new System.Drawing.Size(234, 22);
            this.mnuTeamReverseMerge.Text = "Reverse merge changes...";
            this.mnuTeamReverseMerge.Click += new System.EventHandler(this.mnuRevertCommittedChanges_Click);
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(231, 6);
            this.mnuAddDataSnapshot.Name = "mnuAddDataSnapshot";
            this.mnuAddDataSnapshot.Size = new System.Drawing.Size(234, 22);
            this.mnuAddDataSnapshot.Text = "Add snapshot of data";
            this.mnuAddDataSnapshot.Click += new System.EventHandler(this.mnuAddDataSnapshot_Click);
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBatchReplace,
            this.mnuBatchTranslate,
            this.mnuLanguageOperations});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            this.mnuBatchReplace.Image = global::Zenranix.Modeler.Properties.Resources.rename;
            this.mnuBatchReplace.Name = "mnuBatchReplace";
            this.mnuBatchReplace.Size = new System.Drawing.Size(196, 22);
            this.mnuBatchReplace.Text = "Batc&h Replace...";
            this.mnuBatchReplace.Click += new System.EventHandler(this.mnuBatchReplace_Click);
            this.mnuBatchTranslate.Image = global::Zenranix.Modeler.Properties.Resources.translate;
            this.mnuBatchTranslate.Name = "mnuBatchTranslate";
            this.mnuBatchTranslate.Size = new System.Drawing.Size(196, 22);
            this.mnuBatchTranslate.Text = "&Batch Translate...";
            this.mnuBatchTranslate.Click += new System.EventHandler(this.mnuBatchTranslate_Click);
            this.mnuLanguageOperations.Name = "mnuLanguageOperations";
            this.mnuLanguageOperations.Size = new System.Drawing.Size(196, 22);
            this.mnuLanguageOperations.Text = "Language Operations...";
            this.mnuLanguageOperations.Click += new System.EventHandler(this.mnuLanguageOperations_Click);
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpHelp,
            this.mnuHelpContents,
            this.toolStripMenuItem5,
            this.mnuGettingStarted,
            this.mnuAskAQuestion,
            this.toolStripMenuItem15,
            this.mnuOpenLogFileDirectory,
            this.toolStripMenuItem6,
            this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = "&Help";
            this.mnuHelpHelp.Name = "mnuHelpHelp";
            this.mnuHelpHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.mnuHelpHelp.Size = new System.Drawing.Size(244, 22);
            this.mnuHelpHelp.Text = "&Help";
            this.mnuHelpHelp.Click += new System.EventHandler(this.mnuHelpHelp_Click);
            this.mnuHelpContents.Name = "mnuHelpContents";
            this.mnuHelpContents.Size = new System.Drawing.Size(244, 22);
            this.mnuHelpContents.Text = "Help &Contents";
            this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(241, 6);
            this.mnuGettingStarted.Name = "mnuGettingStarted";
            this.mnuGettingStarted.Size = new System.Drawing.Size(244, 22);
            this.mnuGettingStarted.Text = "Get &Started";
            this.mnuGettingStarted.Click += new System.EventHandler(this.mnuGettingStarted_Click);
            this.mnuAskAQuestion.Name = "mnuAskAQuestion";
            this.mnuAskAQuestion.Size = new System.Drawing.Size(244, 22);
            this.mnuAskAQuestion.Text = "Ask a &Question";
            this.mnuAskAQuestion.Click += new System.EventHandler(this.mnuAskAQuestion_Click);
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(241, 6);
            this.mnuOpenLogFileDirectory.Name = "mnuOpenLogFileDirectory";
            this.mnuOpenLogFileDirectory.Size = new System.Drawing.Size(244, 22);
            this.mnuOpenLogFileDirectory.Text = "Open log file directory";
            this.mnuOpenLogFileDirectory.Click += new System.EventHandler(this.mnuOpenLogFileDirectory_Click);
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(241, 6);
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(244, 22);
            this.mnuAbout.Text = "&About Zenranix Business Modeler";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            this.mnuMxID.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuMxID.Name = "mnuMxID";
            this.mnuMxID.Size = new System.Drawing.Size(99, 20);
            this.mnuMxID.Text = "Sign in to &MxID";
            this.mnuMxID.Click += new System.EventHandler(this.mnuMxID_Click);
            this.mnuMxIDUserName.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuMxIDUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.mnuMxIDUserName.Name = "mnuMxIDUserName";
            this.mnuMxIDUserName.Size = new System.Drawing.Size(141, 20);
            this.mnuMxIDUserName.Text = "username@account.example";
            this.mnuMxIDUserName.ToolTipText = "Open the user profile on the Zenranix App Platform";
            this.mnuMxIDUserName.Click += new System.EventHandler(this.mnuMxIDUserName_Click);
            this.mnuDeveloperPortal.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuDeveloperPortal.Image = global::Zenranix.Modeler.Properties.Resources.DeveloperPortal;
            this.mnuDeveloperPortal.Name = "mnuDeveloperPortal";
            this.mnuDeveloperPortal.Size = new System.Drawing.Size(122, 20);
            this.mnuDeveloperPortal.Text = "Developer Portal";
            this.mnuDeveloperPortal.Click += new System.EventHandler(this.mnuDeveloperPortal_Click);
            this.mnuAppStore.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuAppStore.Image = global::Zenranix.Modeler.Properties.Resources.cart;
            this.mnuAppStore.Name = "mnuAppStore";
            this.mnuAppStore.Size = new System.Drawing.Size(87, 20);
            this.mnuAppStore.Text = "App Store";
            this.mnuAppStore.Click += new System.EventHandler(this.mnuAppStore_Click);
            this.mnuLaunchpad.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuLaunchpad.Image = global::Zenranix.Modeler.Properties.Resources.Launchpad;
            this.mnuLaunchpad.Name = "mnuLaunchpad";
            this.mnuLaunchpad.Size = new System.Drawing.Size(94, 20);
            this.mnuLaunchpad.Text = "Launchpad";
            this.mnuLaunchpad.Click += new System.EventHandler(this.mnuLaunchpad_Click);
            this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.progressBar});
            this.statusStrip.Location = new System.Drawing.Point(0, 642);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1150, 22);
            this.statusStrip.TabIndex = 13;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(1135, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.Text = "Ready";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.Visible = false;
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
            this.dockContainer2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockContainer2.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Vertical, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(622F, 184F), new TD.SandDock.DockControl[] {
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
            this.dockContainer2.Location = new System.Drawing.Point(275, 454);
            this.dockContainer2.Manager = this.sandDockManager;
            this.dockContainer2.Name = "dockContainer2";
            this.dockContainer2.Size = new System.Drawing.Size(609, 188);
            this.dockContainer2.TabIndex = 16;
            this.storiesDock.Controls.Add(this.storiesControl);
            this.storiesDock.Guid = new System.Guid("e701c198-9799-4cda-aae7-909ad5b158a3");
            this.storiesDock.Location = new System.Drawing.Point(0, 25);
            this.storiesDock.Name = "storiesDock";
            this.storiesDock.Size = new System.Drawing.Size(609, 139);
            this.storiesDock.TabImage = global::Zenranix.Modeler.Properties.Resources.sprintr_icon_16;
            this.storiesDock.TabIndex = 6;
            this.storiesDock.Text = "Stories";
            this.storiesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.storiesControl.Location = new System.Drawing.Point(0, 0);
            this.storiesControl.Name = "storiesControl";
            this.storiesControl.Size = new System.Drawing.Size(609, 139);
            this.storiesControl.TabIndex = 0;
            this.changesDock.Controls.Add(this.revStatusControl);
            this.changesDock.Guid = new System.Guid("05e9562d-c481-45fb-ade9-4d7f3beef307");
            this.changesDock.Location = new System.Drawing.Point(0, 0);
            this.changesDock.Name = "changesDock";
            this.changesDock.Size = new System.Drawing.Size(609, 139);
            this.changesDock.TabImage = global::Zenranix.Modeler.Properties.Resources.versionControl;
            this.changesDock.TabIndex = 6;
            this.changesDock.Text = "Changes";
            this.revStatusControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.revStatusControl.Location = new System.Drawing.Point(0, 0);
            this.revStatusControl.Name = "revStatusControl";
            this.revStatusControl.Size = new System.Drawing.Size(609, 139);
            this.revStatusControl.TabIndex = 0;
            this.findResults2Dock.Controls.Add(this.findResults2Control);
            this.findResults2Dock.Guid = new System.Guid("f78a4291-33a8-4edd-af36-5cc705739a3b");
            this.findResults2Dock.Location = new System.Drawing.Point(0, 0);
            this.findResults2Dock.Name = "findResults2Dock";
            this.findResults2Dock.Size = new System.Drawing.Size(609, 139);
            this.findResults2Dock.TabImage = global::Zenranix.Modeler.Properties.Resources.FindAllReferences;
            this.findResults2Dock.TabIndex = 6;
            this.findResults2Dock.Text = "Find Results 2";
            this.findResults2Dock.Visible = false;
            this.findResults2Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.findResults2Control.Location = new System.Drawing.Point(0, 0);
            this.findResults2Control.Name = "findResults2Control";
            this.findResults2Control.Size = new System.Drawing.Size(609, 139);
            this.findResults2Control.TabIndex = 0;
            this.breakPointsDock.Controls.Add(this.breakpointsControl);
            this.breakPointsDock.Guid = new System.Guid("b462efd3-d444-41f0-bfac-e281ab70c06d");
            this.breakPointsDock.Location = new System.Drawing.Point(0, 0);
            this.breakPointsDock.Name = "breakPointsDock";
            this.breakPointsDock.Size = new System.Drawing.Size(609, 139);
            this.breakPointsDock.TabImage = global::Zenranix.Modeler.Properties.Resources.Breakpoint;
            this.breakPointsDock.TabIndex = 6;
            this.breakPointsDock.Text = "Breakpoints";
            this.breakPointsDock.Visible = false;
            this.breakpointsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.breakpointsControl.Location = new System.Drawing.Point(0, 0);
            this.breakpointsControl.Margin = new System.Windows.Forms.Padding(4);
            this.breakpointsControl.Name = "breakpointsControl";
            this.breakpointsControl.Size = new System.Drawing.Size(609, 139);
            this.breakpointsControl.TabIndex = 0;
            this.debuggerDock.Controls.Add(this.debuggerControl);
            this.debuggerDock.Guid = new System.Guid("8ab20f38-d1ce-4176-90a3-2c704f020a3a");
            this.debuggerDock.Location = new System.Drawing.Point(0, 0);
            this.debuggerDock.Name = "debuggerDock";
            this.debuggerDock.Size = new System.Drawing.Size(609, 139);
            this.debuggerDock.TabImage = global::Zenranix.Modeler.Properties.Resources.Debugger;
            this.debuggerDock.TabIndex = 6;
            this.debuggerDock.Text = "Debugger";
            this.debuggerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.debuggerControl.Location = new System.Drawing.Point(0, 0);
            this.debuggerControl.Name = "debuggerControl";
            this.debuggerControl.Size = new System.Drawing.Size(609, 139);
            this.debuggerControl.TabIndex = 0;
            this.dockContainer3.ContentSize = 271;
            this.dockContainer3.Controls.Add(this.projectExplorerDock);
            this.dockContainer3.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockContainer3.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 400F), new TD.SandDock.DockControl[] {
                        this.projectExplorerDock}, this.projectExplorerDock)});
            this.dockContainer3.Location = new System.Drawing.Point(0, 49);
            this.dockContainer3.Manager = this.sandDockManager;
            this.dockContainer3.Name = "dockContainer3";
            this.dockContainer3.Size = new System.Drawing.Size(275, 593);
            this.dockContainer3.TabIndex = 15;
            this.projectExplorerDock.Controls.Add(this.projectExplorerControl);
            this.projectExplorerDock.Guid = new System.Guid("59952664-a970-4b52-b49b-e9c7c83191ea");
            this.projectExplorerDock.Location = new System.Drawing.Point(0, 21);
            this.projectExplorerDock.Margin = new System.Windows.Forms.Padding(4);
            this.projectExplorerDock.Name = "projectExplorerDock";
            this.projectExplorerDock.Size = new System.Drawing.Size(271, 548);
            this.projectExplorerDock.TabImage = global::Zenranix.Modeler.Properties.Resources.folder_explore;
            this.projectExplorerDock.TabIndex = 5;
            this.projectExplorerDock.Text = "Project Explorer";
            this.projectExplorerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectExplorerControl.Location = new System.Drawing.Point(0, 0);
            this.projectExplorerControl.Name = "projectExplorerControl";
            this.projectExplorerControl.Size = new System.Drawing.Size(271, 548);
            this.projectExplorerControl.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.ClientSize = new System.Drawing.Size(1150, 664);
            this.Controls.Add(this.dockContainer2);
            this.Controls.Add(dockContainer1);
            this.Controls.Add(this.dockContainer3);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.strpGeneral);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "WindowsGUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Title is set in constructor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainGUI_FormClosing);
            this.Shown += new System.EventHandler(this.WindowsGUI_Shown);
            dockContainer1.ResumeLayout(false);
            this.propertiesDock.ResumeLayout(false);
            this.toolboxDock.ResumeLayout(false);
            this.connectorDock.ResumeLayout(false);
            this.variablesDock.ResumeLayout(false);
            this.errorsDock.ResumeLayout(false);
            this.strpGeneral.ResumeLayout(false);
            this.strpGeneral.PerformLayout();
            this.findResults1Dock.ResumeLayout(false);
            this.documentationDock.ResumeLayout(false);
            this.consoleDock.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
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
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Zenranix.Modeler.Utility.MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuNewProject;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenProject;
        private System.Windows.Forms.ToolStripMenuItem mnuSave;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private Zenranix.Modeler.Utility.ToolStripEx strpGeneral;
        private System.Windows.Forms.ToolStripButton btnNewDocument;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem mnuCloseProject;
        private TD.SandDock.SandDockManager sandDockManager;
        private System.Windows.Forms.ToolStripButton btnUndo;
        private System.Windows.Forms.ToolStripButton btnRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuUndo;
        private System.Windows.Forms.ToolStripMenuItem mnuRedo;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.ToolStripButton btnExportAsImage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuCut;
        private System.Windows.Forms.ToolStripMenuItem mnuCopy;
        private System.Windows.Forms.ToolStripMenuItem mnuPaste;
        private System.Windows.Forms.ToolStripButton btnCut;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripButton btnSaveAll;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAll;
        private System.Windows.Forms.ToolStripMenuItem mnuCloseAll;
        private System.Windows.Forms.ToolStripMenuItem mnuRecentProjects;
        private System.Windows.Forms.ToolStripMenuItem mnuExportAsImage;
        private System.Windows.Forms.ToolStripMenuItem mnuProject;
        private System.Windows.Forms.ToolStripMenuItem mnuDeployProject;
        private System.Windows.Forms.ToolStripComboBox cmbLanguage;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewConnector;
        private System.Windows.Forms.ToolStripMenuItem mnuViewDocumentation;
        private System.Windows.Forms.ToolStripMenuItem mnuViewErrorList;
        private System.Windows.Forms.ToolStripMenuItem mnuViewFindResults2;
        private System.Windows.Forms.ToolStripMenuItem mnuViewProperties;
        private System.Windows.Forms.ToolStripMenuItem mnuViewProjectExplorer;
        private System.Windows.Forms.ToolStripMenuItem mnuNew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuFullscreen;
        private System.Windows.Forms.ToolStripMenuItem mnuViewConsole;
        private System.Windows.Forms.ToolStripMenuItem mnuFind;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private Zenranix.Modeler.WindowsShell.ModelerDock propertiesDock;
        private Zenranix.Modeler.DockControls.PropertiesControl propertiesControl;
        private TD.SandDock.DockableWindow connectorDock;
        private Zenranix.Modeler.DockControls.ConnectorControl connectorControl;
        private TD.SandDock.DockContainer dockContainer3;
        private Zenranix.Modeler.WindowsShell.ModelerDock projectExplorerDock;
        private Zenranix.Modeler.Projects.ProjectExplorers.ProjectExplorerControl projectExplorerControl;
        private TD.SandDock.DockableWindow errorsDock;
        private Zenranix.Modeler.Common.ErrorListControl errorListControl;
        private TD.SandDock.DockableWindow findResults1Dock;
        private Zenranix.Modeler.Common.FindResultsControl findResults1Control;
        private System.Windows.Forms.ToolStripMenuItem mnuFindAdvanced;
        private TD.SandDock.DockableWindow documentationDock;
        private Zenranix.Modeler.DockControls.DocumentationControl documentationControl;
        private System.Windows.Forms.ToolStripButton btnNewProject;
        private System.Windows.Forms.ToolStripButton btnOpenProject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private TD.SandDock.DockableWindow consoleDock;
        private Zenranix.Modeler.Deployment.ConsoleControl consoleControl;
        private System.Windows.Forms.ToolStripMenuItem mnuNextError;
        private System.Windows.Forms.ToolStripMenuItem mnuPreviousError;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpContents;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripButton btnHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem mnuNextFindResult;
        private System.Windows.Forms.ToolStripMenuItem mnuPreviousFindResult;
        private System.Windows.Forms.ToolStripButton btnFind;
        private TD.SandDock.DockContainer dockContainer2;
        private System.Windows.Forms.ToolStripMenuItem mnuSyncProjectDirectory;
        private TD.SandDock.DockableWindow toolboxDock;
        private Zenranix.Modeler.Common.ToolboxControl toolboxControl;
        private System.Windows.Forms.ToolStripMenuItem mnuViewToolbox;
        private TD.SandDock.DockableWindow breakPointsDock;
        private Zenranix.Modeler.DockControls.BreakpointsControl breakpointsControl;
        private System.Windows.Forms.ToolStripMenuItem mnuCreateDeploymentArchive;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem mnuPreferences;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.ToolStripMenuItem mnuShowProjectDirectoryInExplorer;
        private System.Windows.Forms.ToolStripMenuItem mnuCleanDeploymentDirectory;
        private System.Windows.Forms.ToolStripMenuItem mnuMxID;
        private System.Windows.Forms.ToolStripMenuItem mnuMxIDUserName;
        private System.Windows.Forms.ToolStripMenuItem mnuAskAQuestion;
        private System.Windows.Forms.ToolStripMenuItem mnuGettingStarted;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mnuStartPage;
        private System.Windows.Forms.ToolStripMenuItem mnuCreateProjectPackage;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuBatchReplace;
        private System.Windows.Forms.ToolStripMenuItem mnuBatchTranslate;
        private System.Windows.Forms.ToolStripMenuItem mnuLanguageOperations;
        private TD.SandDock.DockableWindow findResults2Dock;
        private Zenranix.Modeler.Common.FindResultsControl findResults2Control;
        private System.Windows.Forms.ToolStripMenuItem mnuViewFindResults1;
        private System.Windows.Forms.ToolStripMenuItem mnuResetLayout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private TD.SandDock.DockableWindow changesDock;
        private Zenranix.Modeler.VersionControl.Status.RevStatusControl revStatusControl;
        private System.Windows.Forms.ToolStripMenuItem mnuViewChanges;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuImportProjectPackage;
        private System.Windows.Forms.ToolStripMenuItem versionControlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamUpdate;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamCommit;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamCheckout;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamImport;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamBranchManager;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamMerge;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamHistory;
        private System.Windows.Forms.ToolStripTextBox txtFind;
        private TD.SandDock.DockableWindow storiesDock;
        private Zenranix.Modeler.Sprintr.StoriesControl storiesControl;
        private System.Windows.Forms.ToolStripMenuItem mnuViewStories;
        private System.Windows.Forms.ToolStripMenuItem mnuDeployToCloud;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamShowChangesOnDisk;
        private System.Windows.Forms.ToolStripMenuItem mnuAddDataSnapshot;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem mnuGoToDocument;
        private System.Windows.Forms.ToolStripMenuItem mnuTeamReverseMerge;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenLogFileDirectory;
        private TD.SandDock.DockableWindow debuggerDock;
        private Zenranix.Modeler.MicroFlows.Debugger.DebuggerControl debuggerControl;
        private TD.SandDock.DockableWindow variablesDock;
        private Zenranix.Modeler.MicroFlows.Debugger.VariablesControl variablesControl;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem debuggerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuViewBreakpoints;
        private System.Windows.Forms.ToolStripMenuItem mnuViewDebugger;
        private System.Windows.Forms.ToolStripMenuItem mnuViewVariables;
        private System.Windows.Forms.ToolStripMenuItem mnuDeveloperPortal;
        private System.Windows.Forms.ToolStripMenuItem mnuAppStore;
        private System.Windows.Forms.ToolStripMenuItem mnuLaunchpad;
        private System.Windows.Forms.ToolStripSplitButton runSplitButton;
        private System.Windows.Forms.ToolStripMenuItem runInSandboxItem;
        private System.Windows.Forms.ToolStripMenuItem runLocallyItem;
        private System.Windows.Forms.ToolStripMenuItem runMenu;
    }
}
