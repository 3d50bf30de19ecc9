/*
 * Runs the dialog that adds or edits a data set parameter: its name, its type through a
 * DataTypeControl, and a grid of constraints whose class depends on the type kind. Constraint
 * adds, edits and deletes act directly on parameter.Constraints while the dialog is open. The name
 * and type are written only on OK, after validation. The eventsEnabled flag makes the type-change
 * handler ignore events while the form is setting controls itself. A change to a different
 * normalized kind clears the constraints, and for some kinds it seeds a default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.DataSets
{
    public class DataSetParameterForm : ModelerForm
    {
        private readonly DataSetParameter parameter;
        /// <summary>
        /// Holds the last normalized kind, so the handler clears constraints only when the kind
        /// really changes.
        /// </summary>
        private DataTypeKind currentDataTypeKind;

        private IContainer components;
        private Button btnOK;
        private Label label1;
        private TextBox txtName;
        private Button btnCancel;
        private Label label2;        
        /// <summary>
        /// While this is false, uscType_DataTypeChanged returns at once.
        /// </summary>
        private bool eventsEnabled = true;
        private OldGrid grdConstraints;
        private Label lblRangesConstraints;
        private DataTypeControl uscType;

        public DataSetParameterForm(DataSetParameter parameter, bool isNew)
        {
            InitializeComponent();

            this.parameter = parameter;
            currentDataTypeKind = DataType.FromRangeKind(parameter.Type.Kind);
            
            if (isNew)
            {
                Text = "Add parameter";
                grdConstraints.Enabled = false;
            }
            else
            {
                Text = "Edit parameter";
                txtName.Text = parameter.Name;
            }

            // Any DataTypeChanged raised while Init loads the current type is ignored, so the
            // parameter's existing constraints are not cleared.
            eventsEnabled = false;
            uscType.Init(parameter.GetFolderBase(), parameter.Type, new List<DataTypeKind>(DataSet.ALLOWED_PARAMETER_TYPES));
            eventsEnabled = true;

            UpdateGUI();
        }

        /// <summary>
        /// Reads the type from the control, not from the parameter, because parameter.Type changes
        /// only on OK. Numeric and DateTimeRange kinds show "Ranges". Object shows "Constraints"
        /// and names the buttons after constraints. Any other kind, including plain DateTime or
        /// Float, disables the grid and empties it.
        /// </summary>
        private void UpdateGUI()
        {
            eventsEnabled = false;

            lblRangesConstraints.Text = "Ranges";
            string rangeName = "range";
            Type constraintType = null;

            // Verander de caption en het type van de subgrid afhankelijk van het datatype van de parameter.
            DataType type = uscType.GetDataType();
            switch (type.Kind)
            {
                case DataTypeKind.Integer:
                case DataTypeKind.IntegerRange:
                case DataTypeKind.FloatRange:
                    constraintType = typeof(DataSetNumericConstraint);
                    break;
                case DataTypeKind.DateTimeRange:
                    constraintType = typeof(DataSetDateTimeConstraint);
                    break;
                case DataTypeKind.Object:
                    lblRangesConstraints.Text = "Constraints";
                    rangeName = "constraint";
                    constraintType = typeof(DataSetObjectConstraint);
                    break;
            }

            if (constraintType != null)
            {
                grdConstraints.Enabled = true;
                List<GridButton> buttons = new List<GridButton>();
                buttons.Add(new AddButton("Add " + rangeName, AddConstraint, ToolStripItemDisplayStyle.Image));
                buttons.Add(new EditButton("Edit " + rangeName, EditConstraint, ToolStripItemDisplayStyle.Image));
                buttons.Add(new DeleteButton("Delete " + rangeName, DeleteConstraint, ToolStripItemDisplayStyle.Image));

                // The grid is bound to the live constraint list, so its buttons change the
                // parameter at once.
                grdConstraints.Init(constraintType, parameter.Constraints, buttons);
            }
            else
            {
                grdConstraints.Enabled = false;
                grdConstraints.ClearRows();
            }

            eventsEnabled = true;
        }

        /// <summary>
        /// Builds a constraint for the control's current type and adds it only if its dialog closes
        /// with OK. The grid gets the new object back, or null when cancelled. The kinds that
        /// enable the grid match the kinds CreateConstraint accepts, so it does not throw here.
        /// </summary>
        private object AddConstraint()
        {
            DataSetParameterConstraint constraint = parameter.CreateConstraint(uscType.GetDataType());
            if (Edit(constraint))
            {
                parameter.Constraints.Add(constraint);
                return constraint;
            }
            return null;
        }

        private void EditConstraint(object obj)
        {
            Edit((DataSetParameterConstraint)obj);
        }

        /// <summary>
        /// Opens the dialog that matches the constraint's class and returns whether it ended with
        /// OK. Any other subclass is accepted at once without a dialog.
        /// </summary>
        private bool Edit(DataSetParameterConstraint constraint)
        {
            bool ok;

            if (constraint is DataSetNumericConstraint)
            {
                using (RangeConstraintForm dialog = new RangeConstraintForm((DataSetNumericConstraint)constraint))
                {
                    ok = (dialog.ShowDialog() == DialogResult.OK);
                }
            }
            else if (constraint is DataSetDateTimeConstraint)
            {
                using (DateTimeConstraintForm dialog = new DateTimeConstraintForm((DataSetDateTimeConstraint)constraint))
                {
                    ok = (dialog.ShowDialog() == DialogResult.OK);
                }
            }
            else if (constraint is DataSetObjectConstraint)
            {
                DataSetObjectConstraint dataSetObjectConstraint = (DataSetObjectConstraint)constraint;
                EntityIdentifier entityId = uscType.GetDataType().EntityId;
                // The XPath context uses the entity picked in the control, which may differ from
                // the saved parameter.Type while the dialog is open.
                XPathConstraintContext context = new XPathConstraintContext(entityId.Resolve(parameter), false, parameter);
                using (ObjectConstraintForm dialog = new ObjectConstraintForm(dataSetObjectConstraint, context))
                {
                    ok = (dialog.ShowDialog() == DialogResult.OK);
                }
            }
            else
            {
                return true; // without confirmation
            }
            return ok;
        }

        private void DeleteConstraint(object obj)
        {
            this.parameter.Constraints.Remove((DataSetParameterConstraint)obj);
        }

        /// <summary>
        /// Runs only for user changes that alter the normalized kind. It then discards every
        /// constraint, including ones for the old type, and adds a default for some kinds.
        /// </summary>
        private void uscType_DataTypeChanged()
        {
            if (!eventsEnabled) return;

            var newDataTypeKind = DataType.FromRangeKind(uscType.GetDataType().Kind);
            if (currentDataTypeKind == newDataTypeKind) return;
            currentDataTypeKind = newDataTypeKind;

            parameter.Constraints.Clear();

            switch (currentDataTypeKind)
            {
                // DateTime gets one constraint set to Always, and Integer or Float gets one with
                // no bounds ("All numbers"). Other kinds are left with an empty list.
                case DataTypeKind.DateTime:
                    var dateTimeConstraint = new DataSetDateTimeConstraint(parameter);
                    dateTimeConstraint.Modifier = DateTimeIntervalModifier.Always;
                    parameter.Constraints.Add(dateTimeConstraint);
                    break;
                case DataTypeKind.Integer:
                case DataTypeKind.Float:
                    var numericConstraint = new DataSetNumericConstraint(parameter);
                    numericConstraint.ApplyBegin = false;
                    numericConstraint.ApplyEnd = false;
                    parameter.Constraints.Add(numericConstraint);
                    break;
            }

            // The grid is rebuilt for the new kind, so old rows and buttons do not remain.
            UpdateGUI();
        }

        /// <summary>
        /// If validation fails, an error has been shown and the dialog stays open with nothing
        /// written.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ValidateInput())
            {
                parameter.Name = txtName.Text.Trim();
                parameter.Type = uscType.GetDataType();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Checks, in order, the trimmed name against the strict parameter config, then the type,
        /// then the constraint count. Each failure shows an error and stops there.
        /// </summary>
        private bool ValidateInput()
        {
            // Validate the name
            string strippedName = txtName.Text.Trim();
            Utility.Result validNameResult = NameUtil.IsValidName(DataSetParameter.NameConfig, strippedName);
            
            if (!validNameResult.Successful)
            {
                Utility.Dialogs.Error(validNameResult.ErrorMessage);
                return false;
            }

            // Validate the reference
            string type = "";
            // When it returns false, IsValid fills type with the message to show.
            if (!uscType.IsValid(ref type))
            {
                Utility.Dialogs.Error(type);
                return false;
            }

            // Min one constraint
            if (grdConstraints.Enabled)
            {
                // Object parameters may have no constraints. For example, an IntegerRange
                // parameter with an empty list fails with "A minimum of one range is required."
                if (uscType.GetDataType().Kind != DataTypeKind.Object && parameter.Constraints.Count == 0)
                {
                    Utility.Dialogs.Error("A minimum of one range is required.");
                    return false;
                }
            }

            return true; // OK
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out the controls and wires OK to btnOK_Click and the type control to
        /// uscType_DataTypeChanged. Cancel is the form's CancelButton and closes with
        /// DialogResult.Cancel, without running validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.grdConstraints = new Zenranix.Modeler.Utility.OldGrid.OldGrid();
            this.lblRangesConstraints = new System.Windows.Forms.Label();
            this.uscType = new Zenranix.Modeler.Common.DataTypeControl();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(350, 273);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(100, 6);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(406, 20);
            this.txtName.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(431, 273);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Type";
            // 
            // grdConstraints
            // 
            this.grdConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdConstraints.Enabled = false;
            this.grdConstraints.Location = new System.Drawing.Point(100, 85);
            this.grdConstraints.Name = "grdConstraints";
            this.grdConstraints.Size = new System.Drawing.Size(406, 182);
            this.grdConstraints.TabIndex = 7;
            // 
            // lblRangesConstraints
            // 
            this.lblRangesConstraints.AutoSize = true;
            this.lblRangesConstraints.Location = new System.Drawing.Point(6, 88);
            this.lblRangesConstraints.Name = "lblRangesConstraints";
            this.lblRangesConstraints.Size = new System.Drawing.Size(44, 13);
            this.lblRangesConstraints.TabIndex = 6;
            this.lblRangesConstraints.Text = "Ranges";
            // 
            // uscType
            // 
            this.uscType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uscType.Location = new System.Drawing.Point(100, 32);
            this.uscType.Name = "uscType";
            this.uscType.Size = new System.Drawing.Size(406, 47);
            this.uscType.TabIndex = 3;
            this.uscType.DataTypeChanged += new System.Action(this.uscType_DataTypeChanged);
            // 
            // DataSetParameterForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(512, 302);
            this.Controls.Add(this.uscType);
            this.Controls.Add(this.lblRangesConstraints);
            this.Controls.Add(this.grdConstraints);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Name = "DataSetParameterForm";
            this.Text = "Add/edit parameter";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
