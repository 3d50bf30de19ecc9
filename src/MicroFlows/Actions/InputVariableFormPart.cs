/*
 * Builds the combo box that picks an input variable for a microflow action and writes the chosen
 * name back through a string pointer. The constructor fixes the allowed list once: a "(none)"
 * entry followed by each allowed variable. CollectControls reads the stored name on every call.
 * When that name matches no allowed entry, it appends an extra choice so the name stays visible
 * rather than silently dropped. That choice reads "(not allowed)" if the variable exists in scope
 * and "(undefined)" if it does not.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions
{
  public class InputVariableFormPart
  {
    /// <summary>
    /// Shared with the owning action: read each time controls are built, and written when the user
    /// picks an entry.
    /// </summary>
    private readonly Pointer<string> variableNamePtr;
    private readonly IList<VariableSelection> allowedVariableSelections;
    private readonly IList<Variable> scopeVariables;

    public InputVariableFormPart(IList<Variable> scopeVariables, IEnumerable<Variable> allowedVariables, Pointer<string> variableNamePtr)
    {
      this.variableNamePtr = variableNamePtr;
      this.scopeVariables = scopeVariables;
      allowedVariableSelections = new List<VariableSelection>();
      // Always first, so the list is never empty even when no variables are allowed.
      allowedVariableSelections.Add(new NoVariable());
      ListUtil.AddRange(allowedVariableSelections, allowedVariables.Select(v => new DefinedVariable(v, true)));
    }

    private abstract class VariableSelection
    {
      public abstract string DisplayMember { get; }
      public abstract string Name { get; }
    }

    private class DefinedVariable : VariableSelection
    {
      private readonly Variable variable;
      private readonly bool allowed;

      public DefinedVariable(Variable variable, bool allowed)
      {
        this.variable = variable;
        this.allowed = allowed;
      }

      public override string DisplayMember { get { return variable.DisplayMember + (allowed ? "" : " (not allowed)"); } }

      public override string Name
      {
        get { return variable.Name; }
      }
    }

    private class UndefinedVariable : VariableSelection
    {
      private readonly string member;

      public UndefinedVariable(string member)
      {
        this.member = member;
      }

      public override string DisplayMember
      {
        get { return member + " (undefined)"; }
      }

      public override string Name
      {
        get { return member; }
      }
    }

    private class NoVariable : VariableSelection
    {
      public override string DisplayMember
      {
        get { return "(none)"; }
      }

      public override string Name
      {
        get { return ""; }
      }
    }

    public void CollectControls(IGroup grp, string propertyName)
    {
      // A copy, so the extra entry added below lives only in this combo box and the next call
      // starts again from the allowed list.
      var choices = allowedVariableSelections.ToList();
      var variableName = variableNamePtr.Get();
      // If names repeat, the first matching entry wins.
      var currentVariable = allowedVariableSelections.FirstOrDefault(v => v.Name == variableName);
      if (currentVariable == null)
      {
        var variable = scopeVariables.FirstOrDefault(v => v.Name == variableName);
        // Example: a stored name found in scope but not in the allowed list shows that variable's
        // display text plus " (not allowed)"; a name found in neither shows as that name plus "
        // (undefined)".
        currentVariable = ObjectUtil.Apply<Variable, VariableSelection>(variable, v => new DefinedVariable(v, false), new UndefinedVariable(variableName));
        choices.Add(currentVariable);
      }
      grp.AddComboBox(propertyName, choices, v => v.DisplayMember)
        .Get(() => currentVariable)
        .Set(v => variableNamePtr.Set(v.Name));
    }
  }
}
