/*
 * Edits a DataSetDateTimeConstraint in a modal dialog. The constructor fills both combo boxes and
 * checks the radio button that matches the constraint's current modifier. The OK handler writes
 * the chosen option back into that same constraint object. Cancel only closes the dialog with
 * DialogResult.Cancel and leaves the constraint untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DataSets
{
    public class DateTimeConstraintForm : ModelerForm
    {
        private readonly DataSetDateTimeConstraint constraint;

        private IContainer components;
        private RadioButton radPast;
        private RadioButton radFuture;
        private RadioButton radAlways;
        private RadioButton radOther;
        private ComboBox cmbModifier;
        private ComboBox cmbLength;
        private Button btnOK;
        private Button btnCancel;

        public DateTimeConstraintForm(DataSetDateTimeConstraint constraint)
        {
            InitializeComponent();

            // Only Last, This and Next are offered as modifiers for the "Other" option; Always,
            // Future and Past are chosen through their own radio buttons instead.
            cmbModifier.Items.Add(DateTimeIntervalModifier.Last);
            cmbModifier.Items.Add(DateTimeIntervalModifier.This);
            cmbModifier.Items.Add(DateTimeIntervalModifier.Next);
            cmbModifier.SelectedIndex = 0;

            // Lists every value of DateTimeIntervalLength in its declared order, so a new enum
            // member appears here without further changes.
            foreach (DateTimeIntervalLength length in Enum.GetValues(typeof(DateTimeIntervalLength)))
            {
                cmbLength.Items.Add(length);
            }
            cmbLength.SelectedIndex = 0;

            switch (constraint.Modifier)
            {
                case DateTimeIntervalModifier.Always:
                    radAlways.Checked = true;
                    break;
                case DateTimeIntervalModifier.Future:
                    radFuture.Checked = true;
                    break;
                case DateTimeIntervalModifier.Past:
                    radPast.Checked = true;
                    break;
                // Any modifier other than Always, Future or Past falls into "Other", which is the
                // only case that shows the stored length.
                default:
                    radOther.Checked = true;
                    cmbModifier.SelectedItem = constraint.Modifier;
                    cmbLength.SelectedItem = constraint.Length;
                    break;
            }

            this.constraint = constraint;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The four radio buttons share the form as their container, so checking one unchecks
            // the others and only one branch runs. Length is written only for "Other"; the other
            // choices keep whatever length the constraint already had.
            if (radAlways.Checked)
            {
                constraint.Modifier = DateTimeIntervalModifier.Always;
            }
            else if (radPast.Checked)
            {
                constraint.Modifier = DateTimeIntervalModifier.Past;
            }
            else if (radFuture.Checked)
            {
                constraint.Modifier = DateTimeIntervalModifier.Future;
            }
            else if (radOther.Checked)
            {
                constraint.Modifier = (DateTimeIntervalModifier) cmbModifier.SelectedItem;
                constraint.Length = (DateTimeIntervalLength) cmbLength.SelectedItem;
            }

            // Setting DialogResult before Close lets the caller of ShowDialog see OK.
            DialogResult = DialogResult.OK;
            Close();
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
            this.radPast = new RadioButton();
            this.radFuture = new RadioButton();
            this.radAlways = new RadioButton();
            this.radOther = new RadioButton();
            this.cmbModifier = new ComboBox();
            this.cmbLength = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // radPast
            // 
            this.radPast.AutoSize = true;
            this.radPast.Location = new Point(12, 12);
            this.radPast.Name = "radPast";
            this.radPast.Size = new Size(46, 17);
            this.radPast.TabIndex = 0;
            this.radPast.TabStop = true;
            this.radPast.Text = "Past";
            this.radPast.UseVisualStyleBackColor = true;
            // 
            // radFuture
            // 
            this.radFuture.AutoSize = true;
            this.radFuture.Location = new Point(12, 35);
            this.radFuture.Name = "radFuture";
            this.radFuture.Size = new Size(55, 17);
            this.radFuture.TabIndex = 1;
            this.radFuture.TabStop = true;
            this.radFuture.Text = "Future";
            this.radFuture.UseVisualStyleBackColor = true;
            // 
            // radAlways
            // 
            this.radAlways.AutoSize = true;
            this.radAlways.Location = new Point(12, 58);
            this.radAlways.Name = "radAlways";
            this.radAlways.Size = new Size(58, 17);
            this.radAlways.TabIndex = 2;
            this.radAlways.TabStop = true;
            this.radAlways.Text = "Always";
            this.radAlways.UseVisualStyleBackColor = true;
            // 
            // radOther
            // 
            this.radOther.AutoSize = true;
            this.radOther.Location = new Point(12, 81);
            this.radOther.Name = "radOther";
            this.radOther.Size = new Size(51, 17);
            this.radOther.TabIndex = 3;
            this.radOther.TabStop = true;
            this.radOther.Text = "Other";
            this.radOther.UseVisualStyleBackColor = true;
            // 
            // cmbModifier
            // 
            this.cmbModifier.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbModifier.FormattingEnabled = true;
            this.cmbModifier.Location = new Point(93, 80);
            this.cmbModifier.Name = "cmbModifier";
            this.cmbModifier.Size = new Size(121, 21);
            this.cmbModifier.TabIndex = 4;
            // 
            // cmbLength
            // 
            this.cmbLength.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLength.FormattingEnabled = true;
            this.cmbLength.Location = new Point(220, 80);
            this.cmbLength.Name = "cmbLength";
            this.cmbLength.Size = new Size(121, 21);
            this.cmbLength.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(185, 115);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(266, 115);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DateTimeConstraintForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(347, 150);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbLength);
            this.Controls.Add(this.cmbModifier);
            this.Controls.Add(this.radOther);
            this.Controls.Add(this.radAlways);
            this.Controls.Add(this.radFuture);
            this.Controls.Add(this.radPast);
            this.MinimumSize = new Size(355, 184);
            this.Name = "DateTimeConstraintForm";
            this.Text = "Date Constraint";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
