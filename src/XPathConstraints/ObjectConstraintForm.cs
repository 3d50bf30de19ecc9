/*
 * Holds the constraint being edited in a field until OK. The Edit button runs the XPath editor on
 * that field and shows the result. OK trims the typed name and checks it against the names of the
 * container's other object constraints. Only if that check passes does OK write the name and
 * constraint back to the object constraint and close the dialog with OK. Cancel closes without
 * writing anything back.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.XPathConstraints
{
	/// <summary>
	/// Edits an object constraint of a data set parameter: its name (valid, and unique among the
	/// parameter's object constraints) and its XPath constraint, which is edited in the XPath editor
	/// with the context of the parameter's entity.
	/// </summary>
	public class ObjectConstraintForm : ModelerForm
	{
		private readonly DataSetObjectConstraint objectConstraint;
		private readonly XPathConstraintContext context;
		private readonly TextBox txtName;
		private readonly TextBox txtConstraint;
		/// <summary>
		/// This field is assigned to objectConstraint only on a successful OK, so changes made
		/// through Edit and then cancelled are not stored as the object constraint's constraint.
		/// </summary>
		private XPathConstraint constraint;

		public ObjectConstraintForm(DataSetObjectConstraint objectConstraint, XPathConstraintContext context)
		{
			this.objectConstraint = objectConstraint;
			this.context = context;
			constraint = objectConstraint.Constraint;

			Text = "Object Constraint";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 140);

			Controls.Add(new Label { Text = "Name", Location = new Point(12, 15), AutoSize = true });
			txtName = new TextBox { Text = objectConstraint.Name, Location = new Point(100, 12), Size = new Size(308, 20) };
			Controls.Add(txtName);
			Controls.Add(new Label { Text = "XPath constraint", Location = new Point(12, 45), AutoSize = true });
			// A null constraint shows as an empty box. The box is read-only, so the Edit button is
			// the only way to change the constraint from this form.
			txtConstraint = new TextBox { ReadOnly = true, Multiline = true, Location = new Point(100, 42), Size = new Size(227, 50), Text = constraint == null ? "" : constraint.ToString() };
			Controls.Add(txtConstraint);
			var btnEdit = new Button { Text = "Edit...", Location = new Point(333, 42), Size = new Size(75, 23) };
			btnEdit.Click += btnEdit_Click;
			Controls.Add(btnEdit);

			var btnOK = new Button { Text = "OK", Location = new Point(252, 106), Size = new Size(75, 23) };
			btnOK.Click += btnOK_Click;
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 106), Size = new Size(75, 23) };
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			using (var form = new XPathConstraintEditorForm(constraint, context))
			{
				// If the editor is cancelled, the previous constraint and its text stay as they
				// were.
				if (form.ShowDialog() == DialogResult.OK)
				{
					constraint = form.Constraint;
					txtConstraint.Text = constraint == null ? "" : constraint.ToString();
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string newName = txtName.Text.Trim();
			// The constraint being edited is left out, so keeping its current name does not count
			// as a clash with itself.
			var otherNames = objectConstraint.Container.Constraints.OfType<DataSetObjectConstraint>()
				.Where(c => c != objectConstraint).Select(c => c.Name);
			Result result = NameUtil.ValidateNewName(newName, DataSetObjectConstraint.NameConfig, otherNames);
			if (!result.Successful)
			{
				Dialogs.Error(result.ErrorMessage);
				return;
			}
			// Name and constraint are written only after the name passes validation. An invalid
			// name shows an error, and the dialog stays open with nothing changed.
			objectConstraint.Name = newName;
			objectConstraint.Constraint = constraint;
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
