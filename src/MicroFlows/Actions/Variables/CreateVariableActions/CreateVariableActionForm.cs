/*
 * Dialog for editing a CreateVariableAction, made of a data type picker, a Generate button, an
 * initial value expression editor and an output variable name part. Both form parts read and write
 * the action through getter and setter pointers. The expression language is passed as a factory,
 * so it is built from whatever data type the action holds when the part calls it. OnOKPressed
 * checks the type, then the expression, then the output name, and stops at the first one that
 * fails.
 */
using System;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.DataTypes;

namespace Zenranix.Modeler.MicroFlows.Actions.Variables.CreateVariableActions
{
    public class CreateVariableActionForm : MicroflowActionForm<CreateVariableAction>
    {
        private readonly MicroflowExpressionFormPart microflowExpressionFormPart;
        private readonly OutputVariableFormPart outputVariableFormPart;

        public CreateVariableActionForm(CreateVariableAction action) : base(action){

            microflowExpressionFormPart = new MicroflowExpressionFormPart(() => new MicroFlowExpressionLanguage(Element.GetMicroFlowExpressionContext(Element.VariableDataType)), PointerUtil.New(() => Element.InitialValue, v => Element.InitialValue = v));
            outputVariableFormPart = new OutputVariableFormPart(action.GetMicroflow(), PointerUtil.New(() => action.VariableName, v => action.VariableName = v));
        }

        protected override void CollectActionControls(IGroup form)
        {
            var options = form.AddGroupBox("Action");

            // The picker is limited to the allowed variable types within the element's folder, and
            // its validator flags an unknown type as an error.
            options.AddFormControl("Data type", new DataTypeEditController(Element.GetFolderBase(), CreateVariableAction.ALLOWED_VARIABLE_TYPES)).Get(() => Element.VariableDataType).Set(v => Element.VariableDataType = v).Validate(() => 
            {
                return Element.VariableDataType.IsUnknown ? new Validation(ValidationType.Error, "Please select a valid data type.") : null;
            });
            options.AddButton("Generate...", GenerateExpression, 23);
            microflowExpressionFormPart.CollectControls(options);
        }

        protected override void CollectOutputControls(IGroup outputGroup)
        {
            outputVariableFormPart.CollectControls(outputGroup);
        }

        private void GenerateExpression()
        {
            DataType dataType = Element.VariableDataType;
            // The wizard needs a known type; the expression text is replaced only when the wizard
            // closes with OK.
            if (dataType.IsUnknown)
            {
                Dialogs.Error("Please select a valid data type first.");
                return;
            }

            using (var form = new ExpressionWizardForm(Element, dataType, Element.Container.ScopeVariables))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    microflowExpressionFormPart.SetText(form.Expression.ToString());
                }
            }
        }
        
        public override bool OnOKPressed()
        {
            // Returning false keeps the dialog open; a true result from ShowErrorDialog is treated
            // as a failure, and the base checks run only if all three pass.
            if (Element.VariableDataType.Equals(DataType.Unknown))
            {
                Dialogs.Error("Please select a valid data type first.");
                return false;
            }
            if (microflowExpressionFormPart.OnOKPressed().ShowErrorDialog())
            {
                return false;
            }
            if (outputVariableFormPart.OnOKPressed().ShowErrorDialog())
            {
                return false;
            }
            return base.OnOKPressed();
        }
    }
}
