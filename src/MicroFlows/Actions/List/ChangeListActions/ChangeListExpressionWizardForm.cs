/*
 * Builds a value expression for a change list action from a chosen variable. InitForm offers
 * object variables and list variables whose entity is the expected one; choosing a variable fills
 * the association combo with associations leading from its entity to the expected entity. OK
 * checks the choices, composes "$Name" or "$Name/Container.Association", parses it, and exposes
 * the result through Expression.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ChangeListActions
{
	public partial class ChangeListExpressionWizardForm : ModelerForm
	{
		private readonly List<Variable> scopeVariables;
		private readonly ChangeListAction action;
		/// <summary>
		/// The entity the expression must yield; it filters both combos and lets an object of this
		/// entity skip the association.
		/// </summary>
		private readonly IEntity expectedMetaObj;
		/// <summary>
		/// Stays null until OK succeeds.
		/// </summary>
		private MicroFlowExpression expression;
		private bool allowAssociations;

		public ChangeListExpressionWizardForm()
		{
			InitializeComponent();
		}

		public ChangeListExpressionWizardForm(ChangeListAction action, IEntity expectedMetaObj, List<Variable> scopeVariables, bool allowAssociations)
		{
			InitializeComponent();

			DisallowVerticalResize(200);

			this.action = action;
			this.expectedMetaObj = expectedMetaObj;
			this.scopeVariables = scopeVariables;
			this.allowAssociations = allowAssociations;

			InitForm();
		}

		private void UpdateAssociationComboBox(Variable inputVariable)
		{
			// Items are cleared first; a null or other-kind variable leaves the combo empty with
			// Enabled unchanged.
			cmbAssociation.Items.Clear();
			if (inputVariable == null)
				return;

			if (inputVariable.DataType.Kind == DataTypeKind.Object)
			{
				cmbAssociation.Enabled = true;
			}
			else if (inputVariable.DataType.Kind == DataTypeKind.List)
			{
				// A list variable is used as it is, so no association is offered.
				cmbAssociation.Enabled = false;
				return;
			}

			var dataType = inputVariable.DataType;
			if (dataType.Kind == DataTypeKind.Object)
			{
				var sourceEntity = dataType.Entity;
				if (sourceEntity == null)
					return;
				foreach (var association in sourceEntity.GetAssociations(true, AssociationDirection.Normal, AssociationType.Reference | AssociationType.ReferenceSet, false))
				{
					var otherSide = association.OtherSide(sourceEntity);
					// Only associations whose other side equals the expected entity are listed;
					// Apply yields false when it has nothing to compare.
					if (otherSide.Apply(e => e.Equals(expectedMetaObj), false))
						cmbAssociation.Items.Add(association);
				}
			}
		}

		private void InitForm()
		{
			foreach (var variable in scopeVariables)
			{
				var dataType = variable.DataType;
				// Objects of any entity may reach the expected one through an association, but
				// lists must already hold it because lists get no association step.
				if (dataType.IsObject || (dataType.IsList && expectedMetaObj.Equals(dataType.Entity)))
					cmbInput.Items.Add(variable);
			}
		}

		private void cmbInput_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateAssociationComboBox(cmbInput.SelectedItem as Variable);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			var inputVariable = cmbInput.SelectedItem as Variable;
			if (inputVariable == null)
			{
				Dialogs.Error("Please select a variable first.");
				return;
			}

			var inputEntity = inputVariable.DataType.Entity;
			if (inputEntity == null)
			{
				Dialogs.Error("Selected variable refers to a deleted entity.");
				return;
			}

			string value = "$" + ((Variable)cmbInput.SelectedItem).Name;

			// Disabled only for list variables, which pass through as "$Name".
			if (cmbAssociation.Enabled)
			{
				var association = cmbAssociation.SelectedItem as AbstractAssociation;
				if (association == null)
				{
					// An object that already is the expected entity may be used without an
					// association.
					if (!expectedMetaObj.Equals(inputEntity))
					{
						Dialogs.Error("Please select an association first.");
						return;
					}
				}
				else
				{
					// For a variable Order and an association Y whose container's container is
					// named X, this gives "$Order/X.Y".
					value += "/" + association.Container.Container.Name + "." + association.Name;
				}
			}
			expression = MicroFlowExpression.FromString(value);

			DialogResult = DialogResult.OK;
			Close();
		}

		public MicroFlowExpression Expression
		{
			get { return expression; }
		}
	}
}
