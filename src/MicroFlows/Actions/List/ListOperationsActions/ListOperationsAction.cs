/*
 * Models the "List operation" microflow action, which wraps one ListOperation object and a result
 * variable name. Validation, tasks, caption, renaming, used variables, usages and the result data
 * type all delegate to the current Operation, so replacing the operation changes all of them
 * together. The result name is undo-aware and is changed through UndoManager.PropDo. The
 * properties marked RetentionType.Old are only declared here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions
{
  [ModelClass("Microflows", "ListOperationsAction")]
  [UIName("List Operation")]
  public class ListOperationsAction : MicroflowAction, IHasTasks, IVariableSource, IUseVariable, IUseVariableBase
  {
    private readonly UndoAware<ListOperation> _operation;
    private readonly UndoAware<string> _resultVariableName;
    
    public ListOperationsAction(ActionActivity container)
      : base(container)
    {
      // Starts as a Union, so Operation is set from construction onward and the delegating members
      // always have an object to call.
      _operation = new UndoAware<ListOperation>(this, new Union(this));
      _resultVariableName = new UndoAware<string>(this, "");
    }

    [ModelProperty("Variable1Name", RetentionType.Old)]
    public string OldVariable1Name { get; set; }

    [ModelProperty("Variable2Name", RetentionType.Old)]
    public string OldVariable2Name { get; set; }

    [ModelProperty("Expression", RetentionType.Old)]
    public MicroFlowExpression OldExpression { get; set; }

    [ModelProperty("Operation", RetentionType.Old)]
    public ListOperationsEnum OldOperation { get; set; }

    public override void Check(Problems problems)
    {
      Operation.Check(problems);
    }
    [ModelProperty("Attribute", RetentionType.Old)]
    public AttributeIdentifier OldAttributeId { get; set; }

    [ModelProperty("NewOperation", RetentionType.UserData)]
    public ListOperation Operation
    {
      get { return _operation.Value; }
      set { _operation.Value = value; }
    }

    public override void Edit()
    {
      FormSpecUtil.ShowDialogInTransaction(new ListOperationsActionForm(this), this, "edit list operation");
    }

    public void RegisterTasks(TaskRegistry registry, TabbedEditorControl tabbedEditor, Point point)
    {
      Operation.RegisterTasks(registry);
    }

    protected override bool? HasRuntimeSideEffect
    {
      get { return false; }
    }

    public override string GetCaption()
    {
      // The caption is the operation's own type name, so it follows whichever operation is set.
      return Operation.Type(false);
    }

    public override string GetHelpPageName()
    {
      return "List+Operation";
    }

    [ModelProperty("ResultVariableName", RetentionType.UserData)]
    public string VariableName
    {
      get { return _resultVariableName.Value; }
      set { UndoManager.PropDo(this, "result variable name", () => _resultVariableName.Value = value); }
    }

    /// <summary>
    /// Read from the operation on every access, so it changes as soon as the operation is replaced.
    /// </summary>
    public DataType VariableDataType { get { return Operation.ResultDataType; } }

    public void RenameVariable(string oldName, string newName)
    {
      // Renames only inside the operation; the result name held in VariableName is not touched.
      Operation.RenameVariable(oldName, newName);
    }

    public IList<string> GetUsedVariables()
    {
      // Copied into a new list so callers receive an IList.
      return Operation.GetUsedVariables().ToList();
    }

    public override void CollectUsages(Usages usages)
    {
      Operation.CollectUsages(usages);
    } 
  }
}
