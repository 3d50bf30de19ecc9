/*
 * The constructor fills the checked list once from the index and its container's attributes, and
 * nothing is written back until OK, which calls SetAttributes a single time; Cancel closes through
 * its DialogResult without touching the index.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.GUI
{
	/// <summary>
	/// Chooses the attributes of an entity index: the entity's attributes, those in the index checked
	/// and listed first in index order. OK stores the checked attributes in the order shown.
	/// </summary>
	public class EditIndexForm : ModelerForm
	{
		private readonly EntityIndex index;
		private readonly CheckedListBox lstAttributes;

		public EditIndexForm(EntityIndex index, bool isNew)
		{
			this.index = index;

			Text = isNew ? "Add Index" : "Edit Index";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(300, 300);

			lstAttributes = new CheckedListBox { Location = new Point(12, 12), Size = new Size(276, 244), CheckOnClick = true, DisplayMember = "Name" };
			// Index attributes go in first and checked, the rest after them unchecked, and
			// CheckedItems follows list order: index [B, A] on an entity with A, B, C shows B, A,
			// C, and checking C gives [B, A, C].
			foreach (var attribute in index.Attributes)
				lstAttributes.Items.Add(attribute, true);
			foreach (var attribute in index.Container.Attributes.OfType<Attr>().Where(a => !index.Attributes.Contains(a)))
				lstAttributes.Items.Add(attribute, false);
			lstAttributes.Enabled = index.Editable;
			Controls.Add(lstAttributes);

			var btnOK = new Button { Text = "OK", Location = new Point(132, 266), Size = new Size(75, 23) };
			btnOK.Click += btnOK_Click;
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 266), Size = new Size(75, 23) };
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// An empty selection keeps the dialog open; a read-only index skips this check and
			// closes with OK without calling SetAttributes.
			if (index.Editable && lstAttributes.CheckedItems.Count == 0)
			{
				Dialogs.Error("Please select at least one attribute.");
				return;
			}
			if (index.Editable)
				index.SetAttributes(lstAttributes.CheckedItems.Cast<Attr>().ToList());
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
