/*
 * Dialog for ListOperationsAction. A combo box chooses one of eight operation kinds, the current
 * operation supplies its own controls, and a variable-source part edits the result variable.
 * Changing the kind replaces the action's Operation with a fresh instance and rebuilds the
 * operation part from it. On OK, the operation part, then the output part, then the base form must
 * each accept before the dialog closes.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations;
using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations;
using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.InspectsAttributes;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions
{
  public class ListOperationsActionForm : MicroflowActionForm<ListOperationsAction>
  {
    private readonly ListOperationsAction action;
    private IFormPart operationFormPart;
    private readonly VariableSourceFormPart variableSourceFormPart;
    private readonly List<Variable> scopeVariables;

    public ListOperationsActionForm(ListOperationsAction action)
      : base(action)
    {
      this.action = action;
      // Captured once and handed to every operation form part, including parts built later after
      // the kind changes.
      scopeVariables = action.Container.ScopeVariables;
      operationFormPart = action.Operation.GetFormPart(scopeVariables);
      // The data type is supplied as a function, so the output part reads the result type of
      // whichever operation is current.
      variableSourceFormPart = VariableSourceFormPart.New(action, () => true, 
                                                          () => Element.VariableDataType,
                                                          "", false);
    }

    protected override void CollectActionControls(IGroup form)
    {
      var actionGroup = form.AddGroupBox("Action");
      var types = ListUtil.New(
        typeof(Union),
        typeof(Intersect),
        typeof(Subtract),
        typeof(Contains),
        typeof(Equals),
        typeof(Sort),
        typeof(Filter),
        typeof(Find)
        );
      // The getter returns the operation's runtime type, so the current operation shows as the
      // matching entry in the type list.
      actionGroup.AddComboBox("Operation", types, t => t.Type()).
        Get(() => Element.Operation.GetType()).
        Set(v =>
        {
          // The form part must be rebuilt only after the new operation is assigned; otherwise it
          // would keep editing the replaced operation.
          action.Operation = ListOperation.CreateFromType(v, action);
          operationFormPart = Element.Operation.GetFormPart(this.scopeVariables);
        });

      // Controls added here come from the part that is current at the moment of collection.
      operationFormPart.CollectControls(actionGroup);
    }

    protected override void CollectOutputControls(IGroup grp)
    {
      variableSourceFormPart.CollectControls(grp);
    }

    public override bool OnOKPressed()
    {
      // && stops at the first part that refuses, so the later checks are skipped.
      return operationFormPart.BeforeCommit() && variableSourceFormPart.BeforeCommit() && base.OnOKPressed();
    }
  }
}
