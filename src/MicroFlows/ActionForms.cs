/*
 * Property dialogs for two microflow elements, plus the identifier for a rule parameter.
 * EndEventForm edits the microflow's return type, which all end events share, through an embedded
 * data type form. It shows return-value editors only when that type is not void and clears the
 * value on OK if it is. ExclusiveSplitForm toggles the split between an expression condition and a
 * rule condition. For a rule, it rebuilds the call's parameter mappings whenever the rule changes
 * or its parameters no longer check, keeping arguments by parameter name and auto-filling from a
 * single compatible scope variable.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    public class EndEventForm : DefaultFormSpec
    {
        private readonly EndEvent endEvent;
        private readonly List<Variable> scopeVariables;
        private readonly MicroflowBase microflow;
        /// <summary>
        /// Not readonly because RefreshLanguage replaces it after the return type changes.
        /// </summary>
        private MicroFlowExpressionLanguage language;
        private readonly Common.DataTypes.DataTypeDocumentForm dataTypeForm;

        public EndEventForm(EndEvent endEvent, List<Variable> scopeVariables)
        {
            this.endEvent = endEvent;
            this.scopeVariables = scopeVariables;
            microflow = endEvent.GetMicroflow();
            // The sub-form reads the element lazily, starts at the current return type and offers
            // only the allowed return types.
            dataTypeForm = new Common.DataTypes.DataTypeDocumentForm(() => Element, microflow.ReturnType, microflow.GetAllowedReturnTypes());
            dataTypeForm.DataTypeChanged += DataTypeChanged;
            // Built once here so CollectControls has a language before any type change.
            RefreshLanguage();
        }

        public override string Title
        {
            get
            {
                return "End Event";
            }
        }

        private EndEvent Element
        {
            get
            {
                return endEvent;
            }
        }

        public override string HelpPageName
        {
            get { return endEvent.GetHelpPageName(); }
        }

        private void DataTypeChanged()
        {
            // Writes the microflow's ReturnType, which affects every end event of this microflow,
            // then rebuilds the language so expressions are typed against the new return type.
            microflow.ReturnType = dataTypeForm.GetDataType();
            RefreshLanguage();
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            GroupBoxSpec common = grp.AddGroupBox("Microflow return type");
            common.AddLabel("The return type of the microflow is the same for all end events.");
            dataTypeForm.CollectControls(common);

            // For a void type, only the return-type group is shown.
            if (microflow.ReturnType.IsVoid)
                return;

            GroupBoxSpec end = grp.AddGroupBox("Return value");
            TableSpec ebox = end.AddTable(0);
            ebox.AddColumn(10, false);
            ebox.AddColumn(75, true).AddButton("Generate...", GenerateExpression);
            // The text editor parses input via SetMicroflowExpression and shows an empty string
            // when there is no value.
            end.AddFormControl("Value", new Utility.TextEditor.TextEditorController(language, false).SetHeight(256)).Get(GetMicroflowExpressionText).Set(SetMicroflowExpression).ShowLabel(false).Resizable(true);
            end.AddExpressionEditor("Return value", PointerUtil.New<MicroFlowExpression>(() => endEvent.ReturnValue, v => { endEvent.ReturnValue = v; }), () => endEvent.GetMicroFlowExpressionContext()).Target(Target.End);
        }

        private void GenerateExpression()
        {
            using (ExpressionWizardForm dialog = new ExpressionWizardForm(Element, microflow.ReturnType, scopeVariables))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Cancelling the wizard leaves the current return value unchanged.
                    Element.ReturnValue = dialog.Expression;
                }
            }
        }

        public override bool OnOKPressed()
        {
            if (microflow.ReturnType.IsVoid)
            {
                // Drops any expression left over from an earlier non-void type so a void microflow
                // does not keep a stale return value.
                Element.ReturnValue = null;
            }
            return base.OnOKPressed();
        }

        private void RefreshLanguage()
        {
            language = new MicroFlowExpressionLanguage(Element.GetMicroFlowExpressionContext());
        }

        private void SetMicroflowExpression(string text)
        {
            Element.ReturnValue = MicroFlowExpression.FromString(text);
        }

        private string GetMicroflowExpressionText()
        {
            if (Element.ReturnValue != null)
                return Element.ReturnValue.ToString();
            return "";
        }
    }

    public class ExclusiveSplitForm : DocumentObjectForm<ExclusiveSplit>
    {
        private readonly IList<Variable> scopeVariables;
        /// <summary>
        /// Each condition reuses the split's current one when its type matches and otherwise starts
        /// a fresh one for Element, so switching types back and forth keeps edits made to either.
        /// </summary>
        private readonly ExpressionSplitCondition expressionSplitCondition;
        private readonly RuleSplitCondition ruleSplitCondition;
        /// <summary>
        /// Maps parameter name to type for the grid's Type column and for EditArgument; filled only
        /// when rule controls are built.
        /// </summary>
        private readonly Dictionary<string, DataType> parameterTypes = new Dictionary<string, DataType>();

        public ExclusiveSplitForm(ExclusiveSplit exclusiveSplit, IList<Variable> scopeVariables)
            : base(exclusiveSplit)
        {
            this.scopeVariables = scopeVariables;
            expressionSplitCondition = exclusiveSplit.SplitCondition as ExpressionSplitCondition ?? new ExpressionSplitCondition(Element);
            ruleSplitCondition = exclusiveSplit.SplitCondition as RuleSplitCondition ?? new RuleSplitCondition(Element);
        }

        public override string Title
        {
            get
            {
                return "Exclusive Split";
            }
        }

        public override void OnShown(IUIFrameworkForm form)
        {
            RuleCall call = ruleSplitCondition.RuleCall;
            // A failed check means the mappings no longer match the rule, so they are rebuilt, the
            // form is redrawn and the user is told.
            bool check = call.CheckParameters();
            if (!check)
            {
                RefreshParameterMappings(call.Microflow);
                form.RebuildContents();
                Dialogs.Info("The parameter mappings have been updated because the rule was changed.");
            }
        }

        private void RefreshParameterMappings(Rule rule)
        {
            RuleCall call = ruleSplitCondition.RuleCall;
            // The new list is filled before the old mappings are cleared, so existing arguments
            // can still be read by name.
            List<RuleCallParameterMapping> newParameterMappings = new List<RuleCallParameterMapping>();
            // A null rule leaves the call with no mappings at all.
            if (rule != null)
            {
                FillNewParameterMappings(rule, call, newParameterMappings);
            }

            call.ClearParameterMappings();
            foreach (RuleCallParameterMapping p in newParameterMappings)
            {
                call.AddParameterMapping(p);
            }
        }

        private void FillNewParameterMappings(Rule rule, RuleCall call, List<RuleCallParameterMapping> newParameterMappings)
        {
            foreach (IMicroflowParameter parameter in rule.GetParameters())
            {
                MicroFlowExpression expression = null;
                // Matching is by name only, so an argument survives even if that parameter's type
                // changed.
                var existingParam = call.ParameterMappings.FirstOrDefault(p => p.ParameterId.Name == parameter.Name);
                if (existingParam != null)
                {
                    expression = existingParam.Argument;
                }
                if (expression == null) // Use value from the single variable of a compatible type
                {
                    // Only type compatibility is checked. Exactly one compatible variable yields
                    // its reference; for example, a single compatible variable Flag gives "$Flag".
                    // With no or several candidates, the argument stays null.
                    var sameNameAndTypeVars = scopeVariables.Where(scopeVar => scopeVar.DataType.CanBeUsedAs(parameter.Type)).ToList();
                    if (sameNameAndTypeVars.Count == 1)
                    {
                        expression = MicroFlowExpression.FromString("$" + sameNameAndTypeVars[0].Name);
                    }
                }

                // The identifier is built from the given rule, so every mapping points at that
                // rule.
                RuleParameterIdentifier ruleParamId = new RuleParameterIdentifier(rule.Identifier, parameter.Name);
                newParameterMappings.Add(new RuleCallParameterMapping(call, ruleParamId, expression));
            }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            GroupBoxSpec common = grp.AddGroupBox("Common");

            common.AddTextBox("Caption").Get(() => Element.Caption).Set(v => { Element.Caption = v; }).MakeDefaultProperty();
            // The radio state follows the runtime type of the current condition, and setting it
            // swaps in one of the two prebuilt conditions.
            common.AddRadioButtonsEnum<ExclusiveSplitType>("Exclusive Split Type").Get(() => Element.SplitCondition is ExpressionSplitCondition ? ExclusiveSplitType.Expression : ExclusiveSplitType.Rule).Set(t => { Element.SplitCondition = t == ExclusiveSplitType.Expression ? (SplitCondition)expressionSplitCondition : ruleSplitCondition; });

            // Only the controls for the condition type current at build time are added.
            if (Element.SplitCondition is ExpressionSplitCondition)
            {
                // Restricts the editor to Boolean expressions without constants or tokens, allows
                // any enumeration and passes the existing expression.
                var config = new ExpressionWizardConfig(DataType.Boolean) { AllowConstantsAndTokens = false, AllowAnyEnum = true, OldExpression = expressionSplitCondition.Expression };
                TypedControlSpec<MicroFlowExpression> spec = grp.AddGroupBox("Expression").AddFormControl("Expression", new MicroflowExpressionEditController(false, Element.GetMicroFlowExpressionContext(), config).Height(360)).Get(() => expressionSplitCondition.Expression).Set(expr => { expressionSplitCondition.Expression = expr; });
                spec.ShowLabel(false).Resizable(true);
            }
            else
            {
                GroupBoxSpec rule = grp.AddGroupBox("Rule");
                rule.AddIdentifierSelector<RuleIdentifier, Rule>(Element, "Rule", SelectRule).Get(() => ruleSplitCondition.RuleCall.MicroflowId).Set(SetRuleId);

                // Cleared and refilled on every build so the types follow the selected rule; Add
                // throws if two parameters share a name.
                parameterTypes.Clear();
                Rule r = ruleSplitCondition.RuleCall.Microflow;
                if (r != null)
                {
                    foreach (IMicroflowParameter parameter in r.GetParameters())
                    {
                        parameterTypes.Add(parameter.Identifier.Name, parameter.Type);
                    }
                }

                rule.AddGrid("Parameters", () => ruleSplitCondition.RuleCall.ParameterMappings, InitGrid, 300).Resizable(true);
            }
        }

        private Option<Rule> SelectRule(Rule current)
        {
            return CommonSelectors.SelectRule(Element, current, Element.GetMicroflow().ApplyEntityAccess);
        }

        private void SetRuleId(RuleIdentifier ruleId)
        {
            ruleSplitCondition.RuleCall.MicroflowId = ruleId;
            // Resolves relative to Element; if it does not resolve, RefreshParameterMappings
            // receives null and clears all mappings.
            Rule r = ruleId.ApplyResolve(Element);
            if (r != null)
            {
                // Changes the selected rule itself so its entity-access setting matches the
                // enclosing microflow.
                r.ApplyEntityAccess = Element.GetMicroflow().ApplyEntityAccess;
            }
            RefreshParameterMappings(r);
        }

        private void InitGrid(GridConfig<RuleCallParameterMapping> config)
        {
            config.AddTextColumn("Name", 50, p => p.ParameterId.Name).Editable(p => false);
            config.AddTextColumn("Type", 50, p => parameterTypes.GetOrDefault(p.ParameterId.Name, DataType.Unknown).ToString()).Editable(p => false);
            // Newlines are replaced so a multi-line argument fits on one grid row.
            config.AddTextColumn("Argument", 50, p => p.Argument == null ? "" : p.Argument.ToString().Replace(Environment.NewLine, " "));
            config.AddToolEditButton(EditArgument, "Edit").Image(editIcon).Caption("Edit parameter value");
        }

        static readonly Image editIcon = Properties.Resources.Edit;

        private void EditArgument(RuleCallParameterMapping mapping)
        {
            // Unknown is used when the parameter name is missing from the map.
            DataType expectedType = parameterTypes.GetOrDefault(mapping.ParameterId.Name, DataType.Unknown);
            string title = "Argument for parameter '" + mapping.ParameterId.Name + "' (" + expectedType + ")";
            // The expression context accepts only the parameter's expected type.
            using (EditExpressionForm form = new EditExpressionForm(title, new MicroFlowExpressionContext(Element, false, scopeVariables, new[] { expectedType }), mapping.Argument))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    mapping.Argument = form.Expression;
                }
            }
        }

        public override string HelpPageName
        {
            get { return Element.GetHelpPageName(); }
        }
    }

    [UIName("Rule parameter")]
    public class RuleParameterIdentifier : IdentifierWithParent<RuleParameterIdentifier, IMicroflowParameter, Rule>
    {
        public RuleParameterIdentifier(RuleIdentifier ruleIdentifier, string parameterName)
            : base(ruleIdentifier, parameterName)
        {
        }

        /// <summary>
        /// Parameter names are resolved among the parent rule's parameters.
        /// </summary>
        protected override IEnumerable<IMicroflowParameter> GetObjectsInSameScope(Rule parent)
        {
            return parent.GetParameters();
        }

        [FromStorage]
        public static RuleParameterIdentifier FromString(string text)
        {
            // Parses text whose parent segments are a module identifier followed by a rule
            // identifier.
            return Identifier.FromString<RuleParameterIdentifier>(text, new[] { typeof(ModuleIdentifier), typeof(RuleIdentifier) });
        }
    }
}
