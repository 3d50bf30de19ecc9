/*
 * Builds the edit dialog for a rollback activity: a variable picker bound to the action's variable
 * name and a checkbox bound to its refresh flag. OK is refused until a variable has been picked.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Rollback
{
    public class RollbackActionForm : MicroflowActionForm<RollbackAction>
    {
        private readonly InputVariableFormPart inputVariablePart;

        public RollbackActionForm(RollbackAction action)
            : base(action)
        {
            // Only object-typed scope variables are offered, while the full scope list is passed
            // as well; the pointer writes the picked name straight into the action.
            var inputVariables = action.Container.ScopeVariables.Where(var => var.DataType.IsObject);
            inputVariablePart = new InputVariableFormPart(action.Container.ScopeVariables, inputVariables,
                PointerUtil.New(() => Element.RollbackVariableName, v => Element.RollbackVariableName = v));
        }

        protected override void CollectActionControls(IGroup form)
        {
            var group = form.AddGroupBox("Action");
            inputVariablePart.CollectControls(group, "Variable");
            group.AddCheckBox("Refresh in client").Get(() => Element.RefreshInClient).Set(v => Element.RefreshInClient = v);
        }

        /// <summary>
        /// Returning false keeps the dialog open so the user can choose a variable before the base
        /// handling runs.
        /// </summary>
        public override bool OnOKPressed()
        {
            if (Element.RollbackVariableName == "")
            {
                Dialogs.Error("Please select a variable first.");
                return false;
            }
            return base.OnOKPressed();
        }
    }
}
