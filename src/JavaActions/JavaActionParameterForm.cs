/*
 * A modal dialog for one Java action parameter. The constructor fills the name box and the type
 * control from the parameter's current values, and OK validates them and writes them back. The
 * type is checked first. A parameter already in the action's list then goes through its checked
 * rename. A new parameter is checked with strict rules against the existing parameter names, then
 * gets its name by plain assignment. Any failure returns before the type is written and before
 * DialogResult is set.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.JavaActions
{
	/// <summary>
	/// Edits one parameter of a Java action: its name and its type (among the parameter types Java
	/// actions allow). A parameter that is not in the action yet gets its name directly once it is
	/// valid and unique; an existing one is renamed, so references to it follow.
	/// </summary>
	public class JavaActionParameterForm : ModelerForm
	{
		private readonly JavaAction container;
		private readonly JavaActionParameter parameter;
		private readonly TextBox txtName;
		private readonly DataTypeControl dataTypeControl;

		public JavaActionParameterForm(JavaAction container, JavaActionParameter parameter)
		{
			this.container = container;
			this.parameter = parameter;

			Text = "Java Action Parameter";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 150);

			Controls.Add(new Label { Text = "Name", Location = new Point(12, 15), AutoSize = true });
			txtName = new TextBox { Text = parameter.Name, Location = new Point(80, 12), Size = new Size(328, 20) };
			Controls.Add(txtName);
			Controls.Add(new Label { Text = "Type", Location = new Point(12, 45), AutoSize = true });
			dataTypeControl = new DataTypeControl { Location = new Point(80, 42), Size = new Size(328, 64) };
			dataTypeControl.Init(container.GetFolderBase(), parameter.Type, JavaAction.ALLOWED_PARAMETER_TYPES);
			Controls.Add(dataTypeControl);

			// OK has no DialogResult of its own, so the form closes only when btnOK_Click
			// succeeds; Cancel closes it directly.
			var btnOK = new Button { Text = "OK", Location = new Point(252, 116), Size = new Size(75, 23) };
			btnOK.Click += btnOK_Click;
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 116), Size = new Size(75, 23) };
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string reason = "";
			if (!dataTypeControl.IsValid(ref reason))
			{
				Dialogs.Error(reason);
				return;
			}

			// Trimmed so that surrounding spaces neither fail the name check nor become part of
			// the name.
			string newName = txtName.Text.Trim();
			// A parameter not yet in the list cannot clash with its own old name, so it is checked
			// against every current parameter name.
			if (container.Parameters.Contains(parameter))
			{
				if (!parameter.Rename(ActionMode.CheckAndDo, newName))
					return;
			}
			else
			{
				var result = NameUtil.ValidateNewName(newName, NameConfig.Strict, container.Parameters.Select(p => p.Name));
				if (!result.Successful)
				{
					Dialogs.Error(result.ErrorMessage);
					return;
				}
				parameter.Name = newName;
			}
			// The type is written only after the name check passed, so a failed check leaves the
			// type unchanged.
			parameter.Type = dataTypeControl.GetDataType();

			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
