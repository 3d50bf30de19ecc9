/*
 * Builds the edit dialog for a microflow call action. The user picks a target microflow, sees one
 * grid row per parameter of that microflow, edits each argument as an expression, and chooses
 * whether and where to store the return value. Picking a microflow stores its identifier and then
 * rebuilds the parameter mappings. A rebuilt mapping keeps any argument whose parameter name still
 * matches, and otherwise gets a guessed argument when exactly one scope variable has a compatible
 * type. When the dialog opens, OnShown does the same rebuild if the stored mappings fail
 * CheckParameters, then rebuilds the form and tells the user.
 */
namespace Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
    using Zenranix.Modeler.MicroFlows.Expressions;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Forms;
    using Zenranix.Modeler.Utility.Grids;
    using Zenranix.Modeler.Utility.UIFramework.Controls;
    using Zenranix.Modeler.Utility.UIFramework.Forms;
    using Zenranix.Modeler.Utility.UIFramework.Specs;
    using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;

    public class MicroflowCallActionForm : DocumentObjectForm<MicroFlowCallAction>
    {
        /// <summary>
        /// Maps each parameter name of the currently selected microflow to its declared type. It is
        /// refilled each time CollectControls runs, and the Type column and EditArgument read it
        /// with DataType.Unknown as the fallback.
        /// </summary>
        readonly Dictionary<string, DataType> parameterTypes = new Dictionary<string, DataType>();

        /// <summary>
        /// These are the variables in scope at the action, used both to auto-fill arguments and as
        /// the expression context when an argument is edited.
        /// </summary>
        readonly IList<Variable> scopeVariables;

        readonly VariableSourceFormPart variableSourceFormPart;

        public MicroflowCallActionForm(MicroFlowCallAction action, IList<Variable> scopeVariables) : base(action)
        {
            this.scopeVariables = scopeVariables;
            // The output part is bound to the action's VariableName. The second delegate enables
            // it only when the called microflow returns a non-void value and the user chose to use
            // the return variable. The third supplies the return type, or DataType.Unknown when no
            // microflow is set.
            variableSourceFormPart = VariableSourceFormPart.New<MicroFlowCallAction>(
                action,
                PointerUtil.New(() => action.VariableName, v => action.VariableName = v),
                () => CanReturnValue(action.MicroFlowCall.Microflow) && this.Element.UseReturnVariable,
                () => action.MicroFlowCall.Microflow.Apply(m => m.ReturnType, DataType.Unknown));
        }

        public override void OnShown(IUIFrameworkForm form)
        {
            // A false result means the stored mappings no longer match the microflow's parameters.
            // The mappings are rebuilt before the form is, so the grid shows the new rows.
            if (!this.Element.MicroFlowCall.CheckParameters())
            {
                this.RefreshParameterMappings(this.Element.MicroFlowCall.Microflow);
                form.RebuildContents();
                Dialogs.Info("The parameter mappings have been updated because the microflow was changed.");
            }
        }

        /// <summary>
        /// Replaces all mappings of the call. The new list is built before the old one is cleared
        /// because FillNewParameterMappings reads old arguments from call.ParameterMappings. A null
        /// microflow leaves the call with no mappings.
        /// </summary>
        void RefreshParameterMappings(IMicroflow microflow)
        {
            MicroflowCall call = this.Element.MicroFlowCall;
            var newParameterMappings = new List<MicroflowCallParameterMapping>();
            if (microflow != null)
            {
                this.FillNewParameterMappings(microflow, call, newParameterMappings);
            }

            call.ClearParameterMappings();
            foreach (MicroflowCallParameterMapping newPm in newParameterMappings)
            {
                call.AddParameterMapping(newPm);
            }
        }

        void FillNewParameterMappings(IMicroflow microflow, MicroflowCall call, List<MicroflowCallParameterMapping> newParameterMappings)
        {
            // Produces one mapping per current parameter, in GetParameters order, so mappings for
            // parameters that no longer exist are dropped.
            foreach (IMicroflowParameter parameter in microflow.GetParameters())
            {
                MicroFlowExpression argument = null;
                // Old arguments are matched by parameter name only. A parameter that keeps its
                // name keeps its argument even if its type changed, while a renamed parameter
                // loses it.
                MicroflowCallParameterMapping oldParameterMapping =
                    call.ParameterMappings.FirstOrDefault(p => p.ParameterId.Name == parameter.Name);
                if (oldParameterMapping != null)
                {
                    argument = oldParameterMapping.Argument;
                }

                if (argument == null)
                {
                    // If exactly one scope variable's type can be used as the parameter type, the
                    // argument becomes a reference to it; for example, a single variable Order
                    // yields $Order. With zero or several candidates the argument stays null, and
                    // the mapping's Check then reports a missing value.
                    List<Variable> varsWithCompatibleType = this.scopeVariables.Where(scopeVar => scopeVar.DataType.CanBeUsedAs(parameter.Type))
                        .ToList();
                    if (varsWithCompatibleType.Count == 1)
                    {
                        argument = MicroFlowExpression.FromString("$" + varsWithCompatibleType[0].Name);
                    }
                }

                // The identifier is built from the new microflow's identifier, so a reused
                // argument is attached to the current microflow.
                var parameterId = new MicroflowParameterIdentifier(microflow.Identifier, parameter.Name);
                newParameterMappings.Add(new MicroflowCallParameterMapping(call, parameterId, argument));
            }
        }

        public override string HelpPageName
        {
            get
            {
                return Element.GetHelpPageName();
            }
        }

        public override string Title
        {
            get { return "Call Microflow"; }
        }

        private static readonly Image editIcon = Properties.Resources.Edit;

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            GroupBoxSpec action = grp.AddGroupBox("Action");
            // The identifier is stored before SetMicroflow runs, so the call's reference and the
            // rebuilt mappings both point at the newly picked microflow.
            action.AddIdentifierSelector<MicroflowIdentifier, IMicroflow>(
                    Element, "Microflow", current => SelectMicroflow(current))
                .Get(() => this.Element.MicroFlowCall.MicroflowId)
                .Set(v =>
                {
                    Element.MicroFlowCall.MicroflowId = v;
                    SetMicroflow(v.ApplyResolve(Element));
                });

            // The cache is cleared first because Dictionary.Add throws on a duplicate key, and
            // CollectControls runs again whenever the form contents are rebuilt.
            this.parameterTypes.Clear();
            IMicroflow microFlow = this.Element.MicroFlowCall.Microflow;
            if (microFlow != null)
            {
                foreach (IMicroflowParameter p in microFlow.GetParameters())
                {
                    this.parameterTypes.Add(p.Identifier.Name, p.Type);
                }
            }

            action.AddGrid<MicroflowCallParameterMapping>("Parameters", () => this.Element.MicroFlowCall.ParameterMappings,
                this.InitGrid,
                300).Resizable(true);

            GroupBoxSpec outputGroup = grp.AddGroupBox("Output");
            // The microflow is captured when the controls are built; with no microflow selected
            // the box shows an empty string.
            outputGroup.AddTextBox("Return type").Get(() => microFlow.Apply(b => b.ReturnType.ToString(), ""));
            bool canReturnValue = CanReturnValue(microFlow);
            // The Yes/No choice is editable only when the microflow captured at build time has a
            // non-void return type.
            outputGroup.AddRadioButtonsBool("Use return variable", "Yes", "No", false)
                    .Get(() => Element.UseReturnVariable)
                    .Set(v => Element.UseReturnVariable = v)
                    .DefaultValue(true)
                    .Editable(canReturnValue);
            this.variableSourceFormPart.CollectControls(outputGroup);
        }

        Option<IMicroflow> SelectMicroflow(IMicroflow current)
        {
            return CommonSelectors.SelectMicroflow(
                this.Element,
                current,
                new List<NameAndType>(),
                DataType.Void,
                this.Element.GetModuleCategory());
        }

        void SetMicroflow(IMicroflow microflow)
        {
            if (microflow != null)
            {
                // The chosen microflow takes on the ApplyEntityAccess setting of the microflow
                // that contains this action.
                microflow.ApplyEntityAccess = this.Element.GetMicroflow().ApplyEntityAccess;
            }

            this.RefreshParameterMappings(microflow);
        }

        void InitGrid(GridConfig<MicroflowCallParameterMapping> config)
        {
            config.AddTextColumn("Name", 50, p => p.ParameterId.Name)
                .Editable(p => false);

            config.AddTextColumn("Type", 50, p => this.parameterTypes.GetOrDefault(p.ParameterId.Name, DataType.Unknown).ToString())
                .Editable(p => false);

            // Newlines are replaced with spaces so a multi-line expression fits one grid cell, and
            // a null argument shows as empty.
            config.AddTextColumn("Argument", 50, p => p.Argument == null ? "" : p.Argument.ToString().Replace(System.Environment.NewLine, " "));

            config.AddToolEditButton(this.EditArgument, "Edit", null)
                .Image(editIcon)
                .Caption("Edit parameter value");
        }

        static bool CanReturnValue(IMicroflow microFlow)
        {
            // Returns false for no microflow or a Void return type. Any other type, including
            // Unknown, counts as returning a value.
            return microFlow != null && !microFlow.ReturnType.Equals(DataType.Void);
        }

        public override bool OnOKPressed()
        {
            // The base commit runs only if the output variable part accepts its input first.
            return this.variableSourceFormPart.BeforeCommit() && base.OnOKPressed();
        }

        void EditArgument(MicroflowCallParameterMapping parameterMapping)
        {
            // The cached type appears in the editor title and is passed as the expected type of
            // the expression, with Unknown used if the name is not cached.
            DataType parameterType = this.parameterTypes.GetOrDefault(parameterMapping.ParameterId.Name, DataType.Unknown);
            string title = string.Concat("Argument for parameter '", parameterMapping.ParameterId.Name, "' (", parameterType, ")");
            using (var form = new EditExpressionForm(
                title,
                new MicroFlowExpressionContext(Element, false, this.scopeVariables, parameterType),
                parameterMapping.Argument))
            {
                // The argument is replaced only on OK; cancelling keeps the previous expression.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    parameterMapping.Argument = form.Expression;
                }
            }
        }
    }
}
