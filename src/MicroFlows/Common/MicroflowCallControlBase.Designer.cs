namespace Zenranix.Modeler.MicroFlows
{
    partial class MicroflowCallControlBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnSelectMicroFlow = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.txtMicroFlowId = new System.Windows.Forms.TextBox();
            this.grdParameters = new Zenranix.Modeler.Utility.OldGrid.OldGrid();
            this.SuspendLayout();
            // 
            // btnSelectMicroFlow
            // 
            this.btnSelectMicroFlow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectMicroFlow.Location = new System.Drawing.Point(452, -1);
            this.btnSelectMicroFlow.Name = "btnSelectMicroFlow";
            this.btnSelectMicroFlow.Size = new System.Drawing.Size(60, 20);
            this.btnSelectMicroFlow.TabIndex = 2;
            this.btnSelectMicroFlow.Text = "Select...";
            this.btnSelectMicroFlow.UseVisualStyleBackColor = true;
            this.btnSelectMicroFlow.Click += new System.EventHandler(this.btnSelectMicroFlow_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Location = new System.Drawing.Point(3, 3);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(52, 13);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Microflow";
            // 
            // txtMicroFlowId
            // 
            this.txtMicroFlowId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMicroFlowId.Location = new System.Drawing.Point(94, 0);
            this.txtMicroFlowId.Name = "txtMicroFlowId";
            this.txtMicroFlowId.ReadOnly = true;
            this.txtMicroFlowId.Size = new System.Drawing.Size(352, 20);
            this.txtMicroFlowId.TabIndex = 1;
            // 
            // grdParameters
            // 
            this.grdParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grdParameters.Location = new System.Drawing.Point(0, 26);
            this.grdParameters.Name = "grdParameters";
            this.grdParameters.Size = new System.Drawing.Size(512, 230);
            this.grdParameters.TabIndex = 3;
            // 
            // MicroflowCallControlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.grdParameters);
            this.Controls.Add(this.btnSelectMicroFlow);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.txtMicroFlowId);
            this.Name = "MicroflowCallControlBase";
            this.Size = new System.Drawing.Size(512, 256);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnSelectMicroFlow;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.TextBox txtMicroFlowId;
        private Zenranix.Modeler.Utility.OldGrid.OldGrid grdParameters;
    }
}
