/*
 * The dialog for editing a ChangeVariableAction. The combo box lists only the scope variables that
 * pass action.IsValid and preselects the current target. The editor's expression language is
 * rebuilt whenever the selection changes, so the expression is written against the chosen
 * variable's type. OK stores the target and the parsed expression in one undo step, and Generate
 * opens an expression wizard for the selected variable's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Actions.Variables.ChangeVariableActions
{
	public partial class ChangeVariableActionForm : ModelerForm
	{
		readonly ChangeVariableAction action;
		private readonly List<Variable> scopeVariables;

		public ChangeVariableActionForm()
		{
			InitializeComponent();
		}

		public ChangeVariableActionForm(ChangeVariableAction action, List<Variable> scopeVariables)
		{
			InitializeComponent();
			
			this.action = action;
			this.scopeVariables = scopeVariables;

			// See which variable types we can use in this action
			foreach (Variable parameter in action.Container.ScopeVariables.Where(v => action.IsValid(v).Successful))
			{
				cmbInput.Items.Add(parameter);
				// Initialize combo box
				if (parameter.Name == action.ChangeVariableName)
				{
					// InitializeComponent has already wired up SelectedIndexChanged, so setting
					// the selection here also sets the editor language.
					cmbInput.SelectedItem = parameter;
				}
			}

			// This context uses the stored target name.
			txtExpression.SetLanguage(new MicroFlowExpressionLanguage(action.GetMicroFlowExpressionContext()));
			txtExpression.Text = action.Value == null ? "" : action.Value.ToString();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (cmbInput.SelectedItem == null)
			{
				Dialogs.Error("Please select a variable first.");
				return;
			}

			// Save data, including undo!
			UndoManager.Do(action.GetDocument(), "set change variable action", () =>
			{
				action.ChangeVariableName = ((Variable)cmbInput.SelectedItem).Name;
				action.Value = MicroFlowExpression.FromString(txtExpression.Text);
			});
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnGenerate_Click(object sender, EventArgs e)
		{
			if (cmbInput.SelectedItem == null)
			{
				Dialogs.Error("Please select a variable first.");
				return;
			}
			Variable variable = (Variable)cmbInput.SelectedItem;
			using (ExpressionWizardForm frm = new ExpressionWizardForm(action, variable.DataType, scopeVariables))
			{
				if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// The wizard's result replaces the whole editor text.
					txtExpression.Text = frm.Expression.ToString();
				}
			}
		}

		private void cmbInput_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbInput.SelectedItem == null)
				return;
			Variable variable = (Variable) cmbInput.SelectedItem;
			txtExpression.SetLanguage(new MicroFlowExpressionLanguage(action.GetMicroFlowExpressionContext(variable)));
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			OpenHelpPage();
		}

		protected override string GetHelpPageName()
		{
			return action.GetHelpPageName();
		}
	}
}
