/*
 * Declares a documented model object whose Documentation text is a stored model property, and a
 * provider that hands out such an object.
 */
namespace Zenranix.Modeler.Common
{
	public interface IDocumentedObject : IDocumentObject, Utility.IUndoManagerProvider, Zenranix.Modeler.Storage.IStorageObject, IHelpPageNameProvider, Projects.IHasContext
	{
		[Zenranix.Modeler.Storage.ModelProperty("Documentation", Zenranix.Modeler.Storage.RetentionType.Keep)]
		string Documentation { get; set; }
	}

	public interface IDocumentedObjectProvider
	{
		IDocumentedObject GetDocumentedObject();
	}
}
