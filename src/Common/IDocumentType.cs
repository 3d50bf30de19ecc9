/*
 * Describes a kind of document by its name, lowercase name, icon, visibility, weight and runtime
 * System.Type. Edit opens a document of this kind; focusObject defaults to null and isNew defaults
 * to false.
 */
using System.Drawing;

namespace Zenranix.Modeler.Common
{
    public interface IDocumentType
	{
		string Name { get; }
		string LowerName { get; }
		Image Icon { get; }
		bool HasModalEditor { get; }
		bool Visible { get; }
		float Weight { get; }

		void Edit(IDocument document, IDocumentObject focusObject = null, bool isNew = false);
		System.Type Type { get; }
	}
}
