/*
 * Connects the modeler core to the Windows Forms user interface: it builds the settings, online
 * connectors, runner and deployers, and routes menu commands to the active editor tab of the main
 * form. Opening a project calls SetProject, which restores the saved session of open tabs; closing
 * saves that session, closes tabs, stops the runner and releases the project file lock. Most
 * members read the main form given through SetMainForm, so that call must happen before menus,
 * tabs or docks are used. Edits committed through the global transaction manager are saved to disk
 * after the commit, and tab, button and dock state is refreshed through UpdateForActiveTab.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Plugins.Gui;
using Ionic.Zip;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.MxIDIntegration;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.Common.Find;

namespace Zenranix.Modeler
{
	public class ModelerGui : ModelerCore, IModelerGui
	{
		private readonly ModelerSettings settings;
		private IMainForm mainForm;
		private readonly bool includeExperimentalFeatures;
		private readonly MxID mxid;
		private readonly Runner runner;
		private readonly ISprintrConnector sprintrConnector;
		private readonly ICloudService cloudService;
		private readonly ICloudDeployer cloudDeployer;

		/// <summary>
		/// Shared copy buffer for copyable items; the setter replaces the whole list instead of
		/// changing its contents.
		/// </summary>
		private List<ICopyable> clipboard;
		/// <summary>
		/// Built once in the constructor from the display version, so the title stays fixed for the
		/// whole run.
		/// </summary>
		private readonly string applicationTitle;

		public Deployer Deployer { get; private set; }

		public event Action<IDocument> ActiveDocumentChanged;

		/// <summary>
		/// The core composes the plug-ins and loads the System module; then the settings, the
		/// online connectors, the runner and the deployers are made, and the GUI plug-ins are
		/// started with this GUI.
		/// </summary>
		public ModelerGui()
			: base(new ModelerAssemblySource())
		{
			// Settings and the developer-mode flag must be set before the connectors below,
			// because DtapEnvironment reads both of them.
			settings = ModelerSettingsManager.LoadSettings();
			clipboard = new List<ICopyable>();
			// Developer mode: the preference, or Ctrl+Shift held down while the modeler starts.
			includeExperimentalFeatures = settings.StartInDevMode || KeysUtil.CtrlShiftPressed();
			applicationTitle = "Zenranix Business Modeler " + ModelerVersion.GetDisplayVersion();

			mxid = new MxID(DtapEnvironment);
			sprintrConnector = new Zenranix.Modeler.Sprintr.SprintrConnectorImpl(mxid, DtapEnvironment);
			cloudService = new CloudService(GetCloudServiceUrl(), mxid);
			runner = new Runner(this);
			Deployer = new Deployer(this, runner, new Deployment.ProcessFactory(), new ProcessRunnerFactory());
			cloudDeployer = CloudDeployerFactory.CreateCloudDeployer(this, RunProjectPlugin.Instance, cloudService);

			// GUI plug-ins are started only after the runner and deployers exist, so they can use
			// them through this instance.
			PluginBase<GuiPluginManager>.Instance.InitGuiPlugins(this);
			globalTransactionManager.AfterCommit += AfterGlobalTransactionCommit;
		}

		public void SetMainForm(IMainForm _mainForm)
		{
			this.mainForm = _mainForm;
		}

		private void AfterGlobalTransactionCommit(HashSet<UndoManager> changedUndomanagers)
		{
			// Finds the project's documents whose undo manager took part in the committed
			// transaction.
			var changedDocuments = Project.GetAllStorageObjects<IDocument>().Where(d => changedUndomanagers.Contains(d.UndoManager)).ToList();
			if (changedDocuments.Count == 0)
				return;
			// A single changed document with an enabled undo manager is not saved; two or more
			// changed documents, or one whose undo manager is disabled, are saved together.
			if (changedDocuments.Count == 1 && changedDocuments[0].UndoManager.Enabled)
				return; // Do not save on undo/redo
			// Saving runs through the main form's Execute with a progress dialog, so it needs the
			// main form to be set.
			this.MainForm.Execute(() =>
			{
				Utility.Dialogs.ProgressDo(true, false, (info) =>
				{
					new Updater(Project).SaveDocuments(changedDocuments, info);
				});
			});
		}

		private DtapEnvironment DtapEnvironment
		{
			get
			{
				// preference value of the experimental feature wins to make testing easier.
				if (this.IncludeExperimentalFeatures && settings.OverrideDtapEnvironment)
				{
					return settings.DtapEnvironment;
				}
				else
				{
					// Otherwise the environment comes from the "Environment" application setting,
					// parsed into the enum by name.
					return EnumUtil.Parse<DtapEnvironment>(ConfigurationManager.AppSettings["Environment"]);
				}
			}
		}

		public ModelerSettings Settings
		{
			get { return settings; }
		}

		public List<ICopyable> Clipboard
		{
			get
			{
				return clipboard;
			}
			set
			{
				clipboard = value;
			}
		}

		internal static ISprintrConnector Sprintr
		{
			get { return Instance.SprintrConnector; }
		}

		/// <summary>
		/// Hides the core's Instance; it is null when the core instance is not a ModelerGui.
		/// </summary>
		public static new ModelerGui Instance
		{
			get { return ModelerCore.Instance as ModelerGui; }
		}

		public IDialogs Dialogs
		{
			// Each access builds a new adapter, so callers should not expect the same object
			// twice.
			get { return new DialogsAdapter(); }
		}

		public IMainForm MainForm
		{
			get { return mainForm; }
		}
		public Runner Runner
		{
			get { return runner; }
		}

		internal ISprintrConnector SprintrConnector
		{
			get { return sprintrConnector; }
		}

		public ICloudService CloudService
		{
			get { return cloudService; }
		}

		public ICloudDeployer CloudDeployer
		{
			get { return cloudDeployer; }
		}

		public IMxIDConnector MxIDConnector
		{
			get { return mxid; }
		}

		public override void SetProject(IProject project)
		{
			// Do this first, because other events rely on this cache.
			project.InitializeRevStatusCache();

			base.SetProject(project);
			// The recent-project list is written to disk at once, before the conflict check below.
			settings.AddRecentProject(project.FilePath);
			ModelerSettingsManager.SaveSettings(settings);
			// When the conflict check returns false the project is closed again at once, and no
			// session is restored and no opened event is raised.
			if (!RevUtil.CheckProjectFileConflicted(project))
				CloseProject();
			else
			{
				RestoreSession();
				RaiseProjectOpened();
			}
		}

		public event Action<IProject> ProjectOpened;

		private void RaiseProjectOpened()
		{
			// Subscribers to ProjectOpened are told first, then the plug-in manager.
			if (ProjectOpened != null)
				ProjectOpened(Project);
			PluginManager.HandleProjectOpened(Project);
		}

		public event Action<IProject, bool> ProjectClosed;

		private void RaiseProjectClosed(IProject closedProject, bool modelerIsClosing)
		{
			if (ProjectClosed != null)
				ProjectClosed(closedProject, modelerIsClosing);
			PluginManager.HandleProjectClosed(closedProject);
		}

		public override void CreateDirectory(IProject project, DirectoryInfo directory)
		{
			SvnUtil.CreateDirectory(project, directory);
		}

		public override Problems GetProblems(IProject project)
		{
			// Calls HasErrorsBackground on the main form's error list and then returns its latest
			// problems, so the main form must be set.
			MainForm.ErrorListControl.HasErrorsBackground();
			return MainForm.ErrorListControl.GetLatestProblems();
		}

		public void RestoreSession()
		{
			string activeDocumentID;
			// Gets the document IDs that SaveSession stored for this project file, and the ID of
			// the document that was active.
			var openDocumentIDs = settings.GetSession(Project.FilePath, out activeDocumentID);

			var unitDict = RevUtil.BuildUnitDictionary(Project);
			IDocument currentActiveDocument = null;

			// Tab-changed events are held back while many tabs open; the finally block turns them
			// on again even if a restore throws.
			MainForm.RaiseTabChangedEvents = false;
			try
			{
				foreach (string openDocument in openDocumentIDs)
				{
					// Each successfully opened document becomes the candidate for the active one;
					// an ID that cannot be opened leaves the previous candidate.
					currentActiveDocument = RestoreOpenDocument(unitDict, openDocument) ?? currentActiveDocument;
				}

				// The stored active document is opened last so it wins; for example, open IDs A
				// and B with an unknown active ID leave B as the active document.
				currentActiveDocument = RestoreOpenDocument(unitDict, activeDocumentID) ?? currentActiveDocument;
			}
			finally
			{
				MainForm.RaiseTabChangedEvents = true;
			}
			// Editing the chosen document again brings its tab to the front once events are back
			// on.
			if (currentActiveDocument != null)
				DocumentUtil.Edit(currentActiveDocument);
		}

		private IDocument RestoreOpenDocument(Dictionary<Guid, IStorageUnit> unitDict, string documentID)
		{
			// An empty ID, as SaveSession writes when no tab was active, is skipped.
			if (String.IsNullOrEmpty(documentID))
				return null;

			try
			{
				// An ID that is not a valid GUID throws here, and the empty catch turns that into
				// a null result, as it does any other failure while opening.
				var guid = new Guid(documentID);
				if (unitDict.ContainsKey(guid))
				{
					// IDs of units that are not documents give null.
					var document = unitDict[guid] as IDocument;
					if (document != null)
					{
						DocumentUtil.Edit(document);
						return document;
					}
				}
			}
			catch
			{ }
			return null;
		}

		public bool CloseProject(bool modelerIsClosing = false)
		{
			// With no project open there is nothing to close, so closing counts as done.
			if (this.Project == null)
				return true;

			// The session must be saved before the tabs close, since SaveSession reads the open
			// tabs.
			SaveSession();

			// A false result from closing all tabs stops the close and keeps the project open.
			if (!MenuFileCloseAll()) // This saves & closes all opened tabs pages (including not modified ones)
				return false;

			// If the runner does not stop, the console dock is shown and the project stays open.
			if (!this.Runner.Stop())
			{
				MainForm.ActivateConsoleDock();
				return false;
			}

			MainForm.DebuggerControl.StopDebugging();

			var closedProject = this.Project;
			MainForm.ErrorListControl.Shutdown();
			var closingProject = Project;
			// Project is cleared before ProjectClosed is raised, so handlers see the closed
			// project only through the argument.
			Project = null;
			RaiseProjectClosed(closingProject, modelerIsClosing);
			// The file lock is released last, after all handlers have run.
			FileLocker.ReleaseLock(closedProject.FilePath);
			return true;
		}

		public void SaveSession()
		{
			var documents = new List<string>();
			var activeDocument = GetActiveDocument();
			// Only editor tabs that show a document are stored; other tabbed controls are not part
			// of the session.
			foreach (var control in MainForm.GetTabbedControls())
			{
				var editor = control as TabbedEditorControl;
				if (editor != null)
					documents.Add(editor.Document.ID.ToString());
			}
			// An empty string is stored as the active ID when no editor tab is active.
			settings.SetSession(Project.FilePath, documents, activeDocument == null ? "" : activeDocument.ID.ToString());
		}

		public bool IncludeExperimentalFeatures
		{
			get
			{
				return this.includeExperimentalFeatures;
			}
		}

		public string CurrentLanguageCode
		{
			get
			{
				// Needs an open project; with no active language the code is an empty string.
				var activeLanguage = Project.Settings.ActiveLanguage;
				if (activeLanguage != null)
					return activeLanguage.Code;
				return "";
			}
		}

		public string AppStoreServiceName
		{
			get
			{
				// The service name is "AppStore" followed by the environment enum's name.
				return "AppStore" + DtapEnvironment;
			}
		}

		internal string GetApplicationTitle()
		{
			return applicationTitle;
		}

		internal void MenuProjectRun()
		{
			// In the sandbox run mode, running means deploying to the cloud instead of starting
			// locally.
			if (RunProjectPlugin.Instance.ActiveRunMode == ProjectRunMode.Sandbox)
				MenuProjectDeployToCloud();
			else
				RunLocally();
		}

		private void RunLocally()
		{
			if (Project == null)
				return;
			// The status text is shown only for the time the Deployer's Run call takes, and is
			// cleared afterwards.
			mainForm.SetStatusText("Running...");
			Deployer.Run(Project);
			mainForm.SetStatusText("");
		}

		internal void MenuProjectStop()
		{
			Runner.Stop();
		}

		internal void MenuProjectDeploy(bool showSuccessDialog = true)
		{
			mainForm.SetStatusText("Deploying...");
			Deployer.Deploy(Project, showSuccessDialog);
			mainForm.SetStatusText("");
		}

		public void MenuProjectSyncPluginDirectory()
		{
			FileSystemPluginRegistry.Synchronize(Project);
		}

		internal void MenuProjectCreateDeploymentArchive()
		{
			Deployer.CreateDeploymentArchive(Project);
		}

		internal void MenuEditFind()
		{
			FindDialog.Show();
		}

		internal void MenuToolsBatchTranslate()
		{
			using (var chooseLanguages = new ChooseLanguagesForm())
			{
				if (chooseLanguages.ShowDialog() != DialogResult.OK)
					return;
				// Translation uses the two languages picked in the dialog; cancelling that dialog
				// opens no batch form.
				using (var batchForm = new BatchForm(Project, true, chooseLanguages.SourceLanguageCode, chooseLanguages.DestinationLanguageCode))
					batchForm.ShowDialog();
			}
		}

		internal void MenuToolsBatchReplace()
		{
			// Replacement works within one language, so the current language code is both source
			// and destination.
			using (var batchForm = new BatchForm(Project, false, CurrentLanguageCode, CurrentLanguageCode))
				batchForm.ShowDialog();
		}

		internal void MenuToolsLanguageOperations()
		{
			LanguageOperationsDialog.Instance.Show();
		}

		public bool CheckAllDocumentsSaved()
		{
			var unsavedDocuments = GetModifiedDocumentEditors().Select(e => e.Document).ToList();
			if (unsavedDocuments.Count > 0)
			{
				string message = "The following documents contain unsaved changes. Do you want to save these changes and continue?" + Environment.NewLine + Environment.NewLine
												 + unsavedDocuments.ConvertAll(d => Description.TypeAndName(d)).NewlineSeparated();
				// Any answer other than "Save and continue", including closing the dialog, returns
				// false and nothing is saved.
				if (Utility.Dialogs.AskQuestion(message, new[] { "Save and continue", "Cancel" }, "Save and continue") != "Save and continue")
					return false;
			}
			// Reached also when nothing is unsaved; then the save loop simply has no editors.
			SaveAllDocuments();
			return true;
		}

		private void SaveAllDocuments()
		{
			var modifiedEditors = GetModifiedDocumentEditors();
			Utility.Dialogs.ProgressDo(true, false,
				info =>
				{
					// Progress is reported as saved count out of total, for example 2 of 3 after
					// the second editor.
					int c = 0;
					foreach (var editor in modifiedEditors)
					{
						StorageUI.DoSave(editor.Document, info);
						// Each document is marked saved right after its own save, so the editor no
						// longer shows it as modified.
						editor.Document.UndoManager.MarkAsSaved();
						info.ReportProgress(++c, modifiedEditors.Count);
					}
				});
			// Refreshes buttons, docks and tab titles so the save-all state matches the new saved
			// state.
			UpdateTabs();
		}

		internal void MenuFileSaveAll()
		{
			SaveAllDocuments();
		}

		internal void MenuEditFindAdvanced()
		{
			FindAdvancedDialog.Show();
		}

		private List<TabbedEditorControl> GetModifiedDocumentEditors()
		{
			return mainForm.GetTabbedEditorControls().FindAll(c => c.IsModified);
		}

		internal void MenuFileNewDocument()
		{
			var selectedLocation = mainForm.ProjectExplorerControl.GetDeepestFolderOrModuleFromSelection();
			MenuFileNewDocument(selectedLocation);
		}

		internal void MenuFileNewDocument(IFolder selectedLocation)
		{
			using (var newDocument = new NewDocumentForm(selectedLocation))
			{
				if (newDocument.ShowDialog() == DialogResult.OK && newDocument.DocumentToEdit != null)
				{
					DocumentUtil.Edit(newDocument.DocumentToEdit, null, true);
				}
			}
		}

		private TabbedControl FindEditorControl(IDocument document)
		{
			return mainForm.GetTabbedControls().Find(c => c.ViewedObject == document);
		}

		internal IDocument GetActiveDocument()
		{
			var editorControl = mainForm.GetActiveTabbedEditorControl();
			if (editorControl != null)
				return editorControl.Document;
			return null;
		}

		internal bool MenuFileCloseAll()
		{
			return mainForm.CloseAllTabs();
		}

		internal bool SaveOrDiscardModifiedEditors(TabbedEditorControl editorToSkip)
		{
			var modifiedEditors = GetModifiedDocumentEditors();
			// The editor to skip is left out of the prompt; passing null removes nothing.
			modifiedEditors.Remove(editorToSkip);
			if (modifiedEditors.Count > 0)
			{
				string documentsToSave = Environment.NewLine;
				foreach (var editor in modifiedEditors)
					documentsToSave += editor.TabTitle + Environment.NewLine;
				switch (SaveChangesDialog.Show("the following documents", documentsToSave))
				{
					case SaveChangesResult.Save:
						foreach (var editorControl in modifiedEditors)
						{
							// Finish-editing is deregistered before each save or discard of the
							// listed editors.
							editorControl.DeregisterFinishEditing();
							editorControl.Save();
						}
						break;
					case SaveChangesResult.Discard:
						foreach (var editorControl in modifiedEditors)
						{
							editorControl.DeregisterFinishEditing();
							editorControl.Discard();
						}
						break;
					// Cancel returns false so the caller can stop its own close; with no other
					// modified editors the result is true without a prompt.
					case SaveChangesResult.Cancel:
						return false;
				}
			}
			return true;
		}

		public void Save(IDocument document)
		{
			// Only a document open in an editor tab is saved; otherwise nothing happens.
			var editorControl = FindEditorControl(document) as TabbedEditorControl;
			if (editorControl != null)
				editorControl.Save();
		}

		public event System.Action<object> CreatedEditor;

		public void EditDocument(IDocument document, Func<Control> createEditor, IDocumentObject focusObject = null, bool isNew = false)
		{
			// New documents skip the existence check; other documents not found in the project,
			// its system module or an external module are ignored.
			if (!isNew && !DocumentExists(document))
				return;
			var tabbedControl = FindEditorControl(document);
			// A document that already has a tab is not opened twice: its tab is brought forward
			// and the focus object, if any, is selected.
			if (tabbedControl != null)
			{
				mainForm.ActivateTab(tabbedControl);
				if (focusObject != null)
					tabbedControl.FocusElement(focusObject);
				return;
			}

			Control editorControl = createEditor();
			// CreatedEditor fires for each newly built editor, before it is shown.
			if (this.CreatedEditor != null)
				this.CreatedEditor(editorControl);

			// The control's type picks how it is shown: a modal editor inside a transaction, a
			// tabbed control as a new tab, or a modeler form as a modal dialog that is disposed
			// after it closes; any other control is not shown.
			if (editorControl is ModalEditorControl)
			{
				var modalEditor = (ModalEditorControl)editorControl;
				mainForm.ProjectExplorerControl.SetActiveDocument(document);
				ShowModalEditorControl(modalEditor, document, focusObject);
			}
			else if (editorControl is TabbedControl)
			{
				var control = (TabbedControl)editorControl;
				mainForm.OpenTab(control);
				control.FocusElement(focusObject);
			}
			else if (editorControl is ModelerForm)
			{
				using (var control = (ModelerForm)editorControl)
				{
					mainForm.ProjectExplorerControl.SetActiveDocument(document);
					control.ShowDialog();
				}
			}
		}

		private static void ShowModalEditorControl(ModalEditorControl editorControl, IDocument document, IDocumentObject focusObject)
		{
			// The undo description is "edit " followed by the document's type and name with an
			// indefinite article.
			var undoDescription = "edit " + Description.TypeAndName(document, withIndefiniteArticle: true);
			// The edit runs in a global transaction that is kept only when the dialog returns OK.
			var shouldChange = GlobalTransactionManager.DoConditionally(undoDescription, () => ShowModalEditorForm(focusObject, editorControl));
			// On any other result the document is read back from disk, and contents-changed is
			// raised in both cases.
			if (!shouldChange)
				StorageUI.RevertToDisk(document);
			document.RaiseContentsChanged();
		}

		private static bool ShowModalEditorForm(IDocumentObject focusObject, ModalEditorControl editorControl)
		{
			using (var modalEditor = new ModalEditorForm(editorControl, focusObject))
			{
				return modalEditor.ShowDialog() == DialogResult.OK;
			}
		}

		private void CloseTabsOfRemovedModels()
		{
			if (Project == null)
				return;

			// Collects all storage units of the project and of its system module; each editor tab
			// whose document is not among them gets its undo history cleared and is closed.
			var allUnits = new HashSet<IStorageUnit>();

			CollectUnits(Project, allUnits);
			if (Project.MySystemModule != null)
				CollectUnits(Project.MySystemModule, allUnits);

			foreach (var tabbedControl in mainForm.GetTabbedControls())
			{
				var editorControl = tabbedControl as TabbedEditorControl;
				if (null != editorControl && !allUnits.Contains(editorControl.Document))
				{
					editorControl.Document.UndoManager.Clear();
					mainForm.CloseTab(tabbedControl);
				}
			}
		}

		private static void CollectUnits(IStorageObject root, HashSet<IStorageUnit> allUnits)
		{
			allUnits.AddRange(root.GetAllStorageObjects<IStorageUnit>());
		}

		private bool DocumentExists(IDocument document)
		{
			if (document == null)
				return false;
			// Needs an open project; the project, its system module and then each external module
			// are searched in turn.
			if (StorageUtil.ContainsUnit(Project, document))
				return true;
			if (StorageUtil.ContainsUnit(Project.MySystemModule, document))
				return true;
			if (Project.ExternalModules.Any(m => StorageUtil.ContainsUnit(m, document)))
				return true;
			return false;
		}

		private void UpdateDocks(bool updatePropertyGrid)
		{
			var editor = mainForm.GetActiveTabbedEditorControl();
			if (Project != null && editor != null)
			{
				// The property grid, connector tree and documentation pane all follow the single
				// selected object of the active editor.
				object selection = editor.Selection.GetSingle();
				bool editable = editor.CanEditProperties(selection);
				// The grid is updated only when asked for and while ProjectUpdateHeks.DoNotUpdate
				// is false.
				if (updatePropertyGrid && !ProjectUpdateHeks.DoNotUpdate)
					mainForm.PropertiesControl.SetSelectedObject(editor.Selection, editable);
				string cannotConnectReason = "Nothing to connect.";
				// The editor may replace the default reason through the ref argument; a null node
				// list disables the connector pane with that reason.
				var nodes = editor.GetConnectorNodes(ref cannotConnectReason);
				if (nodes == null)
					mainForm.ConnectorControl.Disable(cannotConnectReason);
				else
					mainForm.ConnectorControl.SetTree(nodes);
				var documentedObjectProvider = selection as IDocumentedObjectProvider;
				// The selection itself is used when it is a documented object; otherwise a
				// provider is asked for one, and the result is null when neither applies.
				var documentedObject = selection as IDocumentedObject
														 ?? documentedObjectProvider.Apply(dop => dop.GetDocumentedObject())
														 ?? null;
				mainForm.DocumentationControl.SetObject(documentedObject, editable);
			}
			else
			{
				mainForm.PropertiesControl.SetSelectedObject(null, false);
				mainForm.DocumentationControl.SetObject(null, false);
				mainForm.ConnectorControl.Disable("Nothing to connect.");
			}
		}

		public void MenuEditCut()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();
			if (editor != null)
			{
				// Copy and delete run as one undo step named "cut" on the document, so a single
				// undo brings the deleted items back.
				UndoManager.Do(
					editor.Document,
					"cut",
					delegate
					{
						MenuEditCopy();
						MenuEditDelete();
					});
			}
			UpdateCopyPasteButtons();
		}

		public void MenuEditCopy()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();
			if (editor != null)
				editor.HandleEditAction(EditAction.Copy);
			UpdateCopyPasteButtons();
		}

		public void MenuEditPaste()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();
			if (editor != null)
				editor.HandleEditAction(EditAction.Paste);
			UpdateCopyPasteButtons();
		}

		public void MenuEditDelete()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();
			if (editor != null)
				editor.HandleEditAction(EditAction.Delete);
			UpdateCopyPasteButtons();
		}

		private void UpdateCopyPasteButtons()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();

			bool cutEnabled = CanCut(editor);
			bool copyEnabled = CanCopy(editor);
			bool pasteEnabled = CanPaste(editor);
			bool deleteEnabled = CanDelete(editor);

			mainForm.UpdateCopyPasteButtons(cutEnabled, copyEnabled, pasteEnabled, deleteEnabled);
		}

		public static bool CanDelete(TabbedEditorControl editor)
		{
			return editor != null && editor.ContainsFocus && editor.CanHandleEditAction(EditAction.Delete);
		}

		public static bool CanPaste(TabbedEditorControl editor)
		{
			return editor != null && editor.ContainsFocus && editor.CanHandleEditAction(EditAction.Paste);
		}

		public static bool CanCopy(TabbedEditorControl editor)
		{
			return editor != null && editor.ContainsFocus && editor.CanHandleEditAction(EditAction.Copy);
		}

		/// <summary>
		/// Cut needs both copy and delete to be possible, and like the others only while the editor
		/// has focus.
		/// </summary>
		public static bool CanCut(TabbedEditorControl editor)
		{
			return editor != null && editor.ContainsFocus && editor.CanHandleEditAction(EditAction.Copy) && editor.CanHandleEditAction(EditAction.Delete);
		}

		internal void MenuFileClose()
		{
			TabbedControl control = mainForm.GetActiveTab();
			if (control != null)
				mainForm.CloseTab(control);
		}

		internal void MenuFileSave()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();
			if (editor != null)
				editor.Save();
		}

		internal void UpdateTabs()
		{
			UpdateForActiveTab(true);
			mainForm.UpdateTabTitles();
		}

		public void UpdateForActiveTab(bool updatePropertyGrid)
		{
			var activeTab = mainForm.GetActiveTab();
			var activeEditor = mainForm.GetActiveTabbedEditorControl();
			mainForm.UpdateButtons(
				projectItemsEnabled: Project != null,
				saveAllEnabled: GetModifiedDocumentEditors().Count > 0,
				closeEnabled: (activeTab != null),
				closeAllEnabled: mainForm.GetTabbedControls().Count > 0,
				isVersionedProject: Project != null && Project.IsVersioned,
				isTrunk: Project != null && Project.IsVersioned && Project.RevLocation.Line.Type == RevLineType.Trunk);

			mainForm.UpdateUndoButtons(activeEditor);
			UpdateCopyPasteButtons();
			UpdateDocks(updatePropertyGrid);
		}

		internal void MenuEditUndo()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();
			if (editor != null)
				editor.HandleEditAction(EditAction.Undo);
		}

		internal void MenuEditRedo()
		{
			TabbedEditorControl editor = mainForm.GetActiveTabbedEditorControl();
			if (editor != null)
				editor.HandleEditAction(EditAction.Redo);
		}

		internal void MenuHelpHelp()
		{
			TabbedControl control = mainForm.GetActiveTab();
			// Help is opened only for a tab in neutral mode; if its single selection gives no help
			// page name, the empty name is used.
			if (control != null && control.IsInNeutralMode)
			{
				var helpProvider = control.Selection.GetSingle() as IHelpPageNameProvider;
				HelpUtil.OpenHelpPage(helpProvider == null ? "" : helpProvider.GetHelpPageName());
			}
		}

		internal void MenuHelpContents()
		{
			HelpUtil.OpenHelpPage("");
		}

		internal void MenuHelpAskAQuestion()
		{
			BrowserUtil.OpenUrlWithModelerQuery("https://forum.example/");
		}

		internal void RegisterProjectChangedHandler()
		{
			// Each call adds another handler, so this should be called once.
			ProjectChanged += OnProjectChanged;
		}

		private void OnProjectChanged(IProject project)
		{
			mainForm.SetStatusText("");
			// Every project that becomes current gets handlers: structure changes close tabs of
			// removed documents and refresh the UI, and changes to the project settings document
			// refresh the settings UI.
			project.StructureChanged += delegate
				{
					CloseTabsOfRemovedModels();
					UpdateTabs();
					mainForm.UpdateProjectSettingsUI();
				};
			project.DocumentContentsChanged += (doc) =>
				{
					if (doc is ProjectSettings)
						mainForm.UpdateProjectSettingsUI();
				};
			// Tabs are closed and the window state refreshed each time the project changes.
			MenuFileCloseAll();
			UpdateTabs();
			mainForm.UpdateProjectSettingsUI();
			mainForm.UpdateTitle();
		}

		internal void NextError()
		{
			MainForm.ErrorListControl.NextError();
		}

		internal void PreviousError()
		{
			MainForm.ErrorListControl.PreviousError();
		}

		internal void MenuEditPreferences()
		{
			var preferences = new PreferencesForm();
			preferences.ShowDialog();
		}

		internal void RaiseActiveDocumentChanged()
		{
			if (ActiveDocumentChanged != null)
				ActiveDocumentChanged(GetActiveDocument());
		}

		internal void MenuProjectShowProjectDirectoryInExplorer()
		{
			try
			{
				ProcessUtil.OpenOnDesktop(Project.ProjectDir);
			}
			catch (Exception error)
			{
				// The full exception text is shown as the error dialog's details.
				Utility.Dialogs.Error("Unable to show the project directory.", error.ToString());
			}
		}

		internal void MenuCleanDeploymentDirectory()
		{
			Deployer.Clean(Project);
		}

		internal static void MenuFileImportProjectPackage()
		{
			var fileName = Utility.Dialogs.OpenFile("Import Project Package", "Zenranix Package Files (*.mpk)|*.mpk|All Files (*.*)|*.*");
			// A null file name from the open dialog imports nothing; otherwise the package is
			// imported with the file name without extension as the project name.
			if (fileName != null)
				ProjectPackageImporter.ImportProject(fileName, Path.GetFileNameWithoutExtension(fileName), false);
		}

		public static string GetRecentProjectText(string projectFilePath)
		{
			// For example, a project file named "Shop.mpr" gives "Shop"; a project whose revision
			// location belongs to a Sprintr project also gets its line caption in parentheses.
			string text = Path.GetFileNameWithoutExtension(projectFilePath);
			var revLocation = RevLocation.FromProjectFilePath(projectFilePath);
			if (revLocation != null)
			{
				if (RevLocationUtil.IsSprintrProject(revLocation))
				{
					text += string.Format(" ({0})", revLocation.Line.Caption);
				}
			}
			return text;
		}

		public void MenuProjectDeployToCloud()
		{
			// The local runner is stopped before the cloud deployment starts.
			Runner.Stop();
			CloudDeployer.DeployToCloud(this.Project);
		}

		public void OpenCloudPortal()
		{
			string link = "/link/appoverview";

			if (Project != null)
			{
				// For a versioned Sprintr project the portal opens that project's deploy page
				// instead of the application overview.
				if (Project.IsVersioned && RevLocationUtil.IsSprintrProject(Project.RevLocation))
				{
					link = "/link/deploy/" + RevLocationUtil.GetSprintrProject(Project.RevLocation).ProjectID;
				}
			}

			BrowserUtil.OpenUrlWithModelerQuery(GetHomeLink("cloud.", link));
		}

		public void OpenLaunchpad()
		{
			BrowserUtil.OpenUrlWithModelerQuery(GetHomeLink("", "/home/"));
		}

		public void OpenDeveloperPortal()
		{
			string link = "/link/home";

			if (Project != null)
			{
				// For a versioned Sprintr project the portal opens that project's capture page
				// instead of the home page.
				if (Project.IsVersioned && RevLocationUtil.IsSprintrProject(Project.RevLocation))
				{
					link = "/link/capture/" + RevLocationUtil.GetSprintrProject(Project.RevLocation).ProjectID;
				}
			}

			BrowserUtil.OpenUrlWithModelerQuery(GetHomeLink("sprintr.", link));
		}

		public void OpenProfile()
		{
			BrowserUtil.OpenUrlWithModelerQuery(GetHomeLink("sprintr.", "/link/myprofile"));
		}

		private string GetHomeLink(string prefix, string postfix)
		{
			string domain = ConfigurationManager.AppSettings["HomeUrl" + DtapEnvironment];
			return string.Format("https://{0}{1}{2}", prefix, domain, postfix);
		}

		private string GetCloudServiceUrl()
		{
			// Read from the setting named "CloudService" plus the environment's name; the
			// constructor uses it to build the cloud service.
			return ConfigurationManager.AppSettings["CloudService" + DtapEnvironment];
		}

		public void MenuTeamAddDataSnapshot()
		{
			RevSnapshotter.Run(Project);
		}

		public void MenuGotoDocument()
		{
			using (var form = new GotoDocumentForm())
			{
				form.ShowDialog();
			}		
		}

		public Dictionary<string, string> GetProjectSpecificPluginSettings()
		{
			// Plug-in settings are kept per project, keyed by the open project's file path.
			return this.Settings.GetProjectSpecificPluginSettings(Project.FilePath);
		}
	}
}
