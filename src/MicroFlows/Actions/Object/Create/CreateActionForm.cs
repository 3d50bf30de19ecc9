/*
 * Dialog that edits a persistent create action's entity, variable name and refresh flag. It
 * proposes a variable name and keeps replacing it with one derived from the picked entity until
 * the user types their own. OK checks the input, then writes all changes to the action in one undo
 * step on the microflow, renaming the old variable first.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Create
{
	public sealed partial class CreateActionForm : ModelerForm
	{
		private readonly CreateAction action;
		/// <summary>
		/// False while the name shown is generated, so choosing an entity may replace it; typing a
		/// non-empty name sets it true.
		/// </summary>
		private bool variableNameChanged = true;
		private IEntity _selectedEntity;

		public CreateActionForm()
		{
			InitializeComponent();
		}

		private IEntity SelectedEntity
		{
			get
			{
				return _selectedEntity;
			}
			// A null entity leaves the text box unchanged, so cancelling the selector keeps the
			// previous entity text on screen.
			set
			{
				_selectedEntity = value;
				if (value != null)
					txtMetaObject.Text = value.Identifier.ToString();
			}
		}

		public CreateActionForm(CreateAction createAction)
		{
			InitializeComponent();
			DisallowVerticalResize(395);
			action = createAction;
			txtName.Text = createAction.VariableName;

			var defaultVariableName = createAction.GetMicroflow().GetUniqueVariableName("Variable", true);
			txtName.Text = createAction.VariableName != "" ? createAction.VariableName : defaultVariableName;
			// Assigning Text above has already raised TextChanged, so the flag is set here
			// explicitly: a name equal to the generated default still counts as unchanged.
			if (txtName.Text == defaultVariableName)
			{
				variableNameChanged = false;
			}
			else
			{
				variableNameChanged = true;
			}

			if (createAction.VariableDataType.IsKnown)
				SelectedEntity = createAction.VariableDataType.Entity;

			chkRefreshInClient.Checked = createAction.RefreshInClient;
		}

		private void SetVariableName()
		{
			if (variableNameChanged)
				return;
			var newName = SelectedEntity != null ? "New" + SelectedEntity.Name : "";
			// For example, entity Customer gives a name built from "NewCustomer" and made unique
			// in the microflow. Assigning Text fires TextChanged, which sets the flag to true, so
			// the next line resets it.
			txtName.Text = action.GetMicroflow().GetUniqueVariableName(newName, false);
			variableNameChanged = false;
		}
		
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if (SelectedEntity == null)
			{
				Dialogs.Error("Please select an entity.");
				return;
			}
			string variableName = txtName.Text.Trim();
			Result result = NameUtil.IsValidName(Variable.NameConfig, variableName);
			if(!result.Successful)
			{
				Dialogs.Error (result.ErrorMessage);
				return;
			}
			var existing = action.GetMicroflow().FindVariable(variableName);
			// A hit whose name is the action's own current name is allowed, so OK with the name
			// unchanged passes.
			if (existing != null && existing.Name != action.VariableName)
			{
				Dialogs.Error("A variable with the name '" + variableName + "' already exists.");
				return;
			}
			UndoManager.Do(action.GetMicroflow(), "set create action", () =>
			{
				if (action.VariableName != variableName)
				{
					// Uses of the variable in the microflow are renamed before the action takes
					// the new name, inside the same undo step.
					action.GetMicroflow().RenameVariable(action.VariableName, variableName);
					action.VariableName = variableName;
				}
				action.Entity = SelectedEntity;
				action.RefreshInClient = chkRefreshInClient.Checked;
			});
			DialogResult = DialogResult.OK;
			Close();
		}

		private void txtName_TextChanged(object sender, System.EventArgs e)
		{
			if (txtName.Text == "")
				variableNameChanged = false;
			else
				variableNameChanged = true;
		}

		private void btnSelectMetaObject_Click(object sender, System.EventArgs e)
		{
			// The entity currently shown is resolved back from its text and preselected in the
			// selector, which is limited to the action's module.
			var selected = IdentifierUtil.ApplyResolve(EntityIdentifier.FromString(txtMetaObject.Text), action);
			var module = action.GetModule();
			var entity = CommonSelectors.SelectEntity(module, selected, false);
			SelectedEntity = entity.HasValue ? entity.Value : null;
			SetVariableName();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			OpenHelpPage();
		}

		protected override string GetHelpPageName()
		{
			return action.GetHelpPageName();
		}
	}
}
