using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.DataTypes;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    /// <summary>
    /// The properties dialog of a microflow or rule. The fields edit copies of the document's
    /// values; OK writes them to the document as one undo step, Cancel leaves it untouched.
    /// </summary>
    internal abstract class MicroflowBasePropertiesFormSpec<T> : DefaultFormSpec where T : MicroflowBase
    {
        protected readonly T document;
        private string documentation;
        private DataType returnType;
        private bool markAsUsed;
        private bool applyEntityAccess;

        protected MicroflowBasePropertiesFormSpec(T document)
        {
            this.document = document;
            documentation = document.Documentation;
            returnType = document.ReturnType;
            markAsUsed = document.MarkAsUsed;
            applyEntityAccess = document.ApplyEntityAccess;
        }

        public override string Title
        {
            get { return "Properties of " + Description.TypeAndName(document, false, true); }
        }

        public override string HelpPageName
        {
            get { return document.GetHelpPageName(); }
        }

        public override int Width
        {
            get { return 560; }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            var commonGroup = grp.AddGroupBox("Common");
            // The name is changed by renaming the document, not here.
            commonGroup.AddTextBox("Name").Get(() => document.Name);
            commonGroup.AddMultilineTextBox("Documentation")
                .Get(() => documentation)
                .Set(v => documentation = v);

            grp.AddGroupBox("Output")
                .AddFormControl("Return type", new DataTypeEditController(document.GetFolderBase(), document.GetAllowedReturnTypes().ToList()))
                .Get(() => returnType)
                .Set(v => returnType = v);

            grp.AddGroupBox("Usage")
                .AddRadioButtonsBool("Mark as used")
                .Get(() => markAsUsed)
                .Set(v => markAsUsed = v);

            var securityGroup = grp.AddGroupBox("Security");
            AddSecurityControls(securityGroup);
        }

        /// <summary>
        /// Overridden by subclasses to add security controls after entity access.
        /// </summary>
        protected virtual void AddSecurityControls(GroupBoxSpec securityGroup)
        {
            securityGroup
                .AddRadioButtonsBool("Apply entity access")
                .Get(() => applyEntityAccess)
                .Set(v => applyEntityAccess = v);
        }

        public override bool OnOKPressed()
        {
            UndoManager.Do(document, "edit properties", Apply);
            return true;
        }

        /// <summary>
        /// Writes the edited values to the document; subclasses write their own after these.
        /// </summary>
        protected virtual void Apply()
        {
            document.Documentation = documentation;
            document.ReturnType = returnType;
            document.MarkAsUsed = markAsUsed;
            document.ApplyEntityAccess = applyEntityAccess;
        }
    }
}
