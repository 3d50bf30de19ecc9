/*
 * Modal dialog that builds one MicroFlowExpression from one of three sources chosen by radio
 * button: a typed constant, a scope variable optionally followed by one of its attributes, or a
 * token. The constructor applies the ExpressionWizardConfig, InitForm fills the combo boxes and
 * chooses editors from the expected type's kind, and UpdateForm, rerun on every radio change,
 * enables only the controls of the checked source. On OK the matching Process method writes the
 * expression field; a true return means an error was shown and the dialog stays open, otherwise it
 * closes with DialogResult.OK and the caller reads Expression.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
	public partial class ExpressionWizardForm : ModelerForm
	{
		private readonly IHasContext context;
		private readonly List<Variable> scopeVariables;
		/// <summary>
		/// Result of the last accepted OK; stays null until a Process method assigns it.
		/// </summary>
		private MicroFlowExpression expression;
		private readonly ExpressionWizardConfig expressionWizardConfig;

		/// <summary>
		/// Leaves context, scope variables and config unset and does not run InitForm.
		/// </summary>
		public ExpressionWizardForm()
		{
			InitializeComponent();
		}

		public ExpressionWizardForm(IHasContext context, DataType expectedType, List<Variable> scopeVariables)
			: this(context, scopeVariables, new ExpressionWizardConfig(expectedType))
		{
		}

		public ExpressionWizardForm(IHasContext context, List<Variable> scopeVariables, ExpressionWizardConfig expressionWizardConfig)
		{
			InitializeComponent();
			this.context = context;
			this.scopeVariables = scopeVariables;
			this.expressionWizardConfig = expressionWizardConfig;
			// When constants and tokens are barred, variable mode is selected before InitForm so
			// UpdateForm enables the variable combo from the start.
			if (!expressionWizardConfig.AllowConstantsAndTokens)
			{
				rbnInput.Checked = true;
			}
            // The text box and both pickers start hidden; UpdateForm later shows whichever
            // constant editor fits the expected type.
            tpStart.Visible = false;
            dpStart.Visible = false;
            txtConstant.Visible = false;

			InitForm();
		}

		/// <summary>
		/// Refills the attribute list for the chosen variable with attributes whose type equals the
		/// expected type, or with any enumeration attribute when AllowAnyEnum is set. The list
		/// stays enabled only when it has entries, and ProcessInput uses that enabled state to
		/// decide whether to append an attribute to the path.
		/// </summary>
		private void UpdateAttributeComboBox(Variable inputVariable)
		{
			cmbAttribute.Items.Clear();

			if (inputVariable == null)
			{
				// A null selection clears the list but leaves its enabled state as it was.
				return;
			}

			// Only object variables tied to an entity have attributes to offer.
			if (inputVariable.DataType.Kind != DataTypeKind.Object || inputVariable.DataType.EntityId == null)
			{
				cmbAttribute.Enabled = false;
				return;
			}

			IEntity entity = inputVariable.DataType.Entity;
			if (entity == null)
			{
				cmbAttribute.Enabled = false;
				return;
			}

			foreach (var attr in entity.GetAttributes(true, true, false))
			{
				DataType attrType = DataType.FromAttribute(attr);
				if (attrType.Equals(expressionWizardConfig.ExpectedType) || (expressionWizardConfig.AllowAnyEnum && attrType.IsEnumeration))
				{
					cmbAttribute.Items.Add(attr.Identifier);
				}
			}

			cmbAttribute.Enabled = cmbAttribute.Items.Count > 0;
		}

		private void CheckedChanged(object sender, EventArgs e)
		{
			UpdateForm();
		}

		/// <summary>
		/// Enables the editors of the checked source and disables the rest; in constant mode
		/// exactly one constant editor is visible: the combo for Boolean or Enumeration, both
		/// pickers for DateTime, the text box for every other kind.
		/// </summary>
		private void UpdateForm()
		{
			if (rbnConstant.Checked)
			{
				txtConstant.Enabled = true;
				cmbConstant.Enabled = true;
			    dpStart.Enabled = true;
			    tpStart.Enabled = true;
			    if (expressionWizardConfig.ExpectedType.Kind == DataTypeKind.Boolean || expressionWizardConfig.ExpectedType.Kind == DataTypeKind.Enumeration)
			    {
			        txtConstant.Visible = false;
			        cmbConstant.Visible = true;
                    tpStart.Visible = false;
                    dpStart.Visible = false;
			    }
			    else
			    {
                    if (expressionWizardConfig.ExpectedType.Kind == DataTypeKind.DateTime)
                    {
                        txtConstant.Visible = false;
                        cmbConstant.Visible = false;
                        tpStart.Visible = true;
                        dpStart.Visible = true;
                    }
                    else
                    {
                        txtConstant.Visible = true;
                        cmbConstant.Visible = false;
                        tpStart.Visible = false;
                        dpStart.Visible = false;
                    }
			    }
	            cmbTokens.Enabled = false;
				cmbInput.Enabled = false;
				cmbAttribute.Enabled = false;
			}
			else if (rbnInput.Checked)
			{
				txtConstant.Enabled = false;
				cmbConstant.Enabled = false;
				tpStart.Enabled = false;
				dpStart.Enabled = false;
				cmbTokens.Enabled = false;
				cmbInput.Enabled = true;
				// In variable mode the attribute list is usable only if the current variable
				// filled it.
				cmbAttribute.Enabled = cmbAttribute.Items.Count > 0;
			}
			else if (rbnToken.Checked)
			{
				txtConstant.Enabled = false;
				cmbConstant.Enabled = false;
				tpStart.Enabled = false;
				dpStart.Enabled = false;
				cmbTokens.Enabled = true;
				cmbInput.Enabled = false;
				cmbAttribute.Enabled = false;
			}
		}

		/// <summary>
		/// When constants and tokens are allowed, sets up editors per expected kind: Boolean offers
		/// false and true, Enumeration lists the enumeration's values and disables tokens, Object
		/// and List force token mode, and DateTime shows the pickers set to now plus date tokens.
		/// Other kinds get only the text box, shown through UpdateForm.
		/// </summary>
		private void InitForm()
		{
			lblMember.Text = "Attribute";
			if (expressionWizardConfig.AllowConstantsAndTokens)
			{
				if (expressionWizardConfig.ExpectedType.Kind == DataTypeKind.Boolean)
				{
					txtConstant.Visible = false;
					cmbConstant.Visible = true;
                    dpStart.Visible = false;
                    tpStart.Visible = false;
					cmbConstant.Items.Add(false);
					cmbConstant.Items.Add(true);
					cmbConstant.SelectedIndex = 0;
				}
                else if (expressionWizardConfig.ExpectedType.Kind == DataTypeKind.Enumeration)
                {
                    txtConstant.Visible = false;
                    cmbConstant.Visible = true;
                    dpStart.Visible = false;
                    tpStart.Visible = false;
                    rbnToken.Enabled = false;
    				
                    Enumeration enumeration = expressionWizardConfig.ExpectedType.Enumeration;
                    if (enumeration != null)
                    {
                        foreach (EnumerationValue val in enumeration.Values)
                        {
                            cmbConstant.Items.Add(val);
                        }
                        if (cmbConstant.Items.Count > 0)
                        {
                            cmbConstant.SelectedIndex = 0;
                        }
                    }
                }
                else if (expressionWizardConfig.ExpectedType.Kind == DataTypeKind.Object || expressionWizardConfig.ExpectedType.Kind == DataTypeKind.List)
                {
                    // Object and List values cannot be entered as constants, so token mode is
                    // forced.
                    rbnToken.Checked = true;
                    rbnConstant.Enabled = false;

                    // Casting to object makes this a reference comparison: CurrentUser is offered
                    // only when the expected entity is the same instance the system user
                    // identifier resolves to in this context; otherwise the token list stays
                    // empty.
                    if ((object)expressionWizardConfig.ExpectedType.Entity == (object)IdentifierUtil.Resolve<IEntity>(SystemModule.UserId, context))
                    {
                        cmbTokens.Items.Add("CurrentUser");
                    }
				}
				else if(expressionWizardConfig.ExpectedType.Kind == DataTypeKind.DateTime)
			    {
				    txtConstant.Visible = false;
				    cmbConstant.Visible = false;
				    dpStart.Visible = true;
				    tpStart.Visible = true;
                    cmbTokens.Items.Add("CurrentDateTime");
                    foreach (var token in XasTokens.GetBeginEndTokens())
                    {
                        cmbTokens.Items.Add(token);
                    }
                    dpStart.Value = DateTime.Now;
                    tpStart.Value = DateTime.Now;
				}
			}
			else
			{
				rbnConstant.Enabled = false;
				rbnToken.Enabled = false;
			}

			// A variable is listed if it is directly usable as the expected type, if the expected
			// type is primitive and the variable is an object whose attribute could supply it, or
			// if it is an enumeration and AllowAnyEnum is set.
			foreach (Variable variable in scopeVariables)
			{
				DataType variableType = variable.DataType;
				if (variableType.CanBeUsedAs(expressionWizardConfig.ExpectedType) ||
					(expressionWizardConfig.ExpectedType.IsPrimitive && variableType.Kind == DataTypeKind.Object) || // to be able to select attributes of entity
					(variableType.IsEnumeration && expressionWizardConfig.AllowAnyEnum)) // entity attribute of type enumeration
				{
					cmbInput.Items.Add(variable);
				}
			}
			// Runs last so the enabled states match the radio that the constructor or InitForm
			// settled on.
			UpdateForm();
		}

		private void cmbInput_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateAttributeComboBox(cmbInput.SelectedItem as Variable);
		}

		/// <summary>
		/// btnOk has no DialogResult in the designer, so the dialog closes only here, after the
		/// chosen Process method returns false.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (rbnConstant.Checked)
			{
				if (ProcessConstant()) return;
			}
			else if (rbnInput.Checked)
			{
				if (ProcessInput()) return;
			}
			else if (rbnToken.Checked)
			{
				if (ProcessToken()) return;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private bool ProcessConstant()
		{
			// The branches follow UpdateForm's visibility rules, so only one of them matches.
			if (txtConstant.Visible)
			{
				string constant = txtConstant.Text;
				if (expressionWizardConfig.ExpectedType.Kind == DataTypeKind.String)
				{
					// String constants are quoted with embedded single quotes doubled, so it's
					// becomes 'it''s'.
					constant = "'" + constant.Replace("'", "''") + "'";
				}
				expression = MicroFlowExpression.FromString(constant);
				// CheckNull catches text that FromString could not turn into an expression;
				// CheckInvalidType then rejects a parsed value of the wrong type.
				if (CheckNull())
				{
					return true;
				}
				if (CheckInvalidType())
				{
					return true;
				}
			}
			else if (cmbConstant.Visible)
			{
				if (cmbConstant.SelectedItem == null)
				{
					Dialogs.Error("Please select a value first.");
					return true;
				}
				if (cmbConstant.SelectedItem is bool)
				{
					// bool.ToString gives True or False, which is lowered to the true and false
					// literals.
					expression = MicroFlowExpression.FromString(cmbConstant.SelectedItem.ToString().ToLowerInvariant());
				}
                else if (cmbConstant.SelectedItem is EnumerationValue)
                {
                    var value = (EnumerationValue)cmbConstant.SelectedItem;
                    // Qualified as the container identifier, a dot and the value name.
                    string constant = value.Container.Identifier + "." + value.Name;
                    expression = MicroFlowExpression.FromString(constant);
				}
			}
			else if(dpStart.Visible && tpStart.Visible)
			{
				DateTime date = dpStart.Value;
				DateTime time = tpStart.Value;
				// Date parts come from the date picker and clock parts from the time picker, since
				// each shows only its half.
				var value = String.Format("dateTime({0}, {1}, {2}, {3}, {4}, {5})",
                    date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
			    expression = MicroFlowExpression.FromString(value);
			}
			// Combo and picker values are not type-checked here; false lets btnOk close the
			// dialog.
			return false;
		}

		private bool ProcessInput()
		{
			if (cmbInput.SelectedItem == null)
			{
				Dialogs.Error("Please select an input first.");
				return true;
			}
			if (cmbAttribute.Enabled && cmbAttribute.SelectedItem == null)
			{
				Dialogs.Error("Please select an attribute first.");
				return true;
			}
			// A variable named order with attribute total yields $order/total; without an enabled
			// attribute list the path is just $order.
			string input = "$" + ((Variable)cmbInput.SelectedItem).Name;
			if (cmbAttribute.Enabled)
			{
				input += "/" + ((AttributeIdentifier)cmbAttribute.SelectedItem).Name;
			}
			expression = MicroFlowExpression.FromString(input);
			return false;
		}

		private bool ProcessToken()
		{
			if (cmbTokens.SelectedItem == null)
			{
				Dialogs.Error("Please select a token first.");
				return true;
			}
			// Wraps the token name as [%name%], so CurrentDateTime becomes [%CurrentDateTime%].
			string token = "[%" + cmbTokens.SelectedItem + "%]";
			expression = MicroFlowExpression.FromString(token);
			return false;
		}

		private bool CheckInvalidType()
		{
			// The type is derived from the parsed expression in the dialog's context and compared
			// with the expected type.
			DataType expressionType = expression.GetExpressionType(context);
			if (expressionType != expressionWizardConfig.ExpectedType)
			{
				Dialogs.Error("The specified value is of type " + expressionType + ", but should be of type " + expressionWizardConfig.ExpectedType + ".");
				return true;
			}
			return false;
		}

		private bool CheckNull()
		{
			if (expression == null)
			{
				Dialogs.Error("No valid expression specified.");
				return true;
			}
			return false;
		}

		public MicroFlowExpression Expression
		{
			get { return expression; }
		}
	}
}
