using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// Exported MEF document type for ModuleSecurity. It is titled "Security", uses the key icon,
    /// and opens in a modal editor.
    /// </summary>
    [Export(typeof(IDocumentType))]
    class ModuleSecurityType : DocumentType<ModuleSecurity>
    {
        /// <summary>
        /// Wraps a ModuleSecurityForm in a modal properties editor that is 800 wide. Its title
        /// comes from this type's description in title case. The form's Shown handler is passed on
        /// as ShownAction so it runs when the editor is displayed.
        /// </summary>
        protected override Control CreateEditor(ModuleSecurity publishedWebService)
        {
            var moduleSecurityForm = new ModuleSecurityForm(publishedWebService);
            return new ModalPropertiesEditorControl(publishedWebService, moduleSecurityForm, Description.TypeAndName(this).TitleCase())
                   {
                       ShownAction = moduleSecurityForm.Shown,
                       Width = 800
                   };
        }

        public override string Name { get { return "Security"; } }

        public override Image Icon { get { return Properties.Resources.key; } }

        public override bool HasModalEditor { get { return true; } }
    }
}
