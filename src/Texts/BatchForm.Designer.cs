namespace Zenranix.Modeler.Texts
{
    partial class BatchForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.btnBatch = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.txtNumberOfLines = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSearchText = new System.Windows.Forms.TextBox();
            this.lblSearch = new System.Windows.Forms.Label();
            this.grdTranslations = new Zenranix.Modeler.Utility.Grids.Grid();
            this.grdOccurrences = new Zenranix.Modeler.Utility.Grids.Grid();
            this.label2 = new System.Windows.Forms.Label();
            this.btnEditModules = new System.Windows.Forms.Button();
            this.txtTextContainers = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBatch
            // 
            this.btnBatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBatch.Location = new System.Drawing.Point(622, 581);
            this.btnBatch.Name = "btnBatch";
            this.btnBatch.Size = new System.Drawing.Size(75, 23);
            this.btnBatch.TabIndex = 5;
            this.btnBatch.Text = "Batch";
            this.btnBatch.UseVisualStyleBackColor = true;
            this.btnBatch.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(703, 581);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtNumberOfLines
            // 
            this.txtNumberOfLines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtNumberOfLines.AutoSize = true;
            this.txtNumberOfLines.Location = new System.Drawing.Point(103, 586);
            this.txtNumberOfLines.Name = "txtNumberOfLines";
            this.txtNumberOfLines.Size = new System.Drawing.Size(35, 13);
            this.txtNumberOfLines.TabIndex = 4;
            this.txtNumberOfLines.Text = "label2";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 586);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Number of lines: ";
            // 
            // txtSearchText
            // 
            this.txtSearchText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearchText.Location = new System.Drawing.Point(133, 45);
            this.txtSearchText.Name = "txtSearchText";
            this.txtSearchText.Size = new System.Drawing.Size(633, 20);
            this.txtSearchText.TabIndex = 4;
            this.txtSearchText.TextChanged += new System.EventHandler(this.txtSearchText_TextChanged);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(6, 48);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(104, 13);
            this.lblSearch.TabIndex = 3;
            this.lblSearch.Text = "Source text contains";
            // 
            // grdTranslations
            // 
            this.grdTranslations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grdTranslations.Location = new System.Drawing.Point(6, 85);
            this.grdTranslations.Margin = new System.Windows.Forms.Padding(4);
            this.grdTranslations.Name = "grdTranslations";
            this.grdTranslations.Size = new System.Drawing.Size(772, 341);
            this.grdTranslations.TabIndex = 1;
            // 
            // grdOccurrences
            // 
            this.grdOccurrences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grdOccurrences.Location = new System.Drawing.Point(6, 434);
            this.grdOccurrences.Margin = new System.Windows.Forms.Padding(4);
            this.grdOccurrences.Name = "grdOccurrences";
            this.grdOccurrences.Size = new System.Drawing.Size(772, 140);
            this.grdOccurrences.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Documents/modules";
            // 
            // btnEditModules
            // 
            this.btnEditModules.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditModules.Location = new System.Drawing.Point(711, 19);
            this.btnEditModules.Margin = new System.Windows.Forms.Padding(2);
            this.btnEditModules.Name = "btnEditModules";
            this.btnEditModules.Size = new System.Drawing.Size(56, 20);
            this.btnEditModules.TabIndex = 2;
            this.btnEditModules.Text = "Select...";
            this.btnEditModules.UseVisualStyleBackColor = true;
            this.btnEditModules.Click += new System.EventHandler(this.btnEditModules_Click);
            // 
            // txtTextContainers
            // 
            this.txtTextContainers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTextContainers.Location = new System.Drawing.Point(133, 19);
            this.txtTextContainers.Name = "txtTextContainers";
            this.txtTextContainers.ReadOnly = true;
            this.txtTextContainers.Size = new System.Drawing.Size(573, 20);
            this.txtTextContainers.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.txtSearchText);
            this.groupBox1.Controls.Add(this.btnEditModules);
            this.groupBox1.Controls.Add(this.lblSearch);
            this.groupBox1.Controls.Add(this.txtTextContainers);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(772, 72);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filter for translating and exporting to Excel";
            // 
            // BatchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 610);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grdOccurrences);
            this.Controls.Add(this.grdTranslations);
            this.Controls.Add(this.txtNumberOfLines);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnBatch);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = true;
            this.Name = "BatchForm";
            this.Text = "Batch";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BatchForm_FormClosing);
            this.Shown += new System.EventHandler(this.BatchForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnBatch;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label txtNumberOfLines;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSearchText;
        private System.Windows.Forms.Label lblSearch;
        private Zenranix.Modeler.Utility.Grids.Grid grdTranslations;
        private Zenranix.Modeler.Utility.Grids.Grid grdOccurrences;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnEditModules;
        private System.Windows.Forms.TextBox txtTextContainers;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
