/*
 * One-time project conversion: for each user module it takes the old image collection, renames it
 * to "Images" and adds it to the module as a named document.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Images
{
    internal class ImageCollectionToNamedDocumentConversion : IOneTimeConversion
    {
        public const string CONVERTED_IMAGE_COLLECTION_NAME = "Images";

        public string Name
        {
            get { return "ImageCollectionToNamedDocumentConversion"; }
        }

        public void Convert(IProject project)
        {
            foreach (IModule m in project.UserModules)
            {
                // Casts to the concrete Module to reach OldImageCollection; a module of any other
                // type makes the cast throw.
                var module = (Module)m;
                MxImageCollection c = module.OldImageCollection;
                c.UnsafeRename(CONVERTED_IMAGE_COLLECTION_NAME);
                module.AddDocument(c, false);
            }
        }
    }
}
