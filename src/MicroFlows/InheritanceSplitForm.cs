/*
 * Form for an inheritance split. A Common group binds the caption. An Input group delegates to an
 * input-variable form part, which offers the split's object-typed scope variables and writes the
 * chosen name into SplitVariableName.
 */
using System.Linq;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    class InheritanceSplitForm : DefaultFormSpec
    {
        private readonly InheritanceSplit split;
        private readonly InputVariableFormPart inputVariableFormPart;

        public InheritanceSplitForm(InheritanceSplit split)
        {
            this.split = split;
            // Only variables whose data type is an object are offered, while the full scope list
            // is still passed as the first argument. Where is lazy, so the filter runs when the
            // form part enumerates it.
            var entityVariables = split.ScopeVariables.Where(v => v.DataType.IsObject);
            inputVariableFormPart = new InputVariableFormPart(split.ScopeVariables,
                entityVariables,
                PointerUtil.New(() => split.SplitVariableName, v => split.SplitVariableName = v));
        }

        public override string Title
        {
            get { return "Inheritance Split"; }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            var basicGroup = grp.AddGroupBox("Common");
            basicGroup.AddTextBox("Caption")
               .Get(() => this.split.Caption)
               .Set(v => this.split.Caption = v)
               .MakeDefaultProperty();

            inputVariableFormPart.CollectControls(grp.AddGroupBox("Input"), "Variable");
        }

        public override string HelpPageName
        {
            // Delegates to the split, so the help page follows the split itself.
            get { return split.GetHelpPageName(); }
        }
    }
}
