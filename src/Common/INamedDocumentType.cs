using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// A type of document (class) that is part of the namespace, that is, part of the object hierarchy
	/// </summary>
	public interface INamedDocumentType : IDocumentType
	{
		/// <summary>
		/// Category and Namespace place this document type in the object hierarchy.
		/// </summary>
		string Category { get; }
		string Namespace { get; }
		bool EditNewDocument { get; }

		/// <summary>
		/// Returns an empty option when no document could be created in the folder.
		/// </summary>
		Option<INamedDocument> CreateDocument(IFolder container);
		/// <summary>
		/// Builds the identifier a document of this type named name in module would have.
		/// </summary>
		Identifier CreateIdentifier(IModule module, string name);
		ProjectExplorerNode CreateDocumentNode(INamedDocument doc, ProjectExplorerTreeInfo info);
		IFindDocumentsEntry GetFindDocumentsEntry();
	}
}
