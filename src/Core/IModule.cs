/*
 * Declares a module: a folder that is also an identifiable model object and owns a domain model
 * and module security. It redeclares Name, Identifier and Container with narrower or settable
 * forms, and offers naming checks for documents within its scope.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core
{
	[ModelInterface("Projects", "Module")]
	public interface IModule : IFolder, IIdentifiable, IProjectLevelTextContainer, IFromAppstore, IUndoManagerProvider
	{
		/// <summary>
		/// The new keyword hides the inherited member. Code typed as IModule sees this settable
		/// Name, while code typed through a base interface sees the base member.
		/// </summary>
		[ModelPropertyAttribute("Name", RetentionType.Modifiable)]
		new string Name { get; set; }

		int SortIndex { get; }
		IDomainModel DomainModel { get; }
		new ModuleIdentifier Identifier { get; }
		new IProject Container { get; set; }
		IModule ContainingModule { get; set; }
		bool IsEditable { get; set; }
		
		/// <summary>
		/// Modules are considered system modules once they provide platform support, i.e. 'System', 'Atlas_Core', 'CommonUserFiles'
		/// </summary>
		bool IsSystemModule { get; set; }		
		bool IsGenerated { get; }
		ModuleSecurity ModuleSecurity { get; }

		/// <summary>
		/// Name lookups are scoped by document type, so GetUniqueDocumentName and
		/// ValidateNewDocumentName also take an INamedDocumentType.
		/// </summary>
		System.Collections.Generic.IEnumerable<string> GetNamesInScope(INamedDocumentType documentType);
		string GetUniqueDocumentName(INamedDocumentType documentType, string proposedName);
		Result ValidateNewDocumentName(string newDocumentName, INamedDocumentType documentType);
		bool Rename(ActionMode actionMode, string newName);
		void UnsafeRename(string newName);
	}
}
