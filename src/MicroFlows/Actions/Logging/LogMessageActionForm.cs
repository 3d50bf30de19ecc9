/*
 * Builds the edit dialog for a log message action: a level combo box, the node expression with an
 * Edit button, the message template controls and a stack trace choice, each bound directly to the
 * action's properties.
 */
using System;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Logging
{
	public class LogMessageActionForm : MicroflowActionForm<LogMessageAction>
	{
		public LogMessageActionForm(LogMessageAction action) : base(action)
		{
			// The template part is created once here and reused each time the controls are
			// collected.
			messageTemplate = new TemplateFormPart(action.MessageTemplate);
		}

		protected override void CollectActionControls(IGroup form)
		{
			GroupBoxSpec group = form.AddGroupBox("Action");
			group.AddComboBoxEnum<LogLevel>("Log level").Get(() => this.Element.Level).Set(delegate (LogLevel v)
			{
				this.Element.Level = v;
			});

			// "" + Element.Node turns a null node into an empty string before it is compacted for
			// display.
			group.AddTextBoxAndButton("Log node name", "Edit...", new Action(this.EditLogNode), true).Get(() => StringUtil.Compactify("" + Element.Node)).Target(Target.String);
			messageTemplate.CollectControls(group, true);
			group.AddRadioButtonsBool("Include latest stack trace", "Yes", "No").Get(() => Element.IncludeLatestStackTrace).Set(v => Element.IncludeLatestStackTrace = v);
		}

		private void EditLogNode()
		{
			using (EditExpressionForm editExpressionForm = new EditExpressionForm("Log Node Name", this.Element.GetMicroflowExpressionContext(), this.Element.Node))
			{
				// Only an OK result replaces the node, and it does so through the undo-aware
				// setter; cancelling keeps the current expression.
				if (editExpressionForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					this.Element.Node = editExpressionForm.Expression;
				}
			}
		}

		private readonly TemplateFormPart messageTemplate;
	}
}
