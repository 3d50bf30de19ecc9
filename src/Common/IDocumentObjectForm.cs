
/*
 * Declares two contracts, one for forms and one for property objects, and each exposes an
 * IDocumentObject through GetDocumentObject.
 */
namespace Zenranix.Modeler.Common
{
	public interface IDocumentObjectForm : Zenranix.Modeler.Utility.UIFramework.Forms.IFormSpec
	{
		IDocumentObject GetDocumentObject();
	}

	public interface IDocumentObjectProperties : Zenranix.Modeler.Utility.Property.IPropertiesObject
	{
		IDocumentObject GetDocumentObject();
	}
}
