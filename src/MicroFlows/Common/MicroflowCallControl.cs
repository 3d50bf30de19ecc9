/*
 * Implements a WinForms control that edits a call: it holds the chosen microflow's identifier in a
 * read-only text box and shows a grid of parameter mappings, each with a name, a type and an
 * argument expression. Init stores the call, the scope variables and the selection callback, then
 * builds the rows from the call's existing mappings. If the call's parameters no longer check out,
 * Init rebuilds the rows from the microflow's current parameters and tells the user. Picking
 * another microflow through the button rebuilds the rows and raises SelectedMicroflowChanged.
 * Edits affect only the row objects until Save clears the call's mappings and re-adds one per row.
 * Subclasses such as RuleCallControl resolve the identifier text to a microflow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.OldGrid;

namespace Zenranix.Modeler.MicroFlows
{
    public abstract partial class MicroflowCallControlBase<TMicroflow, TMicroflowIdentifier, TParameterMapping,
                                                  TParameterIdentifier> : UserControl
        where TMicroflow : MicroflowBase, IIdentifiable
        where TMicroflowIdentifier : Identifier<TMicroflow>
        where TParameterMapping : MicroflowCallParameterMappingBase<TMicroflow, TMicroflowIdentifier,
            TParameterMapping, TParameterIdentifier>
        where TParameterIdentifier : Identifier
    {
        /// <summary>
        /// Protected so that subclasses can resolve identifier text against the call in
        /// GetSelectedMicroflow(string).
        /// </summary>
        protected MicroflowCallBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier> call;
        private static readonly Image editIcon = Resources.Edit;
        private List<Variable> scopeVariables;
        private Func<TMicroflow, Result<TMicroflow>> selectMicroFlow;
        /// <summary>
        /// Its setter copies the value into txtMicroFlowId, and GetSelectedMicroflow reads that
        /// text box, so the text box is the source the lookups use.
        /// </summary>
        private TMicroflowIdentifier _selectedMicroflow;
        /// <summary>
        /// The working copy of the rows, replaced as a whole by FillGrid and read by Save and
        /// RefreshParameterMappings.
        /// </summary>
        private List<ParameterMappingItem> parameterMappings;

        /// <summary>
        /// Raised only after a successful selection, once the rows have already been rebuilt for
        /// the new microflow.
        /// </summary>
        public event Action SelectedMicroflowChanged;

        protected TMicroflowIdentifier SelectedMicroflow
        {
            get { return _selectedMicroflow; }

            set
            {
                _selectedMicroflow = value;
                // Concatenating with an empty string turns a null identifier into empty text
                // instead of throwing.
                txtMicroFlowId.Text = value + "";
            }
        }

        protected MicroflowCallControlBase()
        {
            InitializeComponent();
        }

        public void Init(MicroflowCallBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier> _call, List<Variable> _scopeVariables, string label, Func<TMicroflow, Result<TMicroflow>> _selectMicroFlow)
        {
            call = _call;
            scopeVariables = _scopeVariables;
            selectMicroFlow = _selectMicroFlow;
            // This must come before InitGrid because the grid resolves parameter types through the
            // text box this setter fills.
            SelectedMicroflow = call.MicroflowId;
            lblCaption.Text = label;
            InitGrid();
            // InitGrid has to run first because RefreshParameterMappings looks up existing
            // arguments in parameterMappings, which is null before the grid is filled.
            if (!call.CheckParameters())
            {
                RefreshParameterMappings();
                Dialogs.Info("The parameter mappings have been updated because the microflow was changed.");
            }
        }

        private void InitGrid()
        {
            // Maps each parameter name to its type. Mappings whose name matches no parameter, or
            // all mappings when no microflow resolves, get DataType.Unknown. Add throws if two
            // parameters share a name.
            var parameterTypes = new Dictionary<string, DataType>();
            MicroflowBase selectedMicroflow = GetSelectedMicroflow();
            if (selectedMicroflow != null)
            {
                foreach (MicroflowParameter parameter in selectedMicroflow.GetParameters())
                {
                    parameterTypes.Add(parameter.Name, parameter.Type);
                }
            }
            FillGrid(call.ParameterMappings.Select(parameterMapping =>
                new ParameterMappingItem(
                    parameterMapping.ParameterId,
                    parameterTypes.GetOrDefault(parameterMapping.ParameterId.Name, DataType.Unknown),
                    parameterMapping.Argument)
            ).ToList());
        }

        private void FillGrid(List<ParameterMappingItem> newParameterMappings)
        {
            parameterMappings = newParameterMappings;
            // Each row gets one edit button that opens EditArgument for that row.
            List<GridButton> buttons = ListUtil.New<GridButton>(
                new EditButton("Edit parameter value", EditArgument, editIcon)
                );
            grdParameters.Init(typeof(ParameterMappingItem), parameterMappings, buttons);
        }

        private void EditArgument(object obj)
        {
            var parameterMappingItem = (ParameterMappingItem)obj;
            // For a parameter named Count, the title starts "Argument for parameter 'Count' (" and
            // continues with the type's text and a closing parenthesis.
            var title = string.Concat("Argument for parameter '", parameterMappingItem.Name, "' (", parameterMappingItem.Type, ")");
            using (var frm = new EditExpressionForm(title, new MicroFlowExpressionContext(call, false, scopeVariables, parameterMappingItem.Type), parameterMappingItem.Argument))
            {
                // The argument changes only when the dialog returns OK, and it stays on the row
                // item until Save copies it into the call.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    parameterMappingItem.Argument = frm.Expression;
                }
            }
        }

        /// <summary>
        /// Rebuilds one row per parameter of the currently resolved microflow, in the order
        /// GetParameters returns them. Rows for parameters that no longer exist are dropped, and if
        /// nothing resolves the grid becomes empty.
        /// </summary>
        private void RefreshParameterMappings()
        {
            var newParameterMappings = new List<ParameterMappingItem>();
            MicroflowBase selectedMicroflow = GetSelectedMicroflow();
            if (selectedMicroflow != null)
            {
                foreach (MicroflowParameter parameter in selectedMicroflow.GetParameters())
                {
                    MicroFlowExpression argument = null;
                    // An argument already entered for a parameter of the same name is carried over
                    // to the new row.
                    ParameterMappingItem parameterMapping = parameterMappings.Find(p => p.Name == parameter.Name);
                    if (parameterMapping != null)
                    {
                        argument = parameterMapping.Argument;
                    }
                    if (argument == null)
                    {
                        // With no argument yet, the row is pre-filled only when exactly one scope
                        // variable's type can be used as the parameter type. For example, a single
                        // compatible variable Order gives "$Order", while zero or several matches
                        // leave the argument null.
                        List<Variable> variables = scopeVariables.Where(scopeVar => scopeVar.DataType.CanBeUsedAs(parameter.Type)).ToList();
                        if (variables.Count == 1)
                        {
                            argument = MicroFlowExpression.FromString("$" + variables[0].Name);
                        }
                    }
                    // The cast expects the selected microflow's Identifier to be of this control's
                    // identifier type.
                    TParameterIdentifier parameterId = call.CreateParameterIdentifier((TMicroflowIdentifier)selectedMicroflow.Identifier, parameter.Name);
                    newParameterMappings.Add(new ParameterMappingItem(parameterId, parameter.Type, argument));
                }
            }
            FillGrid(newParameterMappings);
        }

        private void btnSelectMicroFlow_Click(object sender, EventArgs e)
        {
            // The current text is resolved so that the selection callback receives the presently
            // chosen microflow.
            TMicroflowIdentifier identifier = call.CreateMicroflowIdentifier(txtMicroFlowId.Text);
            var microflow = identifier.ApplyResolve(call);
            var dialogResult = selectMicroFlow(microflow);
            if (dialogResult.Successful)
            {
                // When the result is not Successful, the selection, the rows and the event are
                // left untouched.
                SelectedMicroflow = call.GetIdentifier(dialogResult.Value);
                RefreshParameterMappings();
                if (SelectedMicroflowChanged != null)
                {
                    SelectedMicroflowChanged();
                }
            }
        }

        internal MicroflowBase GetSelectedMicroflow()
        {
            return GetSelectedMicroflow(txtMicroFlowId.Text);
        }
        
        protected abstract MicroflowBase GetSelectedMicroflow(string text);

        internal void Save()
        {
            // The call's existing mappings are cleared and replaced by one mapping per row, in row
            // order.
            call.MicroflowId = SelectedMicroflow;
            call.ClearParameterMappings();
            foreach (ParameterMappingItem parameterMappingItem in parameterMappings)
            {
                call.AddParameterMapping(call.CreateParameterMapping(parameterMappingItem.ParameterId, parameterMappingItem.Argument));
            }
        }

        #region ParameterMappingItem

        /// <summary>
        /// Serves as the row model of the grid: the three GridEditorColumn properties become its
        /// columns, while ParameterId and Type are used only by code.
        /// </summary>
        private class ParameterMappingItem
        {
            private readonly TParameterIdentifier parameterId;
            private DataType type;
            private MicroFlowExpression argument;

            public ParameterMappingItem(TParameterIdentifier parameterId, DataType type, MicroFlowExpression argument)
            {
                this.parameterId = parameterId;
                this.type = type;
                this.argument = argument;
            }

            public TParameterIdentifier ParameterId
            {
                get { return parameterId; }
            }

            [GridEditorColumn("Name")]
            public string Name
            {
                get { return parameterId.Name; }
            }

            public DataType Type
            {
                get { return type; }
            }

            [GridEditorColumn("Type")]
            public string GridType
            {
                get
                {
                    return type.ToString();
                }
            }

            public MicroFlowExpression Argument
            {
                get { return argument; }
                set { argument = value; }
            }

            [GridEditorColumn("Argument")]
            public string GridArgument
            {
                get
                {
                    if (argument != null)
                    {
                        // Line breaks are replaced with spaces so that a multi-line expression
                        // fits on a single grid row. A null argument shows as empty text.
                        return argument.ToString().Replace(Environment.NewLine, " ");
                    }
                    return "";
                }
            }
        }
        #endregion
    }

    #region RuleCallControl
    public class RuleCallControl : MicroflowCallControlBase<Rule, RuleIdentifier, RuleCallParameterMapping, RuleParameterIdentifier>
    {
        protected override MicroflowBase GetSelectedMicroflow(string text)
        {
            var identifier = RuleIdentifier.FromString(text);
            // When FromString yields null, null is returned without resolving, which callers treat
            // as no selected microflow.
            return identifier == null ? null : identifier.Resolve(call);
        }
    }
    #endregion
}
