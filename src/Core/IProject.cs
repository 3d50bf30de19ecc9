/*
 * Central contract of a project. It exposes where the project lives on disk, its deployment and
 * version-control state, and its modules, settings, security and texts. It also declares events
 * for changes to the structure and to document contents, with matching Raise methods.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.Core
{
	public interface IProject : IStorageUnit
	{
		string Name { get; }
		string SafeName { get; }
		IModule MySystemModule { get; }
		bool IsSystemProject { get; }
		string ProjectDir { get; }
		string FilePath { get; set; }
		string DeploymentDir { get; }
		string MdpFilePath { get; }

		long DeploymentID { get; set; }

		string ModelVersion { get; set; }
		string ModelDescription { get; set; }

		bool IsVersioned { get; }

		IRevLocation RevLocation { get; }

		/// <summary>
		/// Don't use this property unless you're in ModelerGUI.dll.
		/// </summary>
		RevStatusCache RevStatusCache { get; }

		string MergeMarkerFilePath { get; }

		void InitializeRevStatusCache();

		string SprintrProjectName { get; set; }

		Sprint Sprint { get; set; }

		event Action<Sprint> SprintChanged;

		IList<ProjectDocument> ProjectDocuments { get; }
		IProjectSettings Settings { get; }
		IProjectSecurity Security { get; }

		SystemTextCollection SystemTextCollection { get; }

		ProjectDocument OldSettings { get; }
		ProjectDocument OldProjectSecurity { get; }
		ProjectDocument OldSystemTextCollection { get; }
		ProjectDocument OldDesktopNavigation { get; set; }
		ProjectDocument OldMobileNavigation { get; set; }

		IList<IModule> AllModules { get; }
		IList<IModule> UserModules { get; }
		IList<IModule> ExternalModules { get; }
		/// <summary>
		/// ModuleCategory.All is the default, so a call to GetModules() with no argument asks for
		/// every category.
		/// </summary>
		IList<IModule> GetModules(ModuleCategory moduleCategory = ModuleCategory.All);
		IList<string> GetModuleNames();
		IList<IModule> ModulesByName(string moduleName);

		string GetUniqueModuleName(string proposedName);
		Result ValidateModuleName(string newName);

		/// <summary>
		/// raiseStructureChanged defaults to false. A caller that leaves it false can still raise
		/// the event later through RaiseStructureChanged.
		/// </summary>
		void AddModule(IModule module, bool save, bool raiseStructureChanged = false);
		/// <summary>
		/// The Unsafe variants sit beside AddModule and DeleteModule but take no save or event
		/// option. UnsafeInsertModule also takes a list index.
		/// </summary>
		void UnsafeAddModule(IModule module);
		void UnsafeRemoveModule(IModule module);
		void UnsafeInsertModule(int index, IModule module);
		void DeleteModule(IModule module);
		void AddExternalModule(IModule module);
		void RemoveExternalModule(IModule module);

		/// <summary>
		/// A string-keyed bag whose values are typed object, so readers must cast what they fetch.
		/// </summary>
		IDictionary<string, object> ProjectPluginState { get; }

		/// <summary>
		/// In C# only the implementing class can invoke an event. RaiseStructureChanged and
		/// RaiseDocumentContentsChanged let other code trigger these events.
		/// </summary>
		event Action StructureChanged;
		event Action<IDocument> DocumentContentsChanged;

		void RaiseStructureChanged();
		void RaiseDocumentContentsChanged(IDocument document);

		/// <summary>
		/// The type parameter has the same constraint as IIdentifierResolver.ApplyResolve: a
		/// reference type that implements IIdentifiable.
		/// </summary>
		T Resolve<T>(Identifier<T> identifier) where T : class, IIdentifiable;
		IUsages CollectUsages();
	}
}
