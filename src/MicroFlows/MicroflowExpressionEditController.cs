using System;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    public class MicroflowExpressionEditController : NormalEditController<MicroFlowExpression>
    {
        private MicroflowExpressionControl control;
        private readonly MicroFlowExpressionContext microFlowExpressionContext;
        private readonly ExpressionWizardConfig expressionWizardConfig;
        /// <summary>
        /// 192 matches the control's designed height.
        /// </summary>
        private int height;

        public MicroflowExpressionEditController(bool showLabel, MicroFlowExpressionContext microFlowExpressionContext, ExpressionWizardConfig expressionWizardConfig)
            : base(showLabel)
        {
            this.microFlowExpressionContext = microFlowExpressionContext;

		    this.expressionWizardConfig = expressionWizardConfig;

			this.height = 192;
        }

		/// <summary>
		/// Sets the height of the edit control.
		/// </summary>
	    public MicroflowExpressionEditController Height(int height)
	    {
			// Returns this for chaining. It only affects controls created afterwards, since
			// CreateEditControl reads the value then.
			this.height = height;

		    return this;
	    }

	    protected override Control CreateEditControl()
        {
			// UpdateEditControl and the MicroFlowExpression property use this field, so they need
			// CreateEditControl to have run first.
			control = new MicroflowExpressionControl(microFlowExpressionContext, expressionWizardConfig);
		    control.TextChangedEvent += TextChanged;
			control.Height = height;

            return control;
        }

        protected override void UpdateEditControl()
        {
            var expr = Property.GetValue();
            if (expr != null)
            {
                if (!control.Text.Equals(expr.ToString()))
                    control.MicroFlowExpression = expr;
            }
            else
            {
                control.Text = "";
            }
        }

        public void TextChanged(string text) 
        {
			// Every text change, including partial input, is parsed and stored in the property
			// right away.
			Property.SetValue(MicroFlowExpression.FromString(text));
		}

        public MicroFlowExpression MicroFlowExpression
        {
            get { return control.MicroFlowExpression; }
        }

        public bool Equals(MicroflowExpressionEditController other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality needs the base to be equal and all three of this class's settings to match;
            // the control itself is not compared.
            return base.Equals(other) && Equals(other.microFlowExpressionContext, microFlowExpressionContext) && Equals(other.expressionWizardConfig, expressionWizardConfig) && other.height == height;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj as MicroflowExpressionEditController);
        }

        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            // Null fields contribute 0, and multiplying by 397 before each XOR mixes the fields,
            // so steps that are equal under Equals hash alike.
            result = (result * 397) ^ (microFlowExpressionContext != null ? microFlowExpressionContext.GetHashCode() : 0);
            result = (result * 397) ^ (expressionWizardConfig != null ? expressionWizardConfig.GetHashCode() : 0);
            result = (result * 397) ^ height;
            return result;
        }

        public static bool operator ==(MicroflowExpressionEditController left, MicroflowExpressionEditController right)
        {
            // The static object.Equals treats two nulls as equal and one null as unequal, then
            // calls the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(MicroflowExpressionEditController left, MicroflowExpressionEditController right)
        {
            return !Equals(left, right);
        }
    }
}
