/*
 * Holds the root of a model: its user modules, a read-only clone of the system module, external
 * modules built by provider plugins, and one project document per registered document type. Paths
 * such as Name, ProjectDir and the deployment paths are all derived from FilePath and throw until
 * it is set. When loaded, Convert sorts the modules and runs the conversion steps while this
 * project is installed as the global project. Postprocess then rebuilds the external modules.
 * Structure-change notifications are merged and raised later on the GUI thread, while
 * document-content changes are postprocessed and raised at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Projects.ModuleProviders;
using Zenranix.Modeler.Runtime;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects.Security;

namespace Zenranix.Modeler.Projects
{
	[ModelClass("Projects", "Project")]
	public partial class Project : StorageUnit, IProject, IHasContext, IHasCheck, IPostprocess
	{
		public const string MERGE_MARKER_FILE_NAME = "modeler-merge-marker";

		/// <summary>
		/// DeleteModule compares the dialog's answer with this exact label, so only this choice
		/// confirms a deletion.
		/// </summary>
		private const string OBLITERATE = "Delete module and user data";
		private const string CANCEL = "Cancel";

		private string filePath;
		private RevStatusCache revStatusCache;
		/// <summary>
		/// RaiseStructureChanged sets this and the queued callback clears it, so several calls made
		/// before the callback runs produce a single StructureChanged.
		/// </summary>
		private bool structureChangedFlag;

		/// <summary>
		/// Filled in the constructor with one document per registered type; Settings, Security and
		/// SystemTextCollection each take the first of their type, and First throws
		/// InvalidOperationException if there is none.
		/// </summary>
		private readonly IList<ProjectDocument> projectDocuments;

		#region events
		public event Action StructureChanged;
		public event Action<IDocument> DocumentContentsChanged;
		#endregion

		public Project()
			: base(null)
		{
			StorageContainer = this;
			DataConversionInfo = new DataConversionInfo(this);
			ProjectConversion = new ProjectConversion(this);
			projectDocuments = new List<ProjectDocument>();
			foreach (IProjectDocumentType projectDocumentType in DocumentTypeRegistry.Instance.ProjectDocumentTypes)
			{
				projectDocuments.Add(projectDocumentType.CreateDocument(this));
			}
			// Without an initialized core or a system module, MySystemModule stays null and
			// GetModules leaves it out.
			if (ModelerCore.IsInitalized && ModelerCore.Instance.SystemModule != null)
			{
				MySystemModule = Replicator.MakeClone(ModelerCore.Instance.SystemModule, this);
				MySystemModule.IsEditable = false;
			}
			ModelVersion = "unversioned";
			ModelDescription = "";
			ProjectPluginState = new Dictionary<string, object>();
		}

		public IDictionary<string, object> ProjectPluginState { get; private set; }

		#region Project name/file path

		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}

		public void InitializeRevStatusCache()
		{
			// The old cache is dropped first, so an unset path or an unversioned folder leaves the
			// cache null and makes IsVersioned false.
			revStatusCache = null;
			if (!string.IsNullOrEmpty(filePath) && SvnUtil.IsVersioned(filePath))
			{
				revStatusCache = new RevStatusCache(this, filePath);
			}
		}

		public string Name
		{
			get
			{
				CheckFilePath();
				return Path.GetFileNameWithoutExtension(filePath);
			}
		}

		public string SafeName
		{
			get
			{
				// Uses the folder name rather than the file name: for C:\work\Shop\app.prj, Name
				// is "app" while SafeName is built from "Shop" with invalid characters replaced.
				return new DirectoryInfo(this.ProjectDir).Name.ReplaceInvalidChars(false);
			}
		}

		public string ProjectDir
		{
			get
			{
				CheckFilePath();
				return Path.GetDirectoryName(filePath);
			}
		}

		private void CheckFilePath()
		{
			if (String.IsNullOrEmpty(filePath))
			{
				throw new InvalidOperationException("FilePath is not set.");
			}
		}

		public string DeploymentDir
		{
			get { return Path.Combine(ProjectDir, "deployment"); }
		}

		public string MdpFilePath
		{
			// For example, ProjectDir\deployment\model\model.mdp.
			get { return Path.Combine(DeploymentDir, "model", "model.mdp"); }
		}

		public RevStatusCache RevStatusCache
		{
			get { return revStatusCache; }
		}

		#endregion

		#region Sprintr/Sprint

		public event Action<Sprint> SprintChanged;

		private Sprint sprint = Sprint.NO_SPRINT;
		public Sprint Sprint
		{
			get { return sprint; }
			// The event fires on every assignment, even when the same sprint is set again.
			set { sprint = value; RaiseSprintChanged(sprint); }
		}

		private void RaiseSprintChanged(Sprint newSprint)
		{
			if (SprintChanged != null)
			{
				SprintChanged.Invoke(newSprint);
			}
		}

		public bool IsVersioned
		{
			// Both conditions are required: a versioned working copy and a location that
			// RevLocationUtil accepts as a Sprintr project.
			get { return revStatusCache != null && RevLocationUtil.IsSprintrProject(RevLocation); }
		}

		private bool _revLocationSet;
		private IRevLocation _revLocation;

		public IRevLocation RevLocation
		{
			get
			{
				// Computed once and then cached; while filePath is empty it returns null and tries
				// again on the next call, but a FilePath changed after the first success is not
				// picked up.
				if (!_revLocationSet && !String.IsNullOrEmpty(filePath))
				{
					_revLocation = Zenranix.Modeler.VersionControl.RevLocation.FromProjectFilePath(FilePath);
					_revLocationSet = true;
				}
				return _revLocation;
			}
		}
		#endregion

		#region Managed Properties
		#region Database Porperties
		[ModelProperty("DeploymentID", RetentionType.Runtime)]
		public long DeploymentID { get; set; }

		[ModelProperty("IsSystemProject", RetentionType.Local)]
		public bool IsSystemProject { get; private set; }

		[ModelProperty("RuntimeVersion", RetentionType.Runtime)]
		protected string RuntimeVersion
		{
			// Read from the running modeler each time rather than stored on the project.
			get { return ModelerVersion.GetVersionText(); }
		}

		[ModelProperty("ModelVersion", RetentionType.Runtime)]
		public string ModelVersion { get; set; }

		[ModelProperty("SprintrProjectName", RetentionType.Runtime)]
		public string SprintrProjectName { get; set; }

		public string ModelDescription { get; set; }

		[ModelProperty("DataConversionInfo", RetentionType.LocalDb)]
		public DataConversionInfo DataConversionInfo { get; private set; }

		[ModelProperty("ProjectDocuments", RetentionType.LocalDb)]
		public IList<ProjectDocument> ProjectDocuments
		{
			get { return projectDocuments; }
		}

		[ModelProperty("Settings", RetentionType.LoadOnly)]
		public ProjectDocument OldSettings { get; protected set; }

		[ModelProperty("ProjectSecurity", RetentionType.LoadOnly)]
		public ProjectDocument OldProjectSecurity { get; protected set; }

		[ModelProperty("SystemTextCollection", RetentionType.LoadOnly)]
		public ProjectDocument OldSystemTextCollection { get; protected set; }

		[ModelProperty("Navigation", RetentionType.LoadOnly)]
		public ProjectDocument OldDesktopNavigation { get; set; }

		[ModelProperty("MobileNavigation", RetentionType.LoadOnly)]
		public ProjectDocument OldMobileNavigation { get; set; }

		public IModule MySystemModule { get; private set; }

		/// <summary>
		/// Backs both the stored DbModules and UserModules; UserModules hands out a copy, so
		/// callers that change that list do not change the project.
		/// </summary>
		private IList<IModule> userModules = new List<IModule> ();
		[ModelProperty("Modules", RetentionType.Local)]
		protected IList<IModule> DbModules
		{
			get { return userModules; }
		}

		public IList<IModule> UserModules
		{
			get { return userModules.ToList(); }
		}

		public IList<IModule> AllModules
		{
			get
			{
				return GetModules();
			}
		}

		[ModelProperty("Modules", RetentionType.Runtime)]
		protected IList<IModule> RuntimeModules
		{
			// Runtime order is the runtime system module first, then user modules, then external
			// modules.
			get { return ObjectUtil.Singleton(SystemModule.GetRuntimeSystemModule(this)).Concat(userModules).Concat(externalModules).ToList(); }
		}

		private readonly IList<IModule> externalModules = new List<IModule>();

		public IList<IModule> ExternalModules
		{
			get { return externalModules; }
		}

		[ModelProperty("ProjectConversion", RetentionType.Local)]
		public ProjectConversion ProjectConversion { get; set; }

		#endregion
		#endregion

		public string MergeMarkerFilePath
		{
			get { return Path.Combine(this.ProjectDir, MERGE_MARKER_FILE_NAME); }
		}

		public void RaiseStructureChanged()
		{
			// Without a GUI, nothing is queued and no StructureChanged is raised.
			if (ModelerGui.Instance == null) return;
			structureChangedFlag = true;
			ModelerGui.Instance.MainForm.ExecuteAsync(() =>
				{
					if (structureChangedFlag)
					{
						structureChangedFlag = false;
						DoRaiseStructureChanged();
					}
				});
		}

		private void DoRaiseStructureChanged()
		{
			if (StructureChanged != null)
			{
				StructureChanged.Invoke();
			}
		}

		public void RaiseDocumentContentsChanged(IDocument document)
		{
			// The document is postprocessed before listeners run, so handlers see it in its
			// postprocessed state.
			Postprocessor.Postprocess(document);
			if (DocumentContentsChanged != null)
			{
				DocumentContentsChanged.Invoke(document);
			}
		}

		public T Resolve<T>(Identifier<T> identifier) where T : class, IIdentifiable
		{
			return identifier.ApplyResolve<T>(this);
		}

		public IUsages CollectUsages()
		{
			return Usages.CollectUsages(this);
		}

		#region Managed Properties

		public SystemTextCollection SystemTextCollection
		{
			get
			{
				return projectDocuments.OfType<SystemTextCollection>().First();
			}
		}

		protected override sealed bool Convert()
		{
			// Modules are put in SortIndex order before any conversion step runs.
			userModules = userModules.OrderBy(m => m.SortIndex).ToList();

			// The non-short-circuiting |= makes every step run, and the result is true if any of
			// them reported a change; ApplyAccessRules always runs but has no effect on the
			// result.
			var hadProjectConversionMarkers = this.HackProjectInstance(() =>
			{
				var converted = false;
				converted |= this.AddMissingProjectConversion();
				converted |= this.ProjectConversion.DoOneTimeConversions();
				converted |= this.ProjectConversion.Purge();
				converted |= this.SystemTextCollection.FixSystemTexts();
				this.Security.ApplyAccessRules();
				return converted;
			});

			return hadProjectConversionMarkers;
		}

		private void HackProjectInstance(Action action)
		{
			// Adapts an Action to the generic overload by returning a dummy value.
			HackProjectInstance(() =>
				{
					action.Invoke();
					return true;
				});
		}
		private T HackProjectInstance<T>(Func<T> func)
		{
			// Swaps in this project as the global one; the finally block restores the previous
			// project even if func throws.
			var oldProject = ModelerCore.Instance.Project;
			ModelerCore.Instance.Project = this;

			try
			{
				return func.Invoke();
			}
			finally
			{
				ModelerCore.Instance.Project = oldProject;
			}
		}

		private bool AddMissingProjectConversion()
		{
			if (this.ProjectConversion == null)
			{
				this.ProjectConversion = new ProjectConversion(this);
				// A newly created conversion starts with no markers, and true reports that the
				// project changed.
				this.ProjectConversion.Markers.Clear();
				return true;
			}
			return false;
		}

		private void BuildExternalModules()
		{
			// Cleared first so that each rebuild starts from an empty list and modules from
			// earlier builds do not pile up.
			externalModules.Clear();
			PluginBase<ModuleProviderRegistry>.Instance.BuildModules(this);
		}

		[PublicAPI]
		public void AddExternalModule(IModule module)
		{
			externalModules.Add(module);
		}

		[PublicAPI]
		public void RemoveExternalModule(IModule module)
		{
			externalModules.Remove(module);
		}

		void IPostprocess.Postprocess()
		{
			BuildExternalModules();
			Postprocessor.Postprocess(MySystemModule);
		}

		public IProjectSettings Settings
		{
			get { return projectDocuments.OfType<IProjectSettings>().First(); }
		}

		public IList<IModule> GetModules(ModuleCategory moduleCategory = ModuleCategory.All)
		{
			var modules = new List<IModule>();
			// The system module is only listed when the flag is set, the clone exists and this is
			// not itself a system project.
			if (moduleCategory.HasFlag(ModuleCategory.System)
			    && MySystemModule != null
			    && !IsSystemProject) modules.Add(MySystemModule);
			if (moduleCategory.HasFlag(ModuleCategory.User)) modules.AddRange(UserModules);
			if (moduleCategory.HasFlag(ModuleCategory.External)) modules.AddRange(ExternalModules);
			return modules;
		}
		public IList<string> GetModuleNames()
		{
			// Names come from system, user and external modules alike, so validation and
			// unique-name generation avoid clashes with all of them.
			return GetModules(ModuleCategory.All).Select(m => m.Name).ToList();
		}

		IProject IHasContext.GetProject()
		{
			return this;
		}

		public IProjectSecurity Security
		{
			get { return ProjectDocuments.OfType<ProjectSecurity>().First(); }
		}
		#endregion

		#region Modules
		/// <summary>
		/// The Unsafe variants skip saving, confirmation and change events; inserting still sets
		/// the container before the module enters the list.
		/// </summary>
		public void UnsafeAddModule(IModule module)
		{
			UnsafeInsertModule(userModules.Count, module);
		}

		public void UnsafeRemoveModule(IModule module)
		{
			userModules.Remove(module);
		}

		public void UnsafeInsertModule(int index, IModule module)
		{
			module.Container = this;
			userModules.Insert(index, module);
		}

		public void DeleteModule(IModule module)
		{
			// The dialog defaults to Cancel, so the module is deleted only when the user picks the
			// delete-data option.
			var message = "WARNING: If you delete a module, all of its user data will be lost the next time you deploy. If you want to replace this module by a newer version, simply import or download the newer version and choose 'Replace' in the 'Import Module' dialog.\r\n\r\nAre you sure you want to delete the " + module.TypeAndName(true, true) + "?";
			Func<bool> confirmDelete = () => Dialogs.AskWarning(
					message, new[] { OBLITERATE, CANCEL }, CANCEL) == OBLITERATE;

			JustDeleteModule(module, confirmDelete);
		}

		private void JustDeleteModule(IModule module, Func<bool> confirmDelete = null)
		{
			// The Deleter gets the removal from userModules as a callback together with the
			// confirmation; called without a confirmation, the prompt is left null.
			new Deleter(this, null, null).DeleteUnit(module,
				() =>
				{
					userModules.Remove(module);
				}, confirmDelete);
		}

		public Utility.Result ValidateModuleName(string _name)
		{
			return IdentifierUtil.ValidateName<Module>(_name, GetModuleNames(), Module.NameConfig);
		}
		public string GetUniqueModuleName(string prefix)
		{
			return this.CollectUsages().GetUniqueName(prefix, GetModuleNames(), moduleName => new ModuleIdentifier(moduleName));
		}

		public void AddModule(IModule module, bool save, bool raiseStructureChanged = false)
		{
			// The container is set before the module is added and optionally saved; structure
			// listeners are notified only on request.
			module.Container = this;
			userModules.Add(module);
			if (save)
			{
				StorageUI.Save(module);
			}
			if (raiseStructureChanged)
			{
				this.RaiseStructureChanged();
			}
		}

		public IList<IModule> ModulesByName(string moduleName)
		{
			// Uses an exact, case-sensitive match over user modules only and can return several
			// modules; Check, by contrast, compares names without regard to case.
			return userModules.Where(m => m.Name == moduleName).ToList();
		}
		#endregion

		#region IHasCheck Members

		void IHasCheck.Check(Problems problems)
		{
			// Names are compared case-insensitively, so "Sales" and "sales" give one error that
			// points at the locations of both modules.
			var duplicateModuleNames = UserModules.DuplicatesAsDictionary(m => m.Name, StringComparer.InvariantCultureIgnoreCase);
			foreach (var entry in duplicateModuleNames)
			{
				var problem = problems.AddError("Duplicate module name '{0}'.", entry.Key);
				problem.AtLocations(entry.Value.Select(m => new ProjectLocation((IFolder)m)));
			}
		}

		#endregion
	}
}
