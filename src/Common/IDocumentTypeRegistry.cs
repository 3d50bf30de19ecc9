/*
 * Looks up the IDocumentType that describes a given document, through Get.
 */
namespace Zenranix.Modeler.Common
{
	public interface IDocumentTypeRegistry
	{
		IDocumentType Get(IDocument document);
	}
}
