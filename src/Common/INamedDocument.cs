/*
 * Declares a document inside a project folder that has a name, an identifier, documentation and
 * usages. The document can be excluded, renamed, moved to another module, and asked for its Java
 * files.
 */
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Common
{
	public interface INamedDocument : IDocument, IStorageUnit, IHasUsages, IDocumentedObject, IIdentifiable
	{
		bool Excluded { get; set; }

		Projects.IFolder Container { get; set; }

		INamedDocumentType DocumentType { get; }

		bool UsedImplicitly { get; }

		bool RenameTabbedDocument(string newName);

		void CollectJavaFiles(Dependencies.JavaFiles javaFiles, bool includeProxies);
		
		void UnsafeRename(string newName);

		bool MoveFile(ActionMode mode, Core.IModule newModule, string newName);
	}
}
