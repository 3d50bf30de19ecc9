/*
 * Document type for domain models, exported through MEF as an IDocumentType. It supplies the
 * display name and icon, and shows each DomainModel in a non-modal DomainModelEditor.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    [Export(typeof(IDocumentType))]
    internal class DomainModelDocumentType : DocumentType<DomainModel>
    {
        public override string Name
        {
            get { return "Domain model"; }
        }

        public override Image Icon
        {
            get { return Properties.Resources.metamodel; }
        }

        public override bool HasModalEditor
        {
            get { return false; }
        }

        protected override Control CreateEditor(DomainModel publishedWebService)
        {
            // A fresh editor is built for the given domain model on each call.
            return new DomainModelEditor(publishedWebService);
        }
    }
}
