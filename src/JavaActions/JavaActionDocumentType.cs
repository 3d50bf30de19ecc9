/*
 * Registers the Java action document type through an MEF export of IDocumentType, giving its
 * display names, icon, namespace, category and how identifiers are made. New documents open in an
 * editor straight away, and that editor is modal: a properties control wrapping a
 * JavaActionEditor. Find-document results get parameter and return-type columns added after the
 * base ones.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.JavaActions
{
    [Export(typeof(IDocumentType))]
    public class JavaActionDocumentType : NamedDocumentType<JavaAction>
    {
        public override string Name
        {
            get { return "Java action"; }
        }

        public override string LowerName
        {
            get { return "Java action"; }
        }

        public override Image Icon
        {
            get { return Resources.JavaAction; }
        }

        public override string Namespace
        {
            get { return "Action"; }
        }

        public override string Category
        {
            get { return "Resources"; }
        }

        /// <summary>
        /// The identifier combines the owning module's identifier with the given name.
        /// </summary>
        public override Identifier CreateIdentifier(IModule module, string name)
        {
            return new JavaActionIdentifier(module.Identifier, name);
        }

        public override bool EditNewDocument
        {
            get { return true; }
        }

        /// <summary>
        /// The same action object goes both to the modal wrapper and to the inner JavaActionEditor.
        /// </summary>
        protected override Control CreateEditor(JavaAction publishedWebService)
        {
            return new ModalPropertiesEditorControl(publishedWebService, new JavaActionEditor(publishedWebService));
        }

        public override bool HasModalEditor
        {
            get { return true; }
        }

        protected override void CollectFindDocumentColumns(FindDocumentColumnCollector<JavaAction> collector)
        {
            base.CollectFindDocumentColumns(collector);
            // Each parameter becomes "Name (TypeAsString)", e.g. a parameter count of type Integer
            // gives "count (Integer)", and the pieces are then joined with CommaSeparated.
            collector.Column("Parameters", j =>
                j.Parameters.ConvertAll<string>(p => string.Format("{0} ({1})", p.Name, p.TypeAsString)).CommaSeparated());
            collector.Column("Return type", j =>
                j.ReturnType.ToString());
        }
    }
}
