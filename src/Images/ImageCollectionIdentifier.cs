/*
 * Identifies an image collection document by its module and name, and resolves it by searching the
 * module's image collection documents.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Images
{
    [UIName("Image Collection")]
    public class ImageCollectionIdentifier : NamedDocumentIdentifier<ImageCollectionIdentifier, MxImageCollection>
    {
        public ImageCollectionIdentifier(ModuleIdentifier parentId, string name) : base(parentId, name)
        {
        }

        /// <summary>
        /// Convenience constructor that names the collection "Images" in the given module, the same
        /// name the one-time conversion gives converted collections.
        /// </summary>
        [UsedImplicitly]
        public ImageCollectionIdentifier(string moduleName) : base(new ModuleIdentifier(moduleName), "Images"){}

        protected override IEnumerable<MxImageCollection> GetObjectsInSameScope(Core.IModule parent)
        {
            return parent.GetDocuments<MxImageCollection>();
        }
    }
}
