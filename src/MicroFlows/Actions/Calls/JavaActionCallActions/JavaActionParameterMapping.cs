/*
 * A model object that stores the argument expression passed to one parameter of a Java action,
 * owned by a JavaActionCallAction. The argument is kept in an UndoAware holder, and each change
 * goes through UndoManager.PropDo so it can be undone. After loading, Postprocess processes the
 * expression against the scope variables of the enclosing activity, using the parameter's type
 * when the parameter resolves. CollectUsages records the parameter reference and any usages within
 * the argument, and Check reports a missing or invalid argument.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls.JavaActionCallActions
{
  [ModelClass("Microflows", "JavaActionParameterMapping")]
  public class JavaActionParameterMapping : DocumentObject<JavaActionCallAction>, IPostprocess
  {
    private JavaActionParameterIdentifier parameterId;

    private readonly UndoAware<MicroFlowExpression> argument;
    
    public JavaActionParameterMapping(JavaActionCallAction container, JavaActionParameterIdentifier parameterIdentifier, MicroFlowExpression argument)
      : base(container)
    {
      parameterId = parameterIdentifier;
      this.argument = new UndoAware<MicroFlowExpression>(this, argument);
    }

    public JavaActionParameterMapping(JavaActionCallAction container, JavaActionParameterIdentifier parameterIdentifier)
      : this(container, parameterIdentifier, null)
    {
    }
    
    /// <summary>
    /// For deserialization.
    /// </summary>
    [UsedImplicitly]
    private JavaActionParameterMapping(JavaActionCallAction container)
      : this(container, null)
    {
    }

    [ModelProperty("Parameter", RetentionType.Mprj)]
    public JavaActionParameterIdentifier ParameterId
    {
      get { return parameterId; }
      protected set { parameterId = value; }
    }

    [ModelProperty("Argument", RetentionType.Mprj)]
    public MicroFlowExpression Argument
    {
      get { return argument.Value; }
      set
      {
        UndoManager.PropDo(this, "argument", delegate
        {
          argument.Value = value;
        });
      }
    }

    public void Postprocess()
    {
      // A null argument is left alone here; Check reports it as "Missing value."
      if (Argument == null)
      {
        return;
      }

      // Container is the call action, and its Container supplies the variables in scope at that
      // activity.
      var variables = Container.Container.ScopeVariables;
      var context = new MicroFlowExpressionContext(this, false, variables);
      JavaActionParameter parameter = ParameterId.Resolve(this);
      // If the parameter no longer resolves, no expected type is added and the expression is
      // processed without a type constraint.
      if (parameter != null)
      {
        context.ExpectedTypes.Add(parameter.Type);
      }

      Argument.PostProcess(context);
    }

    internal void CollectUsages(Usages usages)
    {
      usages.AddUsage(this, parameterId);

      if (Argument != null)
      {
        Argument.CollectUsages(this, usages);
      }
    }

    internal void Check(Problems problems)
    {
      string location = string.Format("Parameter '{0}'", parameterId.Name);
      if (Argument == null)
      {
        problems.AddError("Missing value.").At(this, location);
        // Returning here keeps Check from being called on a null expression.
        return;
      }

      Argument.Check(this, problems, location);
    }
  }

}
