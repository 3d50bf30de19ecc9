using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// A dialog that lets the user pick a data type (such as a return type) among the allowed kinds.
    /// OK only closes the dialog when the choice is complete (an entity or enumeration where the kind
    /// needs one); otherwise the user is told what is missing.
    /// </summary>
    public class DataTypeForm : ModelerForm
    {
        private readonly DataTypeControl dataTypeControl;

        public DataTypeForm(IFolder folderBase, DataType initialSelection, IList<DataTypeKind> allowedKinds)
        {
            Text = "Select Data Type";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 130);

            dataTypeControl = new DataTypeControl { Location = new Point(12, 12), Size = new Size(376, 72), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            dataTypeControl.Init(folderBase, initialSelection, allowedKinds);

            var btnOK = new Button { Text = "OK", Location = new Point(232, 96), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOK.Click += btnOK_Click;
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 96), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

            Controls.Add(dataTypeControl);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public DataType GetDataType()
        {
            return dataTypeControl.GetDataType();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string reason = "";
            if (!dataTypeControl.IsValid(ref reason))
            {
                Dialogs.Error(reason);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
