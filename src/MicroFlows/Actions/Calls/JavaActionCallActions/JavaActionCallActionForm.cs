/*
 * Backs the edit dialog of a Java action call by keeping the action's argument mappings in line
 * with the parameters of whichever Java action its identifier currently resolves to. A
 * name-to-type map of those parameters is rebuilt whenever the action changes, and it must be
 * rebuilt before the mappings because the Parameters grid and the argument editor look types up in
 * it. When the constructor's call to CheckParameters returns false, the mappings are rebuilt at
 * once and the user is told later, from OnShown. On OK, the output variable part is validated
 * before the base form's own checks run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Expressions;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls.JavaActionCallActions
{
  public class JavaActionCallActionForm : MicroflowActionForm<JavaActionCallAction>
  {
    /// <summary>
    /// Built by UpdateParameterTypeDictionary from the resolved action's parameters and read by the
    /// grid's Type column and by EditArgument, so every mapping's parameter name is expected to be
    /// a key here.
    /// </summary>
    private Dictionary<string, DataType> parameterTypeDictionary;
    private readonly OutputVariableFormPart outputVariableFormPart;
    /// <summary>
    /// Fixed in the constructor so the notice can wait until the form is actually shown.
    /// </summary>
    private readonly bool parameterMappingsHaveBeenUpdated;

    public JavaActionCallActionForm(JavaActionCallAction action)
      : base(action)
    {
      // The pointer gives the output variable part read and write access to the action's
      // VariableName without holding the action itself.
      Pointer<string> pointer = PointerUtil.New<string>(() => action.VariableName, v => action.VariableName = v);
      outputVariableFormPart = new OutputVariableFormPart(action.GetMicroflow(), pointer);
      // The type map is built first so that mappings created by UpdateParameterMappings below can
      // be shown with their types.
      UpdateParameterTypeDictionary();
      parameterMappingsHaveBeenUpdated = !Element.CheckParameters();
      if (parameterMappingsHaveBeenUpdated)
      {
        UpdateParameterMappings();
      }
    }

    public override int ControlMargin
    {
      get { return 100; }
    }

    public override void OnShown(IUIFrameworkForm form)
    {
      base.OnShown(form);

      if (parameterMappingsHaveBeenUpdated)
      {
        Dialogs.Info("The parameter mappings have been updated because the Java action was changed.");
      }
    }

    protected override void CollectActionControls(IGroup form)
    {
      GroupBoxSpec actionGroup = Zenranix.Modeler.Utility.Forms.GroupBaseUtil.AddGroupBox(form, "Action");
      Zenranix.Modeler.Common.GroupBaseUtil.AddIdentifierSelector(actionGroup, Element, "Java action", SelectJavaAction)
        .Get(() => Element.JavaActionId)
        .Set(v =>
        {
          // Order matters: the id is stored first so both rebuilds resolve the newly selected
          // action, and the type map is refreshed before the mappings that the grid will look up
          // in it.
          Element.JavaActionId = v;
          UpdateParameterTypeDictionary();
          UpdateParameterMappings();
        }
        );

      // The grid reads Element.ParameterMappings through a lambda, so it sees the collection after
      // UpdateParameterMappings has replaced its contents.
      Zenranix.Modeler.Utility.Forms.GroupBaseUtil.AddGrid(actionGroup, "Parameters", () => Element.ParameterMappings, InitParametersGrid, 250).Resizable(true);
    }

    protected override void CollectOutputControls(IGroup outputGroup)
    {
      base.CollectOutputControls(outputGroup);

      JavaAction javaAction = GetJavaAction();

      // The action is resolved once, when the output controls are collected, and captured here;
      // the box is empty when no action resolves.
      Zenranix.Modeler.Utility.Forms.GroupBaseUtil.AddTextBox(outputGroup, "Return type").Get(delegate {
          return (javaAction != null ? javaAction.ReturnType.ToString() : "");
      });

      outputVariableFormPart.CollectControls(outputGroup);
    }

    private Utility.Option<JavaAction> SelectJavaAction(JavaAction javaAction)
    {
      return CommonSelectors.SelectDocument(Element, javaAction, true, null, null, ModuleCategory.SystemAndUser);
    }

    private void InitParametersGrid(GridConfig<JavaActionParameterMapping> config)
    {
      config.FullRowSelect = true;

      config.AddTextColumn("Name", 10, i => i.ParameterId.Name);
      config.AddTextColumn("Type", 10, i => GetParameterTypeText(i.ParameterId.Name));
      // Concatenating with "" turns a null argument into an empty cell, and newlines become spaces
      // so a multi-line expression fits on one row.
      config.AddTextColumn("Argument", 10, i => ("" + i.Argument).Replace(Environment.NewLine, " "));

      config.AddToolEditButton(EditArgument, "Edit").Caption("Edit argument");
    }

    private void EditArgument(object obj)
    {
      JavaActionParameterMapping javaActionParameterMapping = (JavaActionParameterMapping) obj;

      // The parameter's declared type is handed to the expression context as the expected type for
      // the argument being edited.
      var context = new MicroFlowExpressionContext(Element, false, Element.ScopeVariables, parameterTypeDictionary[javaActionParameterMapping.ParameterId.Name]);
      string caption = string.Format("Argument for parameter '{0}' ({1})", javaActionParameterMapping.ParameterId.Name, GetParameterTypeText(javaActionParameterMapping.ParameterId.Name));
      using (var dlg = new EditExpressionForm(caption, context, javaActionParameterMapping.Argument))
      {
        // The argument is replaced only on OK; cancelling leaves the existing expression
        // untouched.
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          javaActionParameterMapping.Argument = dlg.Expression;
        }
      }
    }

    private string GetParameterTypeText(string parameterName)
    {
      DataType parameterType = parameterTypeDictionary[parameterName];
      if (parameterType.IsUnknown)
      {
        return "Any object";
      }

      return parameterType.ToString();
    }

    private void UpdateParameterTypeDictionary()
    {
      JavaAction javaAction = GetJavaAction();

      // A fresh map on every call drops entries left from a previously selected action; it stays
      // empty when nothing resolves, and Dictionary.Add throws if two parameters share a name.
      parameterTypeDictionary = new Dictionary<string, DataType>();
      if (javaAction != null)
      {
        foreach (var parameter in javaAction.Parameters)
        {
          parameterTypeDictionary.Add(parameter.Name, parameter.Type);
        }
      }
    }

    /// <summary>
    /// Produces one mapping per parameter of the resolved action, in the action's parameter order,
    /// reusing the argument of any old mapping with the same parameter name. Example: old mappings
    /// for a and b, new action with parameters b and c, gives b with its old argument, c with a
    /// null argument (later reported as a missing value), and a dropped.
    /// </summary>
    private void UpdateParameterMappings()
    {
      JavaAction javaAction = GetJavaAction();
      List<JavaActionParameterMapping> newParameterMappings = new List<JavaActionParameterMapping>();
      if (javaAction != null)
      {
        foreach (JavaActionParameter parameter in javaAction.Parameters)
        {
          MicroFlowExpression argument = null;
          JavaActionParameterMapping oldParameterMapping = Element.ParameterMappings.FirstOrDefault(
            p => p.ParameterId.Name == parameter.Name);

          if (oldParameterMapping != null)
            argument = oldParameterMapping.Argument;

          newParameterMappings.Add(new JavaActionParameterMapping(Element,
              new JavaActionParameterIdentifier(javaAction.Identifier, parameter.Name), argument));

        }
      }

      // Clearing waits until the new list is complete because the loop above reads the old
      // mappings to carry arguments over.
      Element.ClearParameterMappings();
      foreach (JavaActionParameterMapping mapping in newParameterMappings)
      {
        Element.AddParameterMapping(mapping);
      }
    }

    public override bool OnOKPressed()
    {
      // Output variable errors are shown and keep the dialog open before the base form gets to
      // validate.
      if (outputVariableFormPart.OnOKPressed().ShowErrorDialog())
      {
        return false;
      }

      return base.OnOKPressed();
    }

    private JavaAction GetJavaAction()
    {
      return Element.JavaActionId.ApplyResolve(Element);
    }
  }
}
