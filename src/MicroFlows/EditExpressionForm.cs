using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    /// <summary>
    /// Dialog that edits one microflow expression in the expression editor, with the expression
    /// wizard for the context's expected type. The edited expression is read from Expression after
    /// the dialog returns OK; the expression passed in is never changed.
    /// </summary>
    public class EditExpressionForm : FormsForm
    {
        private readonly EditExpressionFormSpec spec;

        public EditExpressionForm(string title, MicroFlowExpressionContext context, MicroFlowExpression expression)
            : this(new EditExpressionFormSpec(title, context, expression))
        {
        }

        private EditExpressionForm(EditExpressionFormSpec spec)
            : base(spec)
        {
            this.spec = spec;
        }

        public MicroFlowExpression Expression
        {
            get { return spec.Expression; }
        }

        private class EditExpressionFormSpec : DefaultFormSpec
        {
            private readonly string title;
            private readonly MicroFlowExpressionContext context;
            private readonly MicroFlowExpression oldExpression;

            public EditExpressionFormSpec(string title, MicroFlowExpressionContext context, MicroFlowExpression expression)
            {
                this.title = title;
                this.context = context;
                oldExpression = expression;
                // Null (no expression yet) is edited as empty text.
                Expression = expression;
            }

            public MicroFlowExpression Expression { get; private set; }

            public override string Title
            {
                get { return title; }
            }

            public override int Width
            {
                get { return 640; }
            }

            public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
            {
                // The wizard builds an expression of the first type the context expects; a
                // context without expected types accepts any type.
                var config = new ExpressionWizardConfig(context.ExpectedTypes.Count > 0 ? context.ExpectedTypes[0] : DataType.Unknown)
                {
                    OldExpression = oldExpression
                };
                grp.AddFormControl("Expression", new MicroflowExpressionEditController(false, context, config).Height(300))
                    .Get(() => Expression)
                    .Set(v => Expression = v)
                    .ShowLabel(false)
                    .Resizable(true)
                    .Focused();
            }
        }
    }
}
