using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// Modal property grid editor for the allowed roles of a document: a dialog with the module
    /// roles of the document's module. OK replaces the allowed roles; the grid shows them again
    /// through its own getter, so the incoming value is returned unchanged.
    /// </summary>
    class ModuleRoleSelectorEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var document = UITypeEditorUtil.ExtractDocumentObject<IModuleRoleSelectorDocument>(context);
            var spec = new AllowedRolesFormSpec(document);
            if (spec.ShowDialog())
            {
                document.SetAllowedRoles(spec.RoleIds);
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        private class AllowedRolesFormSpec : DefaultFormSpec
        {
            private readonly IModuleRoleSelectorDocument document;

            public AllowedRolesFormSpec(IModuleRoleSelectorDocument document)
            {
                this.document = document;
                RoleIds = document.AllowedRoleIds.ToList();
            }

            public List<ModuleRoleIdentifier> RoleIds { get; private set; }

            public override string Title
            {
                get { return "Allowed Roles of " + Description.TypeAndName(document, false, true); }
            }

            public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
            {
                grp.AddGroupBox("Allowed roles")
                    .AddFormControl("Allowed roles", new ModuleRoleSelectorEditController(document.GetModule(), 200, true))
                    .Get(() => RoleIds)
                    .Set(v => RoleIds = v.ToList())
                    .ShowLabel(false);
            }
        }
    }
}
