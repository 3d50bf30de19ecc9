/*
 * Registers image collections as a document type through an MEF export. It supplies their display
 * name, icon and category, creates their identifiers from a module and a name, and builds an
 * ImageCollectionEditor control for editing them.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;

using System.Drawing;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Images
{
    [Export(typeof(IDocumentType))]
    internal class ImageCollectionType : NamedDocumentType<MxImageCollection>
    {
        public override string Name
        {
            get { return "Image collection"; }
        }

        public override Image Icon
        {
            get { return Resources.pictures; }
        }

        public override string Category
        {
            get { return "Page resources"; }
        }

        public override Identifier CreateIdentifier(IModule module, string name)
        {
            return new ImageCollectionIdentifier(module.Identifier, name);
        }

        protected override Control CreateEditor(MxImageCollection publishedWebService)
        {
            return new ImageCollectionEditor(publishedWebService);
        }

        /// <summary>
        /// Reports false, so the type does not declare a modal editor.
        /// </summary>
        public override bool HasModalEditor
        {
            get { return false; }
        }
    }
}
