/*
 * Edits a change-object action: the user picks which in-scope variable the action changes, then
 * adds change items for that variable's entity. The constructor keeps only the container's scope
 * variables that pass ChangeAction.VariableIsValid, and it preselects the one whose name matches
 * the stored ChangeVariableName. The combo box keeps the variable field and the element's name in
 * step. AddChangeActionItem relies on that field to find the entity it passes to the item dialog.
 */
namespace Zenranix.Modeler.MicroFlows.Actions.Object.Change
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Forms;

    public class ChangeActionForm : ChangeItemsActionForm<ChangeAction>
    {
        private readonly List<Variable> objectVars;
        private Variable variable;

        public ChangeActionForm(ChangeAction action)
            : base(action)
        {
            objectVars = action.Container.ScopeVariables.FindAll(delegate(Variable v) { return ChangeAction.VariableIsValid(v).Successful; });
            // If no valid variable has the stored name, variable stays null, which leaves the
            // combo box empty and blocks adding items.
            variable = objectVars.Find(v => v.Name == action.ChangeVariableName);
        }

        protected override void CollectInputControls(IGroup inputGroup)
        {
            // Clearing the selection writes an empty string, not null, back to the element's
            // ChangeVariableName.
            inputGroup
                .AddComboBox("Variable", objectVars, v => v.DisplayMember)
                .Get(() => variable)
                .Set(v => { variable = v; Element.ChangeVariableName = variable == null ? "" : variable.Name; });
        }

        protected override ChangeActionItem AddChangeActionItem()
        {
            if (variable == null)
            {
                Dialogs.Error("Please select a change variable first.");
                return null;
            }

            var entity = GetChangeVariableEntity();
            if (entity == null)
            {
                Dialogs.Error(string.Format("Entity of change variable '{0}' does not exist.", variable.Name));
                return null;
            }

            // The undo lambda sets result, and result stays null when the dialog is cancelled, so
            // the caller gets null both for a cancel and for the two error cases above.
            ChangeActionItem result = null;
            UndoManager.Do(Element, "add change member action", () =>
            {
                var item = new ChangeActionItem(Element);
                using (var frm = new ChangeActionItemForm(entity, item))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // The item is added only on OK, so a cancelled dialog leaves Items
                        // unchanged inside the undo step.
                        Element.Items.Add(item);
                        result = item;
                    }
                }
            });
            return result;
        }

        private DomainModels.IEntity GetChangeVariableEntity()
        {
            // Returns null when no variable is selected or its data type has no entity id; both
            // are checked before Entity is read.
            return variable == null || variable.DataType.EntityId == null ? null : variable.DataType.Entity;
        }
    }
}
