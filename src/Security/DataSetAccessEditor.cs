/*
 * Lists each constraint of each data set parameter as a checkbox item, seeded from that
 * constraint's current Enabled flag. When OK is clicked, each item's checked state is copied back
 * to its constraint. The item list and the constraint list are filled together, so an item's index
 * always matches its constraint's.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// Edits the access of one module role to a data set (opened by double-clicking a cell of DataSetAccessForm):
    /// per data set parameter, which of its constraints the role may use. The choices are written to the model
    /// only on OK, inside the transaction the caller opens; Cancel leaves the access as it was.
    /// </summary>
    public class DataSetAccessEditor : ModelerForm
    {
        private readonly CheckedListBox constraintList;
        /// <summary>
        /// Kept in the same order as the items of constraintList; WriteChoices pairs them by index,
        /// so items must never be sorted or removed independently.
        /// </summary>
        private readonly List<DataSetConstraintAccess> constraintAccesses = new List<DataSetConstraintAccess>();

        public DataSetAccessEditor(DataSetModuleRoleAccess moduleRoleAccess)
        {
            Text = "Data Set Access";
            Width = 420;
            Height = 400;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            constraintList = new CheckedListBox
            {
                Left = 12,
                Top = 12,
                Width = ClientSize.Width - 24,
                Height = ClientSize.Height - 60,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                CheckOnClick = true
            };
            // Flattens parameters into one list: a parameter with two constraints yields two
            // items, both prefixed with that parameter's name.
            foreach (DataSetParameterAccess parameterAccess in moduleRoleAccess.ParameterAccessList)
            {
                foreach (DataSetConstraintAccess constraintAccess in parameterAccess.ConstraintAccessList)
                {
                    constraintAccesses.Add(constraintAccess);
                    constraintList.Items.Add(parameterAccess.ParameterName + ": " + constraintAccess.ConstraintText, constraintAccess.Enabled);
                }
            }

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            // Right-aligns the buttons along the bottom: Cancel sits 12 pixels in from the right
            // edge, and OK sits 6 pixels to its left.
            cancelButton.Left = ClientSize.Width - 12 - cancelButton.Width;
            okButton.Left = cancelButton.Left - 6 - okButton.Width;
            okButton.Top = cancelButton.Top = ClientSize.Height - 12 - okButton.Height;
            okButton.Anchor = cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // The button's DialogResult closes the form after this handler runs, so the choices
            // are written first.
            okButton.Click += (s, e) => WriteChoices();

            Controls.Add(constraintList);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void WriteChoices()
        {
            for (int i = 0; i < constraintAccesses.Count; i++)
            {
                bool enabled = constraintList.GetItemChecked(i);
                // Assigns only when the state differs, so constraints the user left alone are not
                // written again.
                if (constraintAccesses[i].Enabled != enabled) constraintAccesses[i].Enabled = enabled;
            }
        }
    }
}
