/*
 * Declares a document object linked to an entity through EntityId. It carries the same undo,
 * storage, help-page and context interfaces that IDocumentedObject extends.
 */
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public interface IEntityContainer : IDocumentObject, IUndoManagerProvider, IStorageObject, IHelpPageNameProvider, IHasContext
	{
		EntityIdentifier EntityId { get; }
	}
}
