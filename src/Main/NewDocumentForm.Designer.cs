namespace Zenranix.Modeler.Main
{
    partial class NewDocumentForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.genericTree = new Zenranix.Modeler.Utility.Trees.Tree();
            this.lstModelTypes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // genericTree
            // 
            this.genericTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.genericTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.genericTree.Location = new System.Drawing.Point(304, 29);
            this.genericTree.Name = "genericTree";
            this.genericTree.Size = new System.Drawing.Size(284, 414);
            this.genericTree.TabIndex = 3;
            this.genericTree.SelectionChanged += new System.Action<object>(this.genericTree_SelectionChanged);
            // 
            // lstModelTypes
            // 
            this.lstModelTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstModelTypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstModelTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstModelTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstModelTypes.HideSelection = false;
            this.lstModelTypes.Location = new System.Drawing.Point(6, 29);
            this.lstModelTypes.MultiSelect = false;
            this.lstModelTypes.Name = "lstModelTypes";
            this.lstModelTypes.Size = new System.Drawing.Size(292, 414);
            this.lstModelTypes.SmallImageList = this.imageList;
            this.lstModelTypes.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstModelTypes.TabIndex = 1;
            this.lstModelTypes.TileSize = new System.Drawing.Size(16, 16);
            this.lstModelTypes.UseCompatibleStateImageBehavior = false;
            this.lstModelTypes.View = System.Windows.Forms.View.Details;
            this.lstModelTypes.SelectedIndexChanged += new System.EventHandler(this.lstModelTypes_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Document Type";
            this.columnHeader1.Width = 275;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(513, 449);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(432, 449);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(301, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Location";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Document type";
            // 
            // NewDocumentForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 478);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstModelTypes);
            this.Controls.Add(this.genericTree);
            this.MinimumSize = new System.Drawing.Size(331, 194);
            this.Name = "NewDocumentForm";
            this.Text = "New Document";
            this.Shown += new System.EventHandler(this.NewModelForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Zenranix.Modeler.Utility.Trees.Tree genericTree;
        private System.Windows.Forms.ListView lstModelTypes;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ColumnHeader columnHeader1;
    }
}
