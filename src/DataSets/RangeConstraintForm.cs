/*
 * Edits the optional begin and end bounds of a DataSetNumericConstraint in a modal dialog. Each
 * bound has a checkbox that enables or disables its text box through the CheckedChanged handlers.
 * The bounds are read from the constraint in the constructor and written back by the OK handler
 * only when every enabled field parses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DataSets
{
    public class RangeConstraintForm : ModelerForm
    {
        private readonly DataSetNumericConstraint range;

        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txtBegin;
        private TextBox txtEnd;
        private CheckBox chkBegin;
        private CheckBox chkEnd;

        public RangeConstraintForm(DataSetNumericConstraint range)
        {
            InitializeComponent();
            // Both checkboxes start checked in the designer code, so a bound that is not applied
            // is unchecked here, and the CheckedChanged handler then disables its text box.
            if (range.ApplyBegin)
            {
                // Begin is stored as an invariant-culture string; Double.Parse throws if it does
                // not parse that way.
                txtBegin.Text = Double.Parse(range.Begin, DoubleUtil.InvariantNumberFormatInfo).ToString();
            }
            else
            {
                chkBegin.Checked = false;
            }
            if (range.ApplyEnd)
            {
                txtEnd.Text = Double.Parse(range.End, DoubleUtil.InvariantNumberFormatInfo).ToString();
            }
            else
            {
                chkEnd.Checked = false;
            }
            this.range = range;
        }

        public RangeConstraintForm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An unchecked bound keeps the value 0 and is stored as "0" with its Apply flag false.
            double begin = 0, end = 0;
            // The bounds are shown and parsed in the current culture but stored invariant. Under a
            // culture with a decimal comma, "1.5" is shown as "1,5", which parses back to 1.5.
            if (chkBegin.Checked && !Double.TryParse(txtBegin.Text.Trim(), out begin))
            {
                // Returning before anything is assigned keeps the dialog open and leaves the
                // constraint unchanged.
                Dialogs.Error("Please enter a numeric value in the begin field.");
                return;
            }
            if (chkEnd.Checked && !Double.TryParse(txtEnd.Text.Trim(), out end))
            {
                Dialogs.Error("Please enter a numeric value in the end field.");
                return;
            }

            // The constraint's fields are assigned only after both bounds have passed validation.
            range.Begin = begin.ToString(DoubleUtil.InvariantNumberFormatInfo);
            range.ApplyBegin = chkBegin.Checked;
            range.End = end.ToString(DoubleUtil.InvariantNumberFormatInfo);
            range.ApplyEnd = chkEnd.Checked;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Keeps the begin text box enabled exactly while its bound is switched on.
        /// </summary>
        private void chkBegin_CheckedChanged(object sender, EventArgs e)
        {
            txtBegin.Enabled = chkBegin.Checked;
        }

        private void chkEnd_CheckedChanged(object sender, EventArgs e)
        {
            txtEnd.Enabled = chkEnd.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.txtBegin = new TextBox();
            this.txtEnd = new TextBox();
            this.chkBegin = new CheckBox();
            this.chkEnd = new CheckBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(262, 58);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(343, 58);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtBegin
            // 
            this.txtBegin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtBegin.Location = new Point(143, 6);
            this.txtBegin.Name = "txtBegin";
            this.txtBegin.Size = new Size(275, 20);
            this.txtBegin.TabIndex = 0;
            // 
            // txtEnd
            // 
            this.txtEnd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEnd.Location = new Point(143, 32);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new Size(275, 20);
            this.txtEnd.TabIndex = 1;
            // 
            // chkBegin
            // 
            this.chkBegin.AutoSize = true;
            this.chkBegin.Checked = true;
            this.chkBegin.CheckState = CheckState.Checked;
            this.chkBegin.Location = new Point(10, 8);
            this.chkBegin.Name = "chkBegin";
            this.chkBegin.Size = new Size(103, 17);
            this.chkBegin.TabIndex = 4;
            this.chkBegin.Text = "Begin (inclusive)";
            this.chkBegin.UseVisualStyleBackColor = true;
            this.chkBegin.CheckedChanged += new EventHandler(this.chkBegin_CheckedChanged);
            // 
            // chkEnd
            // 
            this.chkEnd.AutoSize = true;
            this.chkEnd.Checked = true;
            this.chkEnd.CheckState = CheckState.Checked;
            this.chkEnd.Location = new Point(10, 34);
            this.chkEnd.Name = "chkEnd";
            this.chkEnd.Size = new Size(98, 17);
            this.chkEnd.TabIndex = 5;
            this.chkEnd.Text = "End (exclusive)";
            this.chkEnd.UseVisualStyleBackColor = true;
            this.chkEnd.CheckedChanged += new EventHandler(this.chkEnd_CheckedChanged);
            // 
            // RangeConstraintForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(424, 87);
            this.Controls.Add(this.chkEnd);
            this.Controls.Add(this.chkBegin);
            this.Controls.Add(this.txtEnd);
            this.Controls.Add(this.txtBegin);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MinimumSize = new Size(412, 121);
            this.Name = "RangeConstraintForm";
            this.Text = "Edit Numeric Constraint";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
