/*
 * Represents a microflow activity that calls another microflow through a MicroflowCall object,
 * which handles argument postprocessing, usages, checks and variable renames. The call's return
 * value becomes a variable only when UseReturnVariable is set and the called microflow's return
 * type is a value, and Check asks for a variable name under the same two conditions. A microflow
 * can be set as the target by dropping it on the activity. The context menu offers a "Go to
 * microflow" command, and the connector nodes list the microflows from system and user modules.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions
{
  [ModelClass("Microflows", "MicroflowCallAction")]
  public class MicroFlowCallAction: MicroflowAction, IContextMenu, IUseVariable, IMaybeVariableSource
  {
    /// <summary>
    /// New actions start out capturing the return value, so an empty name is reported by Check once
    /// a value-returning microflow is chosen.
    /// </summary>
    public const bool DEFAULT_USE_RETURN_VARIABLE = true;

    /* Requirement: the data type of the return variable must be the return type of the microfow. */

    private MicroflowCall microflowCall;

    private readonly UndoAware<bool> _useReturnVariable;

    private readonly UndoAware<string> _variableName;

    public MicroFlowCallAction(ActionActivity container) : base(container)
    {
      microflowCall = new MicroflowCall(this);
      _useReturnVariable = new UndoAware<bool>(this, DEFAULT_USE_RETURN_VARIABLE);
      _variableName = new UndoAware<string>(this, "");
    }

    [ModelProperty("MicroflowCall", RetentionType.Mprj)]
    public MicroflowCall MicroFlowCall
    {
      get { return microflowCall; }
      internal set { microflowCall = value; }
    }
    
    [ModelProperty("UseReturnVariable", RetentionType.Mprj)]
    public bool UseReturnVariable
    {
      get
      {
        return _useReturnVariable.Value;
      }
      set
      {
        _useReturnVariable.Value = value;
      }
    }


    [ModelProperty("ResultVariableName", RetentionType.Mprj)]
    public string VariableName
    {
      get
      {
        return _variableName.Value;
      }
      set
      {
        UndoManager.PropDo(this, "variable name", delegate
        {
          _variableName.Value = value;
        });
      }
    }

    /// <summary>
    /// Built anew on each read: null when the flag is off or the return type is not a value,
    /// otherwise a definition typed with the called microflow's return type.
    /// </summary>
    public VariableDefinition Variable
    {
      get
      {
        if (!UseReturnVariable)
        {
          return null;
        }
        var returnType = GetSubmicroflowReturnType();
        if (!returnType.IsValue)
        {
          return null;
        }

        // The pointer lets the definition read and rename the action's variable through
        // VariableName, whose setter records the change with UndoManager.
        Pointer<string> pointer = PointerUtil.New(() => VariableName, v => VariableName = v);

        return VariableDefinition.New(pointer, returnType);
      }
    }

    public DataType GetSubmicroflowReturnType()
    {
      var microflow = microflowCall.Microflow;
      // An unresolved call target yields DataType.Unknown rather than null.
      if (microflow == null)
        return DataType.Unknown;

      return microflow.ReturnType;
    }

    public override void Postprocess()
    {
      base.Postprocess();
      // The base postprocess runs first, then the call is processed with the variables in scope at
      // the containing activity.
      microflowCall.CrappyPostprocess(Container.ScopeVariables);
    }

    public override void CollectUsages(Usages usages)
    {
      microflowCall.CollectUsages(usages);
    }
    
    public override void Check(Problems problems)
    {
      microflowCall.Check(GetMicroflow(), Container, problems);

      // Example: flag on, name "" and a called microflow whose return type is a value gives "No
      // variable name specified."; if the return type is not a value, no error is raised.
      if (UseReturnVariable && string.IsNullOrEmpty(VariableName))
      {
        if (GetSubmicroflowReturnType().IsValue)
        {
          problems.AddError("No variable name specified.").At(this);
        }
      }
    }

    public override void Edit()
    {
      var form = new MicroflowCallActionForm(this, Container.ScopeVariables);
      // The dialog is shown through ShowDialogInTransaction, labelled "edit microflow call
      // action".
      form.ShowDialogInTransaction(this, "edit microflow call action");
    }
    
    /// <summary>
    /// Retrieves items to be displayed in the context menu
    /// for this action.
    /// </summary>
    /// <param name="editor"> The editor</param>
    /// <param name="location">Location of context menu command.</param>
    public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
    {
      List<ToolStripItem> items = new List<ToolStripItem>();
      ToolStripMenuItem editMicroflowItem = new ToolStripMenuItem("Go to microflow", Image);
      editMicroflowItem.Click += (s, e) => GotoMicroflow();      
      // Disabled when the call has no resolved microflow; GotoMicroflow checks again when clicked.
      editMicroflowItem.Enabled = !(microflowCall.Microflow == null);
      items.Add(editMicroflowItem);
      return items;
    }

    private void GotoMicroflow()
    {
      var microflow = microflowCall.Microflow;
      if (microflow != null)
      {
        DocumentUtil.Edit(microflow, null, false);
      }
    }

    protected override bool? HasRuntimeSideEffect
    {
      get { return false; }
    }
    
    public override List<ErrorHandlingType> GetAllowedErrorHandlingTypes()
    {
      // A new list is built on each call, so callers may modify it without affecting later calls.
      List<ErrorHandlingType> allowedTypes = new List<ErrorHandlingType>(){
                ErrorHandlingType.Rollback,
                ErrorHandlingType.Custom,
                ErrorHandlingType.CustomWithoutRollBack,
                ErrorHandlingType.Continue
            };

      return allowedTypes;
    }

    public void RenameVariable(string oldName, string newName)
    {
      microflowCall.RenameVariable(oldName, newName);
    }

    public IList<string> GetUsedVariables()
    {
      return microflowCall.GetUsedVariables();
    }

    public override string GetCaption()
    {
      string caption = string.Format("Call microflow");
      if (microflowCall.MicroflowId != null)
      {
        // Uses the identifier's name whenever an id is set, even if it does not resolve; with no
        // id, the caption stays "Call microflow".
        caption = string.Format("Call '{0}'", microflowCall.MicroflowId.Name);
      }

      return caption;
    }

    public override string GetHelpPageName()
    {
      return "Microflow+Call";
    }

    public override Result Accepts(object obj)
    {
      if (obj is Microflow)
        return Result.Success();

      return Result.Failure("Only microflows can be dropped on a microflow call activity");
    }

    public override void Drop(object obj, Point location)
    {
      // Drop ignores anything that is not a microflow, which mirrors the check in Accepts.
      var microflow = obj as Microflow;
      if (microflow == null)
        return;

      MicroFlowCall.MicroflowId = microflow.Identifier;
    }    

    public override List<Node> GetConnectorNodes()
    {
      // The module category comes from GetModuleCategory, so the connector list and that method
      // report the same system-and-user scope.
      return Trees.GetDocumentNodes<Microflow>(this, true, GetModuleCategory());
    }
    
    public ModuleCategory GetModuleCategory()
    {
      return ModuleCategory.SystemAndUser;
    }    
  }
}
