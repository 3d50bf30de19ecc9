/*
 * Supplies the controls for editing a text template and its parameter list: a multiline text box
 * for the template text and a grid of parameters, each shown with its placeholder index and
 * expression. The grid's new and edit buttons open expression-editor dialogs built on the
 * template's microflow expression context. The delete and reordering buttons call the template's
 * own methods directly. The public AddParameter overload adds a parameter from a string without
 * showing a dialog.
 */
namespace Zenranix.Modeler.MicroFlows
{
    using System.Windows.Forms;
    using Zenranix.Modeler.MicroFlows.Expressions;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Forms;
    using Zenranix.Modeler.Utility.Grids;

    public class TemplateFormPart
    {
        private readonly Template template;

        public TemplateFormPart(Template template)
        {
            this.template = template;
        }

        public void CollectControls(IGroup group, bool resizable)
        {
            group
                .AddMultilineTextBox("Template", 7)
                .Get(() => template.Text)
                .Set(v => template.Text = v)
                .Resizable(resizable);

            // The grid gets template.Parameters through a delegate rather than a fixed list.
            group
                .AddGrid("Parameters", () => template.Parameters, InitParameterGrid, 137)
                .ShowLabel(true);
        }

        private void InitParameterGrid(GridConfig<TemplateParameter> config)
        {
            config.AddToolNewButton(AddParameter);
            config.AddToolEditButton(EditParameter);
            config.AddToolDeleteButton(template.RemoveParameter);
            config.AddToolSeparator();
            config.AddToolMoveUpButton(template.MoveUp);
            config.AddToolMoveDownButton(template.MoveDown);
            config.AddTextColumn("Index", 15, p => p.PlaceHolderIndex);
            // Concatenating with an empty string turns a null expression into empty text before
            // Compactify is applied.
            config.AddTextColumn("Expression", 100, p => StringUtil.Compactify("" + p.Expression));
        }

        /// <summary>
        /// Returns the new parameter after OK, or null on cancel, in which case nothing is added to
        /// the template.
        /// </summary>
        private TemplateParameter AddParameter()
        {
            var param = new TemplateParameter(template);
            using (var frm = new EditExpressionForm("Template Parameter", template.GetMicroFlowExpressionContext(), param.Expression))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    param.Expression = frm.Expression;
                    template.AddParameter(param);
                    return param;
                }
                return null;
            }
        }

        /// <summary>
        /// Replaces the expression in place only on OK; the parameter keeps its position in the
        /// list.
        /// </summary>
        private void EditParameter(TemplateParameter param)
        {
            using (var frm = new EditExpressionForm("Template Parameter", template.GetMicroFlowExpressionContext(), param.Expression))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    param.Expression = frm.Expression;
                }
            }
        }

        /// <summary>
        /// Parses textValue with MicroFlowExpression.FromString and appends the parameter without
        /// opening the editor dialog.
        /// </summary>
        public void AddParameter(string textValue)
        {
            var param = new TemplateParameter(template);
            param.Expression = MicroFlowExpression.FromString(textValue);
            template.AddParameter(param);
        }
    }
}
