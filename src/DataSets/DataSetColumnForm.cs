/*
 * Edits one data set column's name and type in a fixed dialog and writes both back to the column
 * only when OK passes its checks. The OK handler first validates the trimmed name against the
 * names of the other columns, as a new name or as a rename depending on isNew. It then asks the
 * DataTypeControl whether its choice is complete. Either failure shows an error and leaves the
 * dialog open with the column unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DataSets
{
	/// <summary>
	/// Edits one column of a Java data set: its name (valid, and unique among the other columns)
	/// and its type (among the column types data sets allow).
	/// </summary>
	public class DataSetColumnForm : ModelerForm
	{
		private readonly DataSetColumn column;
		private readonly bool isNew;
		private readonly TextBox txtName;
		private readonly DataTypeControl dataTypeControl;

		public DataSetColumnForm(DataSetColumn column, bool isNew)
		{
			this.column = column;
			this.isNew = isNew;

			Text = isNew ? "Add Column" : "Edit Column";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 150);

			Controls.Add(new Label { Text = "Name", Location = new Point(12, 15), AutoSize = true });
			txtName = new TextBox { Text = column.Name, Location = new Point(80, 12), Size = new Size(328, 20) };
			Controls.Add(txtName);
			Controls.Add(new Label { Text = "Type", Location = new Point(12, 45), AutoSize = true });
			dataTypeControl = new DataTypeControl { Location = new Point(80, 42), Size = new Size(328, 64) };
			// The type picker is limited to the kinds listed in DataSet.ALLOWED_COLUMN_TYPES,
			// passed as a new list.
			dataTypeControl.Init(column.GetFolderBase(), column.Type, new List<DataTypeKind>(DataSet.ALLOWED_COLUMN_TYPES));
			Controls.Add(dataTypeControl);

			// OK has no DialogResult of its own, so Enter or a click closes the dialog only
			// through btnOK_Click.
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
			string newName = txtName.Text.Trim();
			// A new column is not in the list yet; an edited one may keep its own name.
			var otherNames = column.Container.Columns.Where(c => c != column).Select(c => c.Name);
			// ValidateRename lets an edited column keep its old name or change only its case.
			Result result = isNew
				? NameUtil.ValidateNewName(newName, DataSetColumn.NameConfig, otherNames)
				: NameUtil.ValidateRename(column.Name, newName, DataSetColumn.NameConfig, otherNames);
			if (!result.Successful)
			{
				Dialogs.Error(result.ErrorMessage);
				return;
			}
			string reason = "";
			if (!dataTypeControl.IsValid(ref reason))
			{
				Dialogs.Error(reason);
				return;
			}

			// The column is changed only here, after both checks pass, so Cancel or a failed check
			// leaves it as it was.
			column.Name = newName;
			column.Type = dataTypeControl.GetDataType();
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
