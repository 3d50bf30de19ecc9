/*
 * Builds its dialog in code: one radio button per error handling type the element allows, each
 * holding its type in Tag, inside a group box whose height grows with the number of types. OK sets
 * the type of the checked button through the undo manager and closes with DialogResult.OK; Cancel
 * closes without changing the element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// Lets the user choose how an activity, decision or loop handles an error: one option per
	/// error handling type the object allows, the current one checked. OK sets the choice as one
	/// undo step.
	/// </summary>
	public class SetErrorHandlingForm : ModelerForm
	{
		private readonly ICanThrowError element;
		private readonly List<RadioButton> options = new List<RadioButton>();

		public SetErrorHandlingForm(ICanThrowError element)
		{
			this.element = element;

			Text = "Set Error Handling";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;

			var group = new GroupBox { Text = "Error handling type", Location = new Point(12, 12) };
			// Buttons start 22 below the group's top and sit 24 apart; with three types, top ends
			// at 94 and the group is 100 high.
			var top = 22;
			foreach (var type in element.GetAllowedErrorHandlingTypes())
			{
				var option = new RadioButton
				{
					Text = type.GetCaption(),
					Tag = type,
					Checked = type == element.ErrorHandlingType,
					Location = new Point(12, top),
					AutoSize = true
				};
				options.Add(option);
				group.Controls.Add(option);
				top += 24;
			}
			group.Size = new Size(300, top + 6);
			Controls.Add(group);

			// The OK and Cancel buttons sit 12 below the group, and the client area ends 35 below
			// them to fit their height of 23.
			var buttonTop = group.Bottom + 12;
			var btnOK = new Button { Text = "OK", Location = new Point(156, buttonTop), Size = new Size(75, 23) };
			btnOK.Click += btnOK_Click;
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, buttonTop), Size = new Size(75, 23) };
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, buttonTop + 35);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// If the current type is not among the allowed ones and the user checks nothing, the
			// element is left unchanged but the dialog still returns OK.
			foreach (var option in options)
			{
				if (option.Checked)
				{
					var type = (ErrorHandlingType)option.Tag;
					UndoManager.Do(element.GetDocument(), "set error handling", () => element.ErrorHandlingType = type);
				}
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
