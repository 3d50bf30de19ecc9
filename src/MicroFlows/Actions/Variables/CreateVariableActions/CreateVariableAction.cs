/*
 * A microflow action that declares a new variable with a name, a data type and an initial value
 * expression. Its three properties are held in UndoAware fields created in the constructor, and
 * Edit opens CreateVariableActionForm inside a transaction. Postprocess, CollectUsages,
 * RenameVariable and GetUsedVariables delegate to the initial value expression only when one is
 * set. Check reports an error for a missing name, an unknown type or a missing expression. The
 * action reports that it throws no error and has no runtime side effect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Variables.CreateVariableActions
{
    [ModelClass("Microflows", "CreateVariableAction")]
    [UINameAttribute("Create Variable")]
    public class CreateVariableAction : MicroflowAction, IContextMenu, IVariableSource, IUseVariable, IUseVariableBase
    {
        [ModelProperty("VariableName", RetentionType.Required)]
        public string VariableName
        {
            get { return _variableName.Value; }
            // Only the name setter records the change through UndoManager.PropDo with the
            // description "variable name"; the other two setters assign their UndoAware value
            // directly.
            set { UndoManager.PropDo(this, "variable name", delegate { _variableName.Value = value; }); }
        }

        private readonly UndoAware<string> _variableName;

        [ModelProperty("Type", RetentionType.Required)]
        [Browsable(false)]
        public DataType VariableDataType
        {
            get { return _variableDataType.Value; }
            set { _variableDataType.Value = value; }
        }

        private readonly UndoAware<DataType> _variableDataType;

        /// <summary>
        /// Passed by CreateVariableActionForm to its data type editor, so these six kinds are the
        /// only ones the dialog offers.
        /// </summary>
        public static readonly DataTypeKind[] ALLOWED_VARIABLE_TYPES = new[] { DataTypeKind.Boolean, DataTypeKind.DateTime, DataTypeKind.Enumeration, DataTypeKind.Float, DataTypeKind.Integer, DataTypeKind.String };

        [ModelProperty("InitialValue", RetentionType.Required)]
        [Browsable(false)]
        internal MicroFlowExpression InitialValue
        {
            get { return _initialValue.Value; }
            set { _initialValue.Value = value; }
        }

        private readonly UndoAware<MicroFlowExpression> _initialValue;

        public CreateVariableAction(ActionActivity container)
            : base(container)
        {
            // Defaults are an empty name, Boolean and no expression, so a new action fails Check
            // on its name and initial value until it is edited.
            _variableName = new UndoAware<string>(this, "");
            _variableDataType = new UndoAware<DataType>(this, DataType.Boolean);
            _initialValue = new UndoAware<MicroFlowExpression>(this, null);
        }

        public override void Edit()
        {
            FormSpecUtil.ShowDialogInTransaction(new CreateVariableActionForm(this), this, "edit create variable action");
        }

        #region IContextMenu members

        /// <summary>
        /// No extra context menu items are added; the list is always empty.
        /// </summary>
        public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            var items = new List<ToolStripItem>();
            return items;
        }

        public MicroFlowExpressionContext GetMicroFlowExpressionContext(DataType expectedType)
        {
            var expectedTypes = new List<DataType>();
            expectedTypes.Add(expectedType);
            // The expected type is wrapped in a one-element array, and the variables in the
            // container's scope are made available to the expression.
            return new MicroFlowExpressionContext(this, true, Container.ScopeVariables, expectedTypes.ToArray());
        }

        #endregion

        public override bool ThrowsError
        {
            get { return false; }
        }

        protected override bool? HasRuntimeSideEffect
        {
            get { return false; }
        }

        /// <summary>
        /// The caption is "Create variable" while the type is unknown, with the type's string form
        /// inserted between the two words once it is known.
        /// </summary>
        public override string GetCaption()
        {
            string caption = "Create";

            if (VariableDataType.IsKnown)
            {
                caption += " " + VariableDataType;
            }

            caption += " variable";

            return caption;
        }

        #region Validation

        public override string GetHelpPageName()
        {
            return "Create+Variable";
        }

        public override void Postprocess()
        {
            base.Postprocess();
            if (InitialValue != null)
            {
                // The expression is postprocessed with the declared variable type as its expected
                // type.
                InitialValue.PostProcess(new MicroFlowExpressionContext(this, true, Container.ScopeVariables, VariableDataType));
            }
        }

        public override void CollectUsages(Usages usages)
        {
            this.VariableDataType.CollectUsages(this, usages);
            if (InitialValue != null)
            {
                InitialValue.CollectUsages(this, usages);
            }
        }

        public override void Check(Problems problems)
        {
            if (VariableName == "")
            {
                problems.AddError("No variable name specified.").At(this);
            }
            if (VariableDataType.IsUnknown)
            {
                problems.AddError("Create variable action must define a data type.").At(this);
            }
            // An existing expression is checked against the container, and a missing one is itself
            // an error.
            if (InitialValue != null)
            {
                InitialValue.Check(Container, problems);
            }
            else
            {
                problems.AddError("No initial value specified.").At(this);
            }
        }

        public void RenameVariable(string oldName, string newName)
        {
            if (InitialValue != null)
            {
                // The renamed expression is stored through the property, replacing the old one.
                InitialValue = InitialValue.RenameVariable(oldName, newName);
            }
        }

        public IList<string> GetUsedVariables()
        {
            var variables = new List<string>();
            // Returns an empty list when there is no expression; otherwise it returns the
            // variables the expression refers to.
            if (InitialValue != null)
            {
                variables = InitialValue.GetReferredVariables();
            }
            return variables;
        }

        #endregion
    }
}
