/*
 * Models the change-object activity, which names an object variable to modify. It inherits its
 * list of member changes and its commit and refresh settings from ChangeItemsAction. The variable
 * name drives the entity lookup, the caption, the used-variable list and renaming. Check validates
 * the name and the variable before delegating to the base checks.
 */
namespace Zenranix.Modeler.MicroFlows.Actions.Object.Change
{
    using System.Collections.Generic;
    using System.Linq;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.DomainModels;
    using Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Forms;

    [ModelClass("Microflows", "ChangeAction")]
    [UINameAttribute("Change Object")]
    public class ChangeAction : ChangeItemsAction, IUseVariable
    {
        /// <summary>
        /// Holds the undo-aware name of the variable being changed, which starts empty.
        /// </summary>
        private readonly UndoAware<string> _changeVariableName;

        public ChangeAction(ActionActivity container) : base(container)
        {
            _changeVariableName = new UndoAware<string>(this, "");
        }

        [ModelProperty(Name = "ChangeVariableName", RetentionType = RetentionType.Code)]
        public string ChangeVariableName
        {
            get { return this._changeVariableName.Value; }
            set { this.PropDo("change variable", delegate { this._changeVariableName.Value = value; }); }
        }

        public override void Check(Problems problems)
        {
            if (ChangeVariableName == "")
            {
                problems.AddError("A change variable is required.").At(this);
                // This returns before base.Check, so with no variable the member items are not
                // checked either.
                return;
            }

            // The variable must resolve to an Object type and allow changes.
            problems.AddError(VariableIsValid(GetChangeVariable())).At(this);

            // An action that changes no members, does not commit and does not refresh in the
            // client has no effect, so it is reported.
            if (RefreshInClient == false && Items.Count == 0 && this.Commit == CommitEnum.No)
            {
                problems.AddError("Change action has no items specified and does not commit the object.").At(this);
            }

            base.Check(problems);
        }

        public Variable GetChangeVariable()
        {
            return MicroflowActionUtil.FindVariable(this, ChangeVariableName);
        }

        public override void Edit()
        {
            FormSpecUtil.ShowDialogInTransaction(
                new ChangeActionForm(this), this, "edit change-object action");
        }

        public override string GetCaption()
        {
            string caption = "Change";

            if (ChangeVariableName == "")
                return caption;

            // For example, variable Order with items for attributes Status and Total gives the
            // caption Change 'Order' (Status, Total). The space after the closing quote remains
            // when there are no items.
            caption += string.Format(" '{0}' ", ChangeVariableName);

            if (Items.Any())
            {
                caption += string.Format("({0})", string.Join(", ", Items.Select(GetMemberName)));
            }

            return caption;
        }

        private static string GetMemberName(ChangeActionItem item)
        {
            // Each item names either an attribute or an association, and the attribute is used
            // whenever it is set.
            return item.AttributeId != null ? item.AttributeId.Name : item.AssociationId.Name;
        }

        public override string GetHelpPageName()
        {
            return "Change+Object";
        }

        public override void RenameVariable(string oldName, string newName)
        {
            if (ChangeVariableName == oldName)
            {
                ChangeVariableName = newName;
            }

            // The action's own variable is renamed first, then the base class applies the rename
            // as well.
            base.RenameVariable(oldName, newName);
        }

        public IList<string> GetUsedVariables()
        {
            var result = base.GetUsedVariables();
            if (!string.IsNullOrEmpty(ChangeVariableName))
            {
                result.Add(ChangeVariableName);
            }

            // Returns a new list holding the base variables plus the change variable, if one is
            // set.
            return result.ToList();
        }

        public override IEntity Entity
        {
            get
            {
                return MicroflowActionUtil.FindEntityOfVariableType(this, ChangeVariableName);
            }
        }

        public static Result VariableIsValid(Variable variable)
        {
            // The type check comes first, so a non-object variable that is also read-only reports
            // only the type mismatch, with its actual type in the message.
            if (variable.DataType.Kind != DataTypeKind.Object)
            {
                return Result.Failure(
                    "Variable '{0}' is of type {1}, but should be of type Object.", 
                    variable.Name,
                    variable.DataType);
            }
            else if (!variable.AllowChanges)
            {
                return Result.Failure("It is not allowed to change variable '{0}'", variable.Name);
            }

            return Result.Success();
        }
    }
}
