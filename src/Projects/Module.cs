/*
 * Represents one module of a project: it owns a domain model and module security, holds app store
 * metadata, and keeps the module's Java source folder on disk in step with renames, deletes and
 * restores through version-control helpers. Rename hands validation to Refactoring.Rename, which
 * calls DoRename to change the name and UpdateFileSystemForMove to move the lower-cased javasource
 * folder. Check reports name problems, common Java package prefixes and duplicate document names
 * per namespace. Move reorders the project's user modules and saves each of them, because each
 * stored sort index is derived from list position. ModuleIdentifier finds a module by exact name
 * within the context's project.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Projects
{
	[ModelClass("Projects", "ModuleImpl", OldQualifiedNames = new[] {"Projects$Module"})]
	public class Module : FolderBase, IModule, IProjectLevelTextContainer, IFromAppstore, IUndoManagerProvider, IFileSystemResource, IDynamicImageProvider
	{
		private string name;
		private DomainModel domainModel;
		private ModuleSecurity moduleSecurity;
		private MxImageCollection _oldImageCollection;
		private Image image;

		private static readonly Image moduleIcon = Zenranix.Modeler.Properties.Resources.module;
		private static readonly NameConfig nameConfig = NameConfig.StrictMaxLength255;

		// Each new module creates its own domain model and security, both pointing back to this
		// module, and is its own ContainingModule.
		public Module(IProject container, string name, bool editable, bool generated) : base(container)
		{
			IsEditable = editable;
			IsGenerated = generated;
			this.name = name;
			SortIndex = default(int);
			domainModel = new DomainModel(this);
			moduleSecurity = new ModuleSecurity(this);
			ContainingModule = this;
		}

		public Module(IProject container, string name) : this(container, name, true, false)
		{}

		// The container is cast with "as", so a storage unit that is not a project gives a null
		// project; the name stays empty until storage fills it.
		[UsedImplicitly]
		private Module(IStorageUnit container) : this(container as IProject, "")
		{}

		[UsedImplicitly]
		private Module() : this(null, "")
		{}

		public bool IsEditable { get; set; }

		public bool IsSystemModule { get; set; }

		[ModelProperty("FromAppStore", RetentionType.Object)]
		public bool FromAppStore { get; set; }

		[ModelProperty("AppStoreGuid", RetentionType.Object)]
		public string AppStoreGuid { get; set; }

		[ModelProperty("AppStoreVersionGuid", RetentionType.Object)]
		public string AppStoreVersionGuid { get; set; }

		[ModelProperty("AppStoreVersion", RetentionType.Object)]
		public string AppStoreVersion { get; set; }

		public override string Name
		{
			get { return name; }
			protected set { name = value; }
		}

		string IModule.Name
		{
			get { return Name; }
			set { Name = value; }
		}

		public int SortIndex { get; private set; }

		// On save the stored value is the module's current position in the project's UserModules
		// (the third module stores 2), with 0 passed to Apply as the fallback; on load the setter
		// only fills SortIndex.
		[ModelProperty("SortIndex", RetentionType.Object)]
		protected int StorageSortIndex
		{
			get { return Container.Apply(project => project.UserModules.IndexOf(this), 0); }
			set { SortIndex = value; }
		}

		[ModelProperty("DomainModel")]
		public DomainModel DomainModel
		{
			get { return domainModel; }
			// Assigning re-parents the domain model to this module; a null value throws when its
			// Container is set.
			set
			{
				domainModel = value;
				domainModel.Container = this;
			}
		}

		IDomainModel IModule.DomainModel
		{
			get { return DomainModel; }
		}

		[ModelProperty("ModuleSecurity", RetentionType.Object)]
		public ModuleSecurity ModuleSecurity
		{
			get { return moduleSecurity; }
			set
			{
				moduleSecurity = value;
				moduleSecurity.Container = this;
			}
		}

		public IModule ContainingModule { get; set; }

		[ModelProperty("ImageCollection", RetentionType.Recycle)]
		public MxImageCollection OldImageCollection
		{
			get { return _oldImageCollection; }
			set { _oldImageCollection = value; }
		}

		// Calculated on each read from GetDocuments, so it is a fresh list every time.
		[ModelProperty("AllDocuments", RetentionType.Calculated)]
		protected List<NamedDocument> AllDocuments
		{
			get { return GetDocuments().ToList(); }
		}

		public ModuleIdentifier Identifier
		{
			get { return new ModuleIdentifier(Name); }
		}

		Identifier IIdentifiable.Identifier
		{
			get { return Identifier; }
		}

		// Hides the base Container by casting the storage container, so a container that is not an
		// IProject throws on read.
		public new IProject Container
		{
			get { return (IProject)base.StorageContainer; }
			set { base.StorageContainer = (IStorageUnit)value; }
		}

		public Image Image
		{
			// Falls back to the shared module icon when no image was assigned.
			get { return image ?? moduleIcon; }
			set { image = value; }
		}

		public override string ToString()
		{
			return Name;
		}

		// Joins the project's Java source directory with the lower-cased module name, so
		// "MyModule" maps to a "mymodule" folder; moduleName lets callers build the path for an
		// old or new name.
		private String GetJavaSourceDir(String moduleName = null)
		{
			return System.IO.Path.Combine(Locations.GetJavaSourceDirectory(Container, false), (moduleName ?? Name).ToLowerInvariant());
		}

		public bool Rename(ActionMode mode, String newName)
		{
			// Passes the current name and the existing module names for validation; the rename and
			// the folder move run as callbacks.
			return Refactoring.Rename(mode, this, nameConfig, name, newName, Container.GetModuleNames(), () => DoRename(newName), null, () => UpdateFileSystemForMove(mode, null, name, null, newName));
		}

		private void DoRename(String newName)
		{
			name = newName; //do not use property setter since it must no be recorded in undo manager
			// Generated modules are renamed in memory only, without saving.
			if (!IsGenerated)
				StorageUI.Save(this);
		}

		public bool UpdateFileSystemForMove(ActionMode mode, IModule oldContainer, string oldName, IModule newContainer, string newName)
		{
			// Folder names are lower-cased, so a case-only rename such as "Foo" to "FOO" needs no
			// move and counts as success.
			if (oldName.EqualsIgnoreCase(newName))
				return true;

			return SvnUtil.MoveDirectory("module", GetJavaSourceDir(oldName), GetJavaSourceDir(newName));
		}

		public void UpdateFileSystemForDelete()
		{
			SvnUtil.DeleteDirectory("module", GetJavaSourceDir());
		}

		public void UpdateFileSystemForRestore()
		{
			String oldPath = GetJavaSourceDir();
			// Reverts only when the folder is absent, leaving an existing folder untouched.
			if (!Directory.Exists(oldPath))
				SvnUtil.Revert(oldPath);
		}

		// Sets the field directly, with no name validation, undo recording, saving or folder move.
		public void UnsafeRename(String newName)
		{
			name = newName;
		}

		public override void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies)
		{
			base.CollectJavaFiles(javaFiles, includeProxies);
			DomainModel.CollectJavaFiles(javaFiles, includeProxies);
			// A proxy file is listed only when the module has constants, at
			// javasource/<lower-cased name>/proxies/constants/Constants.java.
			if (includeProxies && ProxiesCode.GetConstants(this).Any())
				javaFiles.Add(JavaFileKind.JavaProxy, Path.Combine("javasource", this.GetModule().Name.ToLowerInvariant(), "proxies", "constants", "Constants.java"));
			if (includeProxies && ProxiesCode.GetMicroflows(this).Any())
				javaFiles.Add(JavaFileKind.JavaProxy, Path.Combine("javasource", this.GetModule().Name.ToLowerInvariant(), "proxies", "microflows", "Microflows.java"));
		}

		public static NameConfig NameConfig
		{
			get { return nameConfig; }
		}

		public bool IsGenerated { get; set; }

		public override void Check(Problems problems)
		{
			base.Check(problems);

			problems.CheckName(nameConfig, new ProjectLocation(this), Name);

			// The lower-cased name is checked, so "Com" or "JAVA" also triggers the warning.
			if (commonPackagePrefixes.Contains(name.ToLowerInvariant()))
			{
				problems.AddWarning("The name '{0}' is a common Java package prefix. This might lead to problems when deploying your project. See the documentation for details.", name.ToLowerInvariant())
					.AtModule(this);
			}

			CheckForDuplicateNames(problems);
		}

		private static readonly HashSet<string> commonPackagePrefixes = new[] {"com", "org", "net", "edu", "java", "javax"}.ToSet();

		private void CheckForDuplicateNames(Problems problems)
		{
			// Documents are grouped by document type namespace, so equal names in different
			// namespaces are allowed.
			foreach (var documents in GetDocuments().ToMultiDictionary(d => d.DocumentType.Namespace))
			{
				// Within a namespace names compare case-insensitively; "Order" and "order" produce
				// one error listing both locations.
				foreach (var duplicate in documents.Value.DuplicatesAsDictionary(d => d.Name, StringComparer.InvariantCultureIgnoreCase))
				{
					var locations = duplicate.Value.Select(d => new ProjectLocation(d));
					problems.AddError("Duplicate document name '{0}.{1}'.", Name, duplicate.Key).AtLocations(locations);
				}
			}
		}

		public override IModule GetModule()
		{
			return this;
		}

		public override IProject GetProject()
		{
			return Container;
		}

		public UndoManager GetUndoManager()
		{
			// Returns null.
			return null;
		}

		public IEnumerable<string> GetNamesInScope(INamedDocumentType documentType)
		{
			return FolderUtil.GetDocuments(this, d => d.DocumentType.Namespace == documentType.Namespace, false).Select(d => d.Name);
		}

		public String GetUniqueDocumentName(INamedDocumentType documentType, String proposedName)
		{
			// Uniqueness is checked against names in the same namespace, with an identifier built
			// for each candidate name.
			return GetProject().CollectUsages().GetUniqueName(proposedName, GetNamesInScope(documentType), n => documentType.CreateIdentifier(this, n));
		}

		public Result ValidateNewDocumentName(String newDocumentName, INamedDocumentType documentType)
		{
			return NameUtil.ValidateNewName(newDocumentName, NamedDocument.NameConfig, GetNamesInScope(documentType));
		}

		public void Move(Module targetModule, bool after)
		{
			// Moving a module relative to itself does nothing.
			if (targetModule == this)
				return;

			var project = Container;
			// Removal comes first so IndexOf counts positions without this module: moving A after
			// C in A,B,C gives B,C then index 1 plus 1 = 2, so B,C,A. A null target puts the
			// module first.
			project.UnsafeRemoveModule(this);
			int sortIndex = targetModule == null ? 0 : project.UserModules.IndexOf(targetModule) + (after ? 1 : 0);
			project.UnsafeInsertModule(sortIndex, this);

			// All user modules are saved, because every stored sort index shifts when one module
			// moves.
			StorageUI.DatabaseDoInForeground(true, db =>
			{
				foreach (IModule m in project.UserModules)
					db.Save(m, null);
			});

			// Revision status is refreshed only for versioned projects.
			if (project.IsVersioned)
				project.RevStatusCache.RefreshUnits(project.UserModules);
		}
	}

	public class ModuleIdentifier : Identifier<IModule>
	{
		public ModuleIdentifier(string name) : base(name)
		{}

		[FromStorage]
		public static new ModuleIdentifier FromString(string text)
		{
			return FromString<ModuleIdentifier>(text);
		}

		public override Result<INamedObject> ResolveUntypedUncached(IHasContext context)
		{
			IProject project = context.GetProject();
			// Resolution needs a project from the context; otherwise it returns a failure.
			if (project == null)
				return Result.Failure<INamedObject>("context object is not contained by a project");
			// Searches every module category and compares names with ==, so the match is
			// case-sensitive; VerifySingle decides the result from the matches.
			var matches = project.GetModules(ModuleCategory.All).Where(m => m.Name == Name);
			return VerifySingle<INamedObject>(matches);
		}
	}
}
